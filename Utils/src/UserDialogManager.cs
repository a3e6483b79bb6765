using System;
using System.Windows.Forms;
using Utils.MessagesManager;

namespace Utils
{
    /// <summary>
    /// Lets steps, which run on worker threads, ask the user something: each request is raised as
    /// UserDialogEvent, which the main window handles by showing the dialog on its own thread and
    /// returning the answer. With no window listening (the command line), nobody is asked and the
    /// answer is DialogResponse.None.
    /// </summary>
    public class UserDialogManager : IUserDialog
    {
        public static UserDialogManager Me { get; } = new UserDialogManager();

        /// <summary>Shows the dialog described by the arguments and returns the user's answer.</summary>
        public event Func<object, UserDialogEventArgs, DialogResponse> UserDialogEvent;

        /// <summary>Raised with true while a dialog waits for the user, and with false once answered.</summary>
        public event Action<bool> SetTimeStateEvent;

        public DialogResponse NotifyOpenUserDialog(UserDialogTypes type, object content, string title = null)
        {
            var args = new UserDialogEventArgs { DialogType = type, Title = title };
            switch (content)
            {
                case ImageMessageParameters image:
                    args.MessageParams = image;
                    args.StrMsg = image.Message;
                    break;
                case Form form:
                    args.Displayform = form;
                    break;
                case FileDialog fileDialog:
                    args.FileDialog = fileDialog;
                    break;
                case FolderBrowserDialog folderDialog:
                    args.FolderDialog = folderDialog;
                    break;
                default:
                    args.StrMsg = content?.ToString();
                    break;
            }
            return Raise(args);
        }

        /// <summary>
        /// Asks the main window to let a step draw its own window: the window calls
        /// CreateAndDisplayGUI(args) of the step (an Intel.PeTS.TDK.ITBHandleGUI) on its thread.
        /// </summary>
        public void DisplayGUIFromTB(object testBlock, EventArgs args)
        {
            Raise(new UserDialogEventArgs
            {
                DialogType = UserDialogTypes.CustomForm,
                CustomForm = new UserDialogEventArgs.CustomFormRequest { plugin = testBlock, args = args }
            });
        }

        private DialogResponse Raise(UserDialogEventArgs args)
        {
            Func<object, UserDialogEventArgs, DialogResponse> handler = UserDialogEvent;
            if (handler == null)
            {
                return DialogResponse.None;
            }
            SetTimeStateEvent?.Invoke(true);
            try
            {
                args.res = handler(this, args);
                return args.res;
            }
            finally
            {
                SetTimeStateEvent?.Invoke(false);
            }
        }
    }
}
