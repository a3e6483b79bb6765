/*
 * Reads the field replaceable unit list from the AMT hardware assets of the configured ME
 * connection and renders each non-null unit as a labelled block of PCI identity fields. Exec opens
 * the connection, builds one text report, stores it in OutputFRUs and logs it as the result. A
 * missing or empty list gives a one-line message and still returns true.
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
    [TestBlock(Name = "FRUs", Description = "Getting Field Replaceable Units Info")]
    public class TBFRUs : ITestBlock
    {
        /// <summary>
        /// Supplies the connection settings and must be set before Exec, which dereferences it with
        /// no check.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string OutputFRUs { get; set; }

        #region ========= ITestBlock Members =========

        /// <summary>
        /// There is no catch here, so connection or query errors propagate instead of returning
        /// false. When the method does return, the result is true.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting CPUs Info\n");

            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                Intel.Manageability.HardwareAssets.FieldReplaceableUnit[] FRU = amtInstance.HardwareAsset.FRUs;
                // The header has no trailing newline, so the first unit's heading runs on directly
                // after it.
                StringBuilder sb = new StringBuilder("--- CPUs---");
                if (FRU == null || (FRU.Length == 0))
                    sb.AppendFormat(" No CPU Exists \n");
                else
                {
                    for (int i = 0; i < FRU.Length; i++)
                    {
                        // Null units are skipped and the one-based index is kept, so numbering can
                        // skip values.
                        if (FRU[i] != null)
                        {
                            // Because the header has no newline, two units give text such as "---
                            // CPUs------ Field Replaceable Unit #1 ---" followed by its fields,
                            // and unit #2 then starts on a new line.
                            sb.AppendFormat("--- Field Replaceable Unit #{0} ---", i + 1);
                            sb.AppendFormat("\nProtocol Supported = {0}", FRU[i].ProtocolSupported);
                            sb.AppendFormat("\nVendorID = {0}", FRU[i].VendorID);
                            sb.AppendFormat("\nDeviceID = {0}", FRU[i].DeviceID);
                            sb.AppendFormat("\nRevisionID = {0}", FRU[i].RevisionID);
                            sb.AppendFormat("\nProgIf = {0}", FRU[i].ProgIf);
                            sb.AppendFormat("\nSubclass = {0}", FRU[i].Subclass);
                            sb.AppendFormat("\nClassCode = {0}", FRU[i].ClassCode);
                            sb.AppendFormat("\nSubvendorID = {0}", FRU[i].SubvendorID);
                            sb.AppendFormat("\nSubsystemID = {0}", FRU[i].SubsystemID);
                            // Only the last field ends in a newline, so each following unit
                            // heading begins on a fresh line.
                            sb.AppendFormat("\nDeviceLocation = {0}\n", FRU[i].DeviceLocation);
                        }
                    }
                }
                // Assigned only when the connection and query succeed, and it holds the same text
                // that is logged as the result.
                OutputFRUs = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
