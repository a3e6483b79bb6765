using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// A test block that replaces a sub string in a string.
    /// </summary>
    [TestBlock(Name = "ReplaceInString", Description = "Replace Sub string in string")]
    class ReplaceInString : ITestBlock
    {
       #region ITestBlock Members
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public string InputString { get; set; }
        public string OutputString { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            // Surrounding double quotes are stripped so that values can be quoted to keep leading
            // or trailing spaces. This runs outside the try, so a null value throws out of Exec.
            OldValue=OldValue.Trim(new char[] {'"'});
            NewValue = NewValue.Trim(new char[] { '"' });
            try
            {
                logger.LogAction(String.Format("Replacing '{0}' to '{1}' in '{2}'. ",OldValue,NewValue,InputString));
                // String.Replace throws when OldValue is empty, and the catch logs it and reports failure.
                OutputString = InputString.Replace(OldValue, NewValue);
                logger.LogResult("Accepted string: " + OutputString);
            }
            catch (Exception e)
            {
                logger.LogResult(String.Format("Replacing '{0}' to '{1}' in '{2}'. Failed. Exception: {3}", OldValue, NewValue, InputString, e.Message));
                return false;
              }
            // Returns true when the replace succeeded; when it failed, false is returned and
            // OutputString keeps its previous value.
            return true;
        }

       
       #endregion
   }
}
