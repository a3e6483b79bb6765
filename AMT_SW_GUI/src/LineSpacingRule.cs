namespace AMT_SW_GUI
{
    /// <summary>
    /// The line spacing of an AMT_RichTextbox.
    /// </summary>
    public enum LineSpacingRule
    {
        auto
    }
}
