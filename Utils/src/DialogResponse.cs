namespace Utils
{
    /// <summary>
    /// The user's answer to a dialog opened through UserDialogManager. The steps name the same
    /// answers in several ways; each of those names is kept as an alias of one answer.
    /// </summary>
    public enum DialogResponse
    {
        None,
        Ok,
        Yes,
        No,
        Cancel,

        OK = Ok,
        YES = Yes,
        eDR_YES = Yes,
        YesResponse = Yes,
        Y = Yes,
        NO = No,
        eDR_NO = No,
        NoResponse = No,
        N = No
    }
}
