/*
 * Reads memory modules from the AMT hardware assets over the configured ME connection and renders
 * each non-null module as a block of form factor, type, speed, identity, capacity and bank fields.
 * Exec stores the text in MemoryModules and logs it, and returns true even when no modules exist.
 * Exceptions are not caught.
 */
using System;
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
    [TestBlock(Name = "MemoryModules", Description = "Getting Memory Modules Info")]
    public class TBMemoryModules : ITestBlock
    {
        /// <summary>
        /// Needed before Exec, which opens its connection without a null check.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string MemoryModules { get; set; }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Memory Modules Info\n");

            // The instance is disposed when this block ends, after the result is logged.
            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                Intel.Manageability.HardwareAssets.MemoryModule[] mm = amtInstance.HardwareAsset.MemoryModules;
                // The header has no trailing newline, so the "no modules" message continues on the
                // header line.
                StringBuilder sb = new StringBuilder("--- Memory Modules---");

                if (mm == null || (mm.Length == 0))
                    sb.AppendFormat(" No Memory Modules Exist \n");

                else
                {
                    for (int i = 0; i < mm.Length; i++)
                    {
                        // Null modules are skipped, but numbering keeps the array index, so gaps
                        // can appear.
                        if (mm[i] != null)
                        {
                            // The leading pair of newlines puts one blank line after the header
                            // before module #1. Each block ends with a newline, so there are two
                            // blank lines between later modules.
                            sb.AppendFormat("\n\n--- Memory Module #{0} ---", i + 1);
                            sb.AppendFormat("\nForm factor = {0}", mm[i].FormFactor);
                            sb.AppendFormat("\nMemory type = {0}", mm[i].Type);
                            // Speed and Capacity are printed raw with unit labels. No scaling is
                            // applied.
                            sb.AppendFormat("\nSpeed = {0} nanoseconds", mm[i].Speed);
                            sb.AppendFormat("\nManufacturer = {0}", mm[i].Manufacturer);
                            sb.AppendFormat("\nSerialNumber = {0}", mm[i].SerialNumber);
                            sb.AppendFormat("\nAssetTag = {0}", mm[i].AssetTag);
                            sb.AppendFormat("\nPartNumber = {0}", mm[i].PartNumber);
                            sb.AppendFormat("\nCapacity = {0} bytes", mm[i].Capacity);
                            sb.AppendFormat("\nBankLabel = {0}\n", mm[i].BankLabel);
                        }
                    }
                }
                // Assigned only after the whole list has been rendered, and it matches the logged
                // result text.
                MemoryModules = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            // Reached on every path that does not throw, so this step never reports failure
            // itself.
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
