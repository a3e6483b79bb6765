/*
 * Reads the single computer system record from a management connection built from the configured
 * ME block. It writes the manufacturer, product, version, serial number and UUID as label, tab and
 * value lines, stores the text in ComputerSystem and logs it. There is no loop: a null record
 * yields one "No Computer System Exists" line. Nothing is caught, so failures leave Exec;
 * otherwise it returns true.
 */
using System;
using System.Text;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.PeTS.TDK;
using Amt;
using Utils.ResultsLog;
using Utils.Exceptions;

namespace PIHardwareAsset
{
	/// <summary>
    /// TBComputerSystem - contains TestBlock implementation
	/// </summary>
    [TestBlock(Name = "ComputerSystem", Description = "Getting ComputerSystem Info")]
	public class TBComputerSystem : ITestBlock
	{
        /// <summary>
        /// Must be set before Exec, which builds the connection from it; the connection is disposed
        /// when the using block ends.
        /// </summary>
        [ConfigMemberAttribute]
        public MeBlock ConfigMeBlock { get; set; }

        public string ComputerSystem { get; set; }

		/// <summary>
		/// Exec
        /// </summary>
        /// <param name="logger">Logger</param>
		/// <returns>false/true</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Computer System Info\n");

            using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                var computerSystem = amtInstance.HardwareAsset.ComputerSystem;

                StringBuilder strCmputerSystem = new StringBuilder("--- Computer System ---\n");
                if (computerSystem == null)
                {
                    strCmputerSystem.AppendFormat(" No Computer System Exists \n");
                }
                else
                {
                    strCmputerSystem.Append("tManufacturer =\t");
                    strCmputerSystem.Append(computerSystem.Manufacturer);
                    strCmputerSystem.AppendLine();
                    strCmputerSystem.Append("Product =\t");
                    strCmputerSystem.Append(computerSystem.Product);
                    strCmputerSystem.AppendLine();
                    strCmputerSystem.Append("Version =\t");
                    strCmputerSystem.Append(computerSystem.Version);
                    strCmputerSystem.AppendLine();
                    strCmputerSystem.Append("SerialNumber = \t");
                    strCmputerSystem.Append(computerSystem.SerialNumber);
                    strCmputerSystem.AppendLine();
                    // No line break follows the UUID, so the report ends directly after its value.
                    strCmputerSystem.Append("UUID =\t");
                    strCmputerSystem.Append(computerSystem.UUID);
                }
                // Set before logging, so the property holds the report even if LogResult throws.
                ComputerSystem = strCmputerSystem.ToString();
                logger.LogResult(strCmputerSystem.ToString());
            }

            return true;
        }
	}
}
