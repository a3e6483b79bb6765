namespace Utils.MeInfo
{
    public enum MEIResults
    {
        SUCCESS,
        ERROR
    }
}
