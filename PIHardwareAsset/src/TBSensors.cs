/*
 * Reads sensors from the AMT hardware assets over the configured ME connection and renders each
 * non-null sensor as its name, ID, type, every possible state and the current state. Exec stores
 * the text in Sensors and logs it, and returns true for an empty list as well. Exceptions are not
 * caught.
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
    [TestBlock(Name = "Sensors", Description = "Getting Sensor Info")]
    public class TBSensors : ITestBlock
    {
        /// <summary>
        /// Required before Exec to open the connection.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string Sensors { get; set; }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Sensors Info\n");

            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                Intel.Manageability.HardwareAssets.Sensor[] sensors = amtInstance.HardwareAsset.Sensors;
                StringBuilder sb = new StringBuilder("--- Sensors---\n");

                // For a null or empty array only this message follows the header line.
                if (sensors == null || (sensors.Length == 0))
                    sb.AppendFormat(" No Sensors Exist \n");

                else
                {
                    for (int i = 0; i < sensors.Length; i++)
                    {
                        if (sensors[i] != null)
                        {
                            // A blank line separates each sensor block, so the first block starts
                            // right after the header line.
                            sb.AppendLine();
                            // Numbering follows the array index, so a null entry at index 1 makes
                            // the blocks read #1 then #3.
                            sb.AppendFormat("--- Sensor #{0} ---", i + 1);
                            sb.AppendFormat("\nName = {0}", sensors[i].Name);
                            sb.AppendFormat("\nID = {0}", sensors[i].ID);
                            sb.AppendFormat("\nSensorType = {0}", sensors[i].SensorType);
                            // Possible states are numbered from zero while sensors are numbered
                            // from one.
                            for (int j = 0; j < sensors[i].PossibleStates.Length; j++)
                            {
                                // A sensor with an empty PossibleStates array prints no state
                                // lines, so its block goes straight from SensorType to
                                // CurrentState.
                                sb.AppendFormat("\nPossibleStates[{0}] = {1}", j, sensors[i].PossibleStates[j]);
                            }
                            // The trailing newline ends each block, so the next AppendLine
                            // produces an empty line between sensors.
                            sb.AppendFormat("\nCurrentState = {0}\n", sensors[i].CurrentState);
                        }
                    }
                }
                // Holds the same text as the logged result, and is set only when the query
                // finishes without an exception.
                Sensors = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
