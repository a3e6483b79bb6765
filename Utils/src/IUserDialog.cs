namespace Utils
{
    /// <summary>
    /// Opens a dialog for the user and returns the answer.
    /// </summary>
    public interface IUserDialog
    {
        DialogResponse NotifyOpenUserDialog(UserDialogTypes type, object content, string title = null);
    }
}
