#pragma warning disable 1591

namespace ValidateUser.My {
    
    
    /// <summary>
    /// Helper class containing property settings.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    internal sealed class MySettingsProperty {

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::ValidateUser.My.MySettings Settings {
            get {
                return global::ValidateUser.My.MySettings.Default;
            }
        }
    }
}

#pragma warning restore 1591
