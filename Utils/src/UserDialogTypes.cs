namespace Utils
{
    /// <summary>
    /// The kind of dialog a step asks the main window to show (see the main window's
    /// ShowPluginUserDialog). The steps name the same kinds in several ways; each of those
    /// names is kept as an alias of the kind it shows.
    /// </summary>
    public enum UserDialogTypes
    {
        Information,
        Question,
        Error,
        Warning,
        Image,
        Form,
        File,
        Folder,
        CustomForm,

        // A message with an OK button.
        Message = Information,
        MessageBox = Information,
        MessageOkOnly = Information,
        OkOnly = Information,
        OK = Information,
        OKButton = Information,
        OKSimpleDialog = Information,
        Notification = Information,
        Confirmation = Information,
        UserPrompt_RetryIgnoreResusme = Information,

        // A question answered Yes or No.
        YesNo = Question,
        YesNoQuestion = Question,
        YesAndNoQuestion = Question,
        YesNoButtons = Question,
        YES_NO = Question,
        YES_NO_DIALOG = Question,
        eUDT_YesNoQuestion = Question,

        // A warning with an OK button.
        Exclamation = Warning,
        OkCancel = Warning,

        MediaMessage = Image,
        Custom = File,
        FolderBrowser = Folder
    }
}
