/*
 * Reads the base board list from a management connection built from the configured ME block. It
 * formats the fields of each non-null board into one text report, stores it in BaseBoard and logs
 * it as the result. The connection is opened and disposed inside Exec, so each call makes a fresh
 * one. No exception is caught here: a failure while connecting or reading leaves Exec, and
 * otherwise Exec returns true.
 */
using System.Text;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Amt;
using Utils.ResultsLog;

namespace PIHardwareAsset
{
    /// <summary>
    /// TBBaseBoard - contains TestBlock implementation
    /// </summary>
    [TestBlock(Name = "BaseBoard", Description = "Getting Base Board Info")]
    public class TBBaseBoard : ITestBlock
    {
        /// <summary>
        /// Must be set before Exec runs, because Exec builds the connection from it; a null value
        /// throws there.
        /// </summary>
        [ConfigMemberAttribute]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Holds the report of the latest Exec that reached its assignment; it is left unchanged if
        /// Exec throws before then.
        /// </summary>
        public string BaseBoard { get; set; }

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <returns>Flase/true</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Base Boards Info\n");

            using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                var baseBoards = amtInstance.HardwareAsset.BaseBoards;

                var stringBuilder = new StringBuilder("--- Base boards ---\n");
                if (baseBoards == null || baseBoards.Length == 0)
                {
                    stringBuilder.AppendFormat(" No Base Board Exist \n");
                }
                else
                {
                    for (var i = 0; i < baseBoards.Length; i++)
                    {
                        if (baseBoards[i] != null)
                        {
                            stringBuilder.AppendLine();
                            // Numbers come from the array index plus one, so a null entry is
                            // skipped but keeps its number: boards [a, null, c] print as #1 and
                            // #3.
                            stringBuilder.AppendFormat("--- Baseboard #{0} ---", i + 1);
                            stringBuilder.AppendFormat("\nManufacturer = {0}", baseBoards[i].Manufacturer);
                            stringBuilder.AppendFormat("\nProduct = {0}", baseBoards[i].Product);
                            stringBuilder.AppendFormat("\nVersion = {0}", baseBoards[i].Version);
                            stringBuilder.AppendFormat("\nSerialNumber = {0}", baseBoards[i].SerialNumber);
                            stringBuilder.AppendFormat("\nAssetTag = {0}", baseBoards[i].AssetTag);
                            stringBuilder.AppendFormat("\nReplaceable = {0}\n", baseBoards[i].Replaceable);
                        }
                    }
                }
                BaseBoard = stringBuilder.ToString();
                logger.LogResult(stringBuilder.ToString());
            }

            return true;
        }
    }
}
