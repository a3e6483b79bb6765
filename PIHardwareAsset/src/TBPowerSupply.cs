/*
 * Reads power supplies from the AMT hardware assets over the configured ME connection and lists
 * each non-null supply with its device ID and total output power. Exec stores the text in
 * PowerSupply and logs it. Exceptions are not caught.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Text;
using Amt;
using Intel.Manageability;
using log4net.Config;
using log4net;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability.HardwareAssets;

namespace PIHardwareAsset
{
    [TestBlock(Name = "PowerSupply", Description = "Getting Power Supply Info")]
    public class TBPowerSupply : ITestBlock
    {
        /// <summary>
        /// Must be set before Exec, because its connection settings open the AMT instance.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string PowerSupply { get; set; }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting PowerSupply Info\n");

            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                Intel.Manageability.HardwareAssets.PowerSupply[] PowerSupplies = amtInstance.HardwareAsset.PowerSupplies;
                StringBuilder sb = new StringBuilder("---PowerSupplies--\n");
                // A null or empty list still returns true, so this step fails only through an
                // exception.
                if (PowerSupplies == null || (PowerSupplies.Length == 0))
                    sb.AppendFormat(" No PowerSupply Exists \n");
                else
                {
                    for (int i = 0; i < PowerSupplies.Length; i++)
                    {
                        // Numbering uses the array index plus one, so null entries leave gaps in
                        // the sequence.
                        if (PowerSupplies[i] != null)
                        {
                            Intel.Manageability.HardwareAssets.PowerSupply PowerSupply = PowerSupplies[i];
                            // The heading ends in a newline and DeviceID begins with one, so a
                            // blank line sits between them. TotalOutputPower has no line end, so
                            // the next heading runs on after it, as in "... milliwatts---
                            // PowerSupply 2---".
                            sb.AppendFormat(string.Format("--- PowerSupply {0}---\n", i + 1));
                            sb.AppendFormat("\nDeviceID = {0}", PowerSupply.DeviceID);
                            // The value is printed as received and labelled milliwatts. No
                            // conversion is done.
                            sb.AppendFormat("\nTotalOutputPower = {0} milliwatts", PowerSupply.TotalOutputPower);
                        }
                    }
                }
                // This name refers to the string property here, not the loop variable of the same
                // name. It receives the same text that is logged.
                PowerSupply = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
