using System;
using System.Windows.Forms;
using Utils.MessagesManager;

namespace Utils
{
    /// <summary>
    /// A request to show one dialog: its kind, its content (text, image, form, file or folder
    /// dialog, or a step that draws its own window) and, once shown, the user's answer in res.
    /// </summary>
    public class UserDialogEventArgs : EventArgs
    {
        /// <summary>A step that shows its own window, and the arguments it gets.</summary>
        public class CustomFormRequest
        {
            /// <summary>The step; it has CreateAndDisplayGUI(EventArgs).</summary>
            public dynamic plugin;
            public EventArgs args;
        }

        public UserDialogTypes DialogType { get; set; }
        public string StrMsg { get; set; }
        public string Title { get; set; }
        public ImageMessageParameters MessageParams { get; set; }
        public Form Displayform { get; set; }
        public FileDialog FileDialog { get; set; }
        public FolderBrowserDialog FolderDialog { get; set; }
        public CustomFormRequest CustomForm { get; set; }
        public DialogResponse res { get; set; }
    }
}
