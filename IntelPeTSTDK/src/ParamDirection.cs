namespace Intel.PeTS.TDK
{
    public enum ParamDirection
    {
        Input,
        Output
    }
}
