namespace ValidateUser.My {
    /// <summary>
    /// The VB "My" module (My.Application) that the VB compiler generates and C# does not.
    /// </summary>
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal static class MyProject {
        
        private static readonly MyApplication application = new MyApplication();
        
        internal static MyApplication Application {
            get {
                return application;
            }
        }
    }
}
