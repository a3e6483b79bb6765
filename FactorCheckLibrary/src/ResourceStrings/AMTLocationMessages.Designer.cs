namespace FactorCheckLibrary.ResourceStrings {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AMTLocationMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AMTLocationMessages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FactorCheckLibrary.ResourceStrings.AMTLocationMessages", typeof(AMTLocationMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel AMT is not enabled.
        /// </summary>
        internal static string AMTNotEnabled {
            get {
                return ResourceManager.GetString("AMTNotEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel AMT version: {0}.
        /// </summary>
        internal static string AMTVersionPattern_1 {
            get {
                return ResourceManager.GetString("AMTVersionPattern_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel AMT version {0} or later is required.
        /// </summary>
        internal static string AMTVersionTooLowPattern_1 {
            get {
                return ResourceManager.GetString("AMTVersionTooLowPattern_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel Local Management Service (LMS) is not installed.
        /// </summary>
        internal static string LMSNotInstalled {
            get {
                return ResourceManager.GetString("LMSNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This platform is not an Intel vPro platform.
        /// </summary>
        internal static string NotA_vProDevice {
            get {
                return ResourceManager.GetString("NotA_vProDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Intel AMT version could not be read.
        /// </summary>
        internal static string UnknownAMTVersion {
            get {
                return ResourceManager.GetString("UnknownAMTVersion", resourceCulture);
            }
        }
    }
}
