using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>
    /// A message window the report forms close when they are done (the export and the report
    /// list close every open one).
    /// </summary>
    public class MessageForm : BaseForm
    {
    }
}
