/*
 * Connects to the AMT endpoint from ConfigMeBlock, reads the fan array and formats one section per
 * fan, then stores the text in Fan and logs it. Exec has no error handling, so connection or read
 * failures pass to the caller. Otherwise it returns true, including when no fans are reported.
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
    [TestBlock(Name = "Fan", Description = "Getting Fan Info")]
    public class TBFan : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string Fan { get; set; }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Fan Info\n");

            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                Intel.Manageability.HardwareAssets.Fan[] Fans = amtInstance.HardwareAsset.Fans;
                StringBuilder sb = new StringBuilder("--- Fans---\n");

                // A null array and an empty array are both reported with a single no-fan line.
                if (Fans == null || (Fans.Length == 0))
                    sb.AppendFormat(" No Fan Exists \n");

                else
                {
                    for (int i = 0; i < Fans.Length; i++)
                    {
                        // Null entries are skipped but still use up an index, so if the second
                        // entry is null the sections read Fan 1 and then Fan 3.
                        if (Fans[i] != null)
                        {
                            Intel.Manageability.HardwareAssets.Fan fan = Fans[i];
                            // The caption is formatted first and then passed as a format string
                            // with no arguments, which works because it contains no braces.
                            sb.AppendFormat(string.Format("--- Fan {0} ---\n", i + 1));
                            sb.AppendFormat("\nDeviceID = {0}", fan.DeviceID);
                            sb.AppendFormat("\nDesiredSpeed = {0} RPM", fan.DesiredSpeed);

                            // Each boolean prints an explicit True or False, so every fan section
                            // has the same four lines.
                            if (fan.ActiveCooling)
                            {
                                sb.AppendFormat("\nActiveCooling = {0}", true);
                            }
                            else
                            {
                                sb.AppendFormat("\nActiveCooling = {0}", false);
                            }
                            if (fan.VariableSpeed)
                            {
                                sb.AppendFormat("\nVariableSpeed = {0}", true);
                            }
                            else
                            {
                                sb.AppendFormat("\nVariableSpeed = {0}", false);
                            }
                        }
                    }
                }
                Fan = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
