#pragma warning disable 1591

namespace ValidateUser.My {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ConsoleApplicationBase {
        
        /// <summary>
        /// Initializes a new instance of the MyApplication class.
        /// </summary>
        public MyApplication() {
        }
    }
}

#pragma warning restore 1591
