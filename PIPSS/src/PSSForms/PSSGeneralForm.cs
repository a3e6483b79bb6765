using System.Collections.Generic;

namespace PIPSS.PSSForms
{
    ///<summary>
    /// The general question form of the PSS steps: a question and its choices (see PSSForm).
    ///</summary>
    public class PSSGeneralForm : PSSForm
    {
        public PSSGeneralForm(string title, string question, IEnumerable<string> choices) : base(title, question, choices)
        {
        }
    }
}
