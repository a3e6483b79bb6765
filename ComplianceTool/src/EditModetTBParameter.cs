/*
 * Plain settable record pairing a parameter name with a test block name and index, without
 * validation.
 */
using System;

namespace ComplianceTool
{
    public class EditModetTBParameter
    {
        public String ParameterName { get; set; }
        public String TestBlockName { get; set; }
        public Int32 TestBlockIndex { get; set; }

        /// <summary>
        /// Leaves both names null and the index zero until set.
        /// </summary>
        public EditModetTBParameter()
        {
        }
    }
}
