using System.Windows.Forms;

namespace ComplianceTool
{
    /// <summary>
    /// The steps-kit control another version of the window declared beside AddTestSteps; this
    /// window declares it and places AddTestSteps instead.
    /// </summary>
    public class PetsAddTestStepSelectionControl : UserControl
    {
    }
}
