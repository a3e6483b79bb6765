namespace SensorViewer.App.Properties {
    /// <summary>
    /// Strongly typed access to the application's resources (Resources.resx).
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SensorViewer.App.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string CopyrightText {
            get {
                return ResourceManager.GetString("CopyrightText");
            }
        }
    }
}
