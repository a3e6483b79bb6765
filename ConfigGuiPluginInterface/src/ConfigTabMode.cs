namespace ConfigGuiPluginInterface
{
    /// <summary>
    /// How the SUT configuration editor was opened: for a new SUT, for an existing one, or
    /// for a template.
    /// </summary>
    public enum ConfigTabMode
    {
        New,
        NormalMode,
        TemplateMode
    }
}
