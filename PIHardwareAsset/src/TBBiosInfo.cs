/*
 * Reads the BIOS entries from a management connection built from the configured ME block. For each
 * non-null entry it writes the vendor, version, release date and a long list of characteristic
 * values as label, tab and value lines. The finished text goes both to BiosInfo and to the result
 * log. The text builder lives outside the try block so the error path can add to whatever was
 * already written. A WS-Management error whose message names an unreachable destination or an
 * internal error is reported as no BIOS info and still counts as success; any other such error is
 * logged and Exec returns false.
 */
using System;
using System.Text;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.HardwareAssets;
using Intel.Manageability.WSManagement;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using Amt;
using Utils.Exceptions;

namespace PIHardwareAsset
{
    /// <summary>
    /// TBBiosInfo - contains TestBlock implementation
    /// </summary>
    [TestBlock(Name = "BiosInfo", Description = "Getting Bios Info")]
    public class TBBiosInfo : ITestBlock
    {
        /// <summary>
        /// One logger shared by all instances of the class; it is used only on the WS-Management
        /// error path, through ReportUserAndDebugLog.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBBiosInfo));

        /// <summary>
        /// Must be set before Exec, which builds the connection from it; a null value throws a
        /// NullReferenceException, which the catch below does not handle because it takes only
        /// WSManException.
        /// </summary>
        [ConfigMemberAttribute]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Holds the text of the latest Exec that reached an assignment, including the fallback
        /// text written when a destination-unreachable or internal error is caught.
        /// </summary>
        public string BiosInfo { get; set; }

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <returns>Flase/true</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Declared outside try so the catch block can append to it; on a caught error it may
            // already hold the header and some BIOS entries, or nothing if the failure came while
            // connecting.
            var stringBuilder = new StringBuilder("");
            try
            {
                logger.LogAction("Getting Bios Info\n");

                // The using block disposes the connection when the block ends, also when a
                // WSManException leaves it and control moves to the catch.
                using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    var biosInfo = amtInstance.HardwareAsset.BIOSesInfo;

                    // The header is appended only after the read returned, so it is absent from
                    // the text if the connection or the read fails first.
                    stringBuilder.AppendFormat("--- Bioses Info---\n");
                    if (biosInfo == null || biosInfo.Length == 0)
                    {
                        stringBuilder.AppendFormat(" No Bios Info Exists \n");
                    }
                    else
                    {
                        for (var i = 0; i < biosInfo.Length; i++)
                        {
                            if (biosInfo[i] != null)
                            {
                                var biosInfoInstance = biosInfo[i];
                                // Numbering uses index plus one and skips null entries without
                                // renumbering, so entries [a, null, c] get the headers Bios 1 and
                                // Bios 3.
                                stringBuilder.AppendFormat("--- Bios {0} Info ---\n", i + 1);

                                // Each field is written as label, tab and value, then a line
                                // break; a null reference value appends nothing, leaving only the
                                // label and tab.
                                stringBuilder.Append("Vendor =\t");
                                stringBuilder.Append(biosInfoInstance.Vendor);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("Version =\t");
                                stringBuilder.Append(biosInfoInstance.Version);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("ReleaseDate =\t");
                                stringBuilder.Append(biosInfoInstance.ReleaseDate);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("BIOS_characteristics_not_supported =\t");
                                stringBuilder.Append(biosInfoInstance.BIOS_characteristics_not_supported);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("ISA =\t");
                                stringBuilder.Append(biosInfoInstance.ISA);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("MCA =\t");
                                stringBuilder.Append(biosInfoInstance.MCA);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("EISA =\t");
                                stringBuilder.Append(biosInfoInstance.EISA);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("PCI =\t");
                                stringBuilder.Append(biosInfoInstance.PCI);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("PC_card =\t");
                                stringBuilder.Append(biosInfoInstance.PC_card);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("PnP =\t");
                                stringBuilder.Append(biosInfoInstance.PnP);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("APM =\t");
                                stringBuilder.Append(biosInfoInstance.APM);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("BIOS_upgradeable =\t");
                                stringBuilder.Append(biosInfoInstance.BIOS_upgradeable);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("BIOS_shadowing_allowed =\t");
                                stringBuilder.Append(biosInfoInstance.BIOS_shadowing_allowed);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("VL_VESA =\t");
                                stringBuilder.Append(biosInfoInstance.VL_VESA);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("ESCD =\t");
                                stringBuilder.Append(biosInfoInstance.ESCD);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("CD_Boot =\t");
                                stringBuilder.Append(biosInfoInstance.CD_Boot);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("Selectable_boot =\t");
                                stringBuilder.Append(biosInfoInstance.Selectable_boot);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("BIOS_ROM_socketed =\t");
                                stringBuilder.Append(biosInfoInstance.BIOS_ROM_socketed);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("Boot_from_PC_card =\t");
                                stringBuilder.Append(biosInfoInstance.Boot_from_PC_card);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("EDD_spec =\t");
                                stringBuilder.Append(biosInfoInstance.EDD_spec);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("NEC_PC_98 =\t");
                                stringBuilder.Append(biosInfoInstance.NEC_PC_98);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("PCMCIA =\t");
                                stringBuilder.Append(biosInfoInstance.PCMCIA);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("LS_120_Boot =\t");
                                stringBuilder.Append(biosInfoInstance.LS_120_Boot);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("ACPI =\t");
                                stringBuilder.Append(biosInfoInstance.ACPI);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("I2O_Boot =\t");
                                stringBuilder.Append(biosInfoInstance.I2O_Boot);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("USB_Legacy =\t");
                                stringBuilder.Append(biosInfoInstance.USB_Legacy);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("AGP =\t");
                                stringBuilder.Append(biosInfoInstance.AGP);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("IR =\t");
                                stringBuilder.Append(biosInfoInstance.IR);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("IEEE_1394=\t");
                                stringBuilder.Append(biosInfoInstance.IEEE_1394);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("I2C =\t");
                                stringBuilder.Append(biosInfoInstance.I2C);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("Smart_Battery =\t");
                                stringBuilder.Append(biosInfoInstance.Smart_Battery);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("ATAPI_ZIP_Drive_Boot =\t");
                                stringBuilder.Append(biosInfoInstance.ATAPI_ZIP_Drive_Boot);
                                stringBuilder.AppendLine();
                                stringBuilder.Append("IEEE_1394_Boot =\t");
                                stringBuilder.Append(biosInfoInstance.IEEE_1394_Boot);
                                stringBuilder.AppendLine();
                                // The last field is not followed by AppendLine, so the text of a
                                // following entry starts right after this value on the same line.
                                stringBuilder.Append("Enable_Targeted_Content_Distribution =\t");
                                stringBuilder.Append(biosInfoInstance.Enable_Targeted_Content_Distribution);
                            }
                        }
                    }
                    // Set before logging, so BiosInfo holds the report even if LogResult throws.
                    BiosInfo = stringBuilder.ToString();
                    logger.LogResult(stringBuilder.ToString());
                }

                // Reached only when the using block ended without an exception; the connection has
                // been disposed by then.
                return true;
            }
            catch (WSManException ex)
            {
                // Matching is a case-sensitive substring test on the message text, so a message
                // containing either word anywhere, for example inside a longer error string, takes
                // this path.
                if (ex.Message.Contains("DestinationUnreachable") ||
                    ex.Message.Contains("InternalError"))
                {
                    // The fallback line is appended after any partial output, so a failure that
                    // comes after some entries were written yields those entries followed by this
                    // line; BiosInfo and the log get that combined text and the block still
                    // reports success.
                    stringBuilder.AppendFormat(" No Bios Info Exists \n");
                    BiosInfo = stringBuilder.ToString();
                    logger.LogResult(stringBuilder.ToString());
                    return true;
                }
                // Any other WS-Management error is reported to the user log and the debug log with
                // its message, and the block fails; exceptions of other types are not caught here
                // and leave Exec.
                ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                return false;
            }
        }
    }
}
