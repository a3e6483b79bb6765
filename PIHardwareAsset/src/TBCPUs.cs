/*
 * Reads the CPU list from a management connection built from the configured ME block. It writes
 * the status, role, family, manufacturer, clock speeds and other fields of each non-null CPU into
 * one report, stores it in OutputCPUs and logs it. The connection is disposed when the using block
 * ends. No exception is caught, so a connection or read failure leaves Exec before OutputCPUs is
 * set; otherwise Exec returns true.
 */
using System;
using System.Text;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils.Exceptions;
using log4net;
using Amt;

namespace PIHardwareAsset
{
    /// <summary>
    /// TBCPUs - contains TestBlock implementation
    /// </summary>
    [TestBlock(Name = "CPUs", Description = "Getting CPUs Info")]
    public class TBCPUs : ITestBlock
    {
        /// <summary>
        /// Must be set before Exec, which builds the connection from it; a null value throws there.
        /// </summary>
        [ConfigMemberAttribute]
        public MeBlock ConfigMeBlock { get; set; }

        public string OutputCPUs { get; set; }

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <returns>bool</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting CPUs Info\n");

            using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                var cpus = amtInstance.HardwareAsset.CPUs;

                // The header has no trailing line break, so with no CPUs the text is the single
                // line "--- CPUs--- No CPU Exists"; with CPUs, each entry instead starts with two
                // line breaks.
                var stringBuilder = new StringBuilder("--- CPUs---");
                if (cpus == null || cpus.Length == 0)
                {
                    stringBuilder.AppendFormat(" No CPU Exists \n");
                }
                else
                {
                    for (var i = 0; i < cpus.Length; i++)
                    {
                        if (cpus[i] != null)
                        {
                            // Numbers are index plus one and null entries keep their slot, so [a,
                            // null, c] prints CPU #1 and CPU #3; a null field value prints as
                            // empty text after the equals sign.
                            stringBuilder.AppendFormat("\n\n--- CPU #{0} ---", i + 1);
                            stringBuilder.AppendFormat("\nStatus = {0}", cpus[i].Status);
                            stringBuilder.AppendFormat("\nRole = {0}", cpus[i].Role);
                            stringBuilder.AppendFormat("\nFamily = {0}", cpus[i].Family);
                            stringBuilder.AppendFormat("\nUpgradeInformation = {0}", cpus[i].UpgradeInformation);
                            stringBuilder.AppendFormat("\nManufacturer = {0}", cpus[i].Manufacturer);
                            stringBuilder.AppendFormat("\nVersion = {0}", cpus[i].Version);
                            stringBuilder.AppendFormat("\nPhysicalPosition = {0}", cpus[i].PhysicalPosition);
                            stringBuilder.AppendFormat("\nMaxClockSpeed = {0}", cpus[i].MaxClockSpeed);
                            stringBuilder.AppendFormat("\nStepping = {0}", cpus[i].Stepping);
                            stringBuilder.AppendFormat("\nExternalBusClockSpeed = {0}\n", cpus[i].ExternalBusClockSpeed);
                        }
                    }
                }
                
                // Set before logging, so OutputCPUs holds the report even if LogResult throws.
                OutputCPUs = stringBuilder.ToString();
                logger.LogResult(stringBuilder.ToString());
            }

            return true;
        }
    }
}
