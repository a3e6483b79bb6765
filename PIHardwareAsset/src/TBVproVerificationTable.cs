/*
 * Reads the vPro verification table from the AMT hardware assets over the configured ME connection
 * and renders it as a sectioned text report. Exec writes the CPU, MCH, PCH, ME with firmware
 * version, TPM, network device and BIOS sections in that order. The private print helpers append
 * their sections into the same builder, and each checks Brand to choose what to include. The
 * finished text goes to VproVerification and to the log. A null instance or an absent or invalid
 * table returns false, and exceptions are not caught.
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
    [TestBlock(Name = "VproVerificationTable", Description = "Getting Vpro Verification Table Info")]
    public class TBVproVerificationTable : ITestBlock
    {
        /// <summary>
        /// Must be set before Exec, because it supplies the connection that the AMT instance is
        /// created from.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        /// <summary>
        /// The helpers read this during each Exec, not only at construction, so a value set after
        /// construction takes effect on the next run.
        /// </summary>
        public FWBrand Brand
        {
            get;
            set;
        }

        /// <summary>
        /// IBX is the default, so the MCH and TPM sections and the three separate ME flags are
        /// printed unless a caller sets Brand to CPT_OR_NEWER.
        /// </summary>
        public TBVproVerificationTable()
        {
            Brand = FWBrand.IBX;
        }

        /// <summary>
        /// Stays unassigned on both false paths, so it keeps whatever a previous run on this
        /// instance stored.
        /// </summary>
        public string VproVerification { get; set; }



        #region ITestBlock Members

        /// <summary>
        /// Returns true only after a valid table has been rendered. The two other exits return
        /// false, and only the invalid-table exit logs a result.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Vpro Verification Table Info\n");
            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                // When the factory returns null, execution skips to the final return false.
                if (amtInstance != null)
                {
                    Intel.Manageability.HardwareAssets.VproVerificationTable VproTable = amtInstance.HardwareAsset.VproTable;
                    // The header's newline plus the two leading newlines of the CPU heading give
                    // two blank lines before that section. Each later section follows a line with
                    // no line end, so it is separated by one blank line.
                    StringBuilder sb = new StringBuilder("--- vPro Verification Table ---\n");
                    // An absent or invalid table is logged and returns false, and VproVerification
                    // is left unassigned, so a later comparison step sees no input and throws.
                    if (VproTable == null || (VproTable.TableValid == false))
                    {
                        // On this path the text is the header line, an empty line, then this
                        // message.
                        sb.AppendFormat("\nNo information available.");
                        logger.LogResult(sb.ToString());
                        return false;
                    }

                    #region ==== CPU's Capabilities ====

                    sb.AppendFormat("\n\n--- CPU Capabilities ---");
                    sb.AppendFormat("\nVMX_enabled = {0}", VproTable.Cpu.VMX_enabled);
                    sb.AppendFormat("\ntSMX_enabled = {0}", VproTable.Cpu.SMX_enabled);
                    sb.AppendFormat("\nLT_TXT_available = {0}", VproTable.Cpu.LT_TXT_available);
                    sb.AppendFormat("\nLT_TXT_enabled = {0}", VproTable.Cpu.LT_TXT_enabled);
                    sb.AppendFormat("\nVTx_available = {0}", VproTable.Cpu.VTx_available);
                    sb.AppendFormat("\nVTx_enabled = {0}", VproTable.Cpu.VTx_enabled);
                    sb.AppendFormat("\nNumReserved = {0}", VproTable.Cpu.NumReserved);

                    #endregion ==== CPU's Capabilities ====

                    #region ==== MCH Capabilities ====
                    // Adds nothing when Brand is not IBX, so PCH then follows the CPU section
                    // directly.
                    PrintMCH(VproTable, ref sb);

                    #endregion ==== MCH Capabilities ====

                    #region ==== PCH Capabilities ====

                    // The PCH section takes its values from the Ich part of the table.
                    sb.AppendFormat("\n\n--- PCH Capabilities ---");
                    sb.AppendFormat("\nPCI_Device_Function_Number = {0}", VproTable.Ich.PCI_Device_Function_Number);
                    sb.AppendFormat("\nPCI_Device_Device_Number = {0}", VproTable.Ich.PCI_Device_Device_Number);
                    sb.AppendFormat("\nPCI_Device_Bus_Number = {0}", VproTable.Ich.PCI_Device_Bus_Number);
                    sb.AppendFormat("\nPCI_Device_ID_Number = {0}", VproTable.Ich.PCI_Device_ID_Number);

                    #endregion ==== PCH Capabilities ====

                    #region ==== ME Capabilities ====

                    // Also writes the Firmware Version section, so that section appears between ME
                    // and TPM for every Brand.
                    PrintMeCapabilities(VproTable, ref sb);

                    #endregion ==== ME Capabilities ====

                    #region ==== TPM Capabilities ====

                    // Adds nothing unless Brand is IBX. With CPT_OR_NEWER the network section
                    // follows the firmware version directly.
                    PrintTPMCapabilities(VproTable, ref sb);

                    #endregion ==== TPM Capabilities ====

                    #region ==== Network Devices ====

                    // The network device and BIOS sections are printed for every Brand.
                    sb.AppendFormat("\n\n--- Network Devices ---");
                    sb.AppendFormat("\nPCI_Device_Function_Number = {0}", VproTable.NetDevs.PCI_Device_Function_Number);
                    sb.AppendFormat("\nPCI_Device_Device_Number = {0}", VproTable.NetDevs.PCI_Device_Device_Number);
                    sb.AppendFormat("\nPCI_Device_Bus_Number = {0}", VproTable.NetDevs.PCI_Device_Bus_Number);
                    sb.AppendFormat("\nPCI_Device_ID_Number = {0}", VproTable.NetDevs.PCI_Device_ID_Number);
                    sb.AppendFormat("\nWiredNIC = {0}", VproTable.NetDevs.WiredNIC);
                    sb.AppendFormat("\nWirelessNIC1 = {0}", VproTable.NetDevs.WirelessNIC1);
                    sb.AppendFormat("\nWirelessNIC2 = {0}", VproTable.NetDevs.WirelessNIC2);

                    #endregion ==== Network Devices ====

                    #region ==== BIOS Capabilities ====

                    sb.AppendFormat("\n\n--- BIOS Capabilities ---");
                    sb.AppendFormat("\nCan_Setup_VTd = {0}", VproTable.Bios.Can_Setup_VTd);
                    sb.AppendFormat("\nCan_Setup_VTx = {0}", VproTable.Bios.Can_Setup_VTx);
                    sb.AppendFormat("\nCan_Setup_TXT = {0}", VproTable.Bios.Can_Setup_TXT);
                    sb.AppendFormat("\nCan_Setup_TPM = {0}", VproTable.Bios.Can_Setup_TPM);
                    sb.AppendFormat("\nCan_Setup_ME = {0}", VproTable.Bios.Can_Setup_ME);
                    sb.AppendFormat("\nVA_Extensions = {0}", VproTable.Bios.VA_Extensions);
                    sb.AppendFormat("\nSPI_Flash_Reserves_Platform_Data_Region = {0}", VproTable.Bios.SPI_Flash_Reserves_Platform_Data_Region);
                    // Raw_VA_Version is added only when VA_Version is NotDisabled. Any other value
                    // prints the enum alone.
                    if (VproTable.Bios.VA_Version == VproVerificationTable.BiosCapabilities.VA_VersionEnum.NotDisabled)
                        sb.AppendFormat("\nVA_Version = {0}, Raw_VA_Version = {1}", VproTable.Bios.VA_Version, VproTable.Bios.Raw_VA_Version);
                    else
                        sb.AppendFormat("\nVA_Version = {0}", VproTable.Bios.VA_Version);

                    #endregion ==== BIOS Capabilities ====

                    // This assigned text is what the comparison steps consume, so any change to
                    // labels or line breaks changes their outcome.
                    VproVerification = sb.ToString();
                    // The log gets the same text that was stored, and only after every section has
                    // been written.
                    logger.LogResult(sb.ToString());
                    return true;
                }
                // A null instance returns false without logging any result.
                return false;
            }
        }

        #endregion ========= ITestBlock Members ==========

        /// <summary>
        /// Takes the builder by ref but only appends to it, so the MCH lines land in the caller's
        /// builder in place.
        /// </summary>
        private void PrintMCH(VproVerificationTable VproTable, ref StringBuilder sb)
        {
            // The whole MCH section exists only for IBX. Reports taken with different Brand values
            // therefore never compare equal.
            if (Brand == TBVproVerificationTable.FWBrand.IBX)
            {
                sb.AppendFormat("\n\n--- MCH Capabilities ---");
                sb.AppendFormat("\nPCI_Device_Function_Number = {0}", VproTable.Chipset.PCI_Device_Function_Number);
                sb.AppendFormat("\nPCI_Device_Device_Number = {0}", VproTable.Chipset.PCI_Device_Device_Number);
                sb.AppendFormat("\nPCI_Device_Bus_Number = {0}", VproTable.Chipset.PCI_Device_Bus_Number);
                sb.AppendFormat("\nPCI_Device_ID_Number = {0}", VproTable.Chipset.PCI_Device_ID_Number);
                sb.AppendFormat("\nVTd_available = {0}", VproTable.Chipset.VTd_available);
                sb.AppendFormat("\nVTd_enabled = {0}", VproTable.Chipset.VTd_enabled);
                sb.AppendFormat("\nTXT_available = {0}", VproTable.Chipset.TXT_available);
                sb.AppendFormat("\nTXT_enabled = {0}", VproTable.Chipset.TXT_enabled);
            }
        }

        /// <summary>
        /// With Brand set to IBX, the ME section has MeEnabled plus three separate flag lines. With
        /// CPT_OR_NEWER it has MeEnabled plus one "Intel(R) AMT=" line. A Brand value cast from any
        /// other number matches neither branch and leaves only MeEnabled. The firmware version
        /// section follows in all cases.
        /// </summary>
        private void PrintMeCapabilities(VproVerificationTable vproTable, ref StringBuilder sb)
        {
            sb.AppendFormat("\n\n--- ME Capabilities ---");
            sb.AppendFormat("\nMeEnabled = {0}", vproTable.Me.MeEnabled);
            if (Brand == TBVproVerificationTable.FWBrand.IBX)
            {
                sb.AppendFormat("\nQST_FW_supported = {0}", vproTable.Me.QST_FW_supported);
                sb.AppendFormat("\nASF_FW_supported = {0}", vproTable.Me.ASF_FW_supported);
                sb.AppendFormat("\nAMT_FW_supported = {0}", vproTable.Me.AMT_FW_supported);
            }
            else if (Brand == TBVproVerificationTable.FWBrand.CPT_OR_NEWER)
            {
                // The newer brand prints one line under a different label that shares the
                // AMT_FW_supported value, so its text layout differs from IBX.
                sb.AppendFormat("\nIntel(R) AMT= {0}", vproTable.Me.AMT_FW_supported);
            }
            // Firmware version fields are printed for every Brand, as four lines from the
            // FWVersion part of the ME data.
            sb.AppendFormat("\n\n--- Firmware Version ---");
            sb.AppendFormat("\nMajorVersion = {0}", vproTable.Me.FWVersion.MajorVersion);
            sb.AppendFormat("\nMinorVersion = {0}", vproTable.Me.FWVersion.MinorVersion);
            sb.AppendFormat("\nBuild = {0}", vproTable.Me.FWVersion.Build);
            sb.AppendFormat("\nHotfix = {0}", vproTable.Me.FWVersion.Hotfix);
        }

        /// <summary>
        /// Runs only for IBX. For other Brand values the report has no TPM heading at all, rather
        /// than an empty section.
        /// </summary>
        private void PrintTPMCapabilities(VproVerificationTable VproTable, ref StringBuilder sb)
        {
            if (Brand == TBVproVerificationTable.FWBrand.IBX)
            {
                sb.AppendFormat("\n\n--- TPM Capabilities ---");
                sb.AppendFormat("\nTPM_on_board = {0}", VproTable.Tpm.TPM_on_board);
                sb.AppendFormat("\nTPM_enabled = {0}", VproTable.Tpm.TPM_enabled);
                sb.AppendFormat("\nTCG_Spec_Major_Version = {0}", VproTable.Tpm.TCG_Spec_Major_Version);
                sb.AppendFormat("\nTCG_Spec_Minor_Version = {0}", VproTable.Tpm.TCG_Spec_Minor_Version);
            }
        }

        /// <summary>
        /// Brand selects which sections and fields the report contains. It does not change the data
        /// read from the firmware.
        /// </summary>
        public enum FWBrand { IBX, CPT_OR_NEWER }
    }
}
