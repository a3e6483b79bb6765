using System.Collections.Generic;

namespace PIPSS.PSSForms
{
    ///<summary>
    /// Asks how one SATA / PCIe combo port strap is configured: the question of the port and its
    /// choices; Answers holds the chosen index, or -1.
    ///</summary>
    public class SATAPCIeComboPortStrap : PSSForm
    {
        public SATAPCIeComboPortStrap(string title, string question, IEnumerable<string> choices) : base(title, question, choices)
        {
        }
    }
}
