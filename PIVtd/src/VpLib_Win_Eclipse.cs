/*
 * Two test blocks check Intel VT support on the host, and each returns true only when its check
 * passes. The first runs CPUID leaf 1 and checks the VMX bit in ECX. The second finds the vPro
 * SMBIOS Type 131 table and checks that its VMX capability and enabled bits are both set. Each
 * block calls NalwinWrapper.Initialize before any hardware access and NalwinWrapper.Exit in a
 * finally block.
 */
using System;

namespace PIVtd
{

    using Intel.PeTS.TDK;
    using Utils;
    using Utils.ResultsLog;
    using lanmeNia;

    using System.Collections;

    /// <summary>
    /// Checks that the processor reports VT-x support, without checking whether firmware has it
    /// turned on.
    /// </summary>
    [TestBlock(Name = "VerifyVtCapableCpu", Description = "Verify Intel VT capable CPU.", Manual = false)]
    public class VerifyVtCapableCpu : ITestBlock
    {

        public bool Exec(ref IResultLogger logger)
        {

            bool pass = true;
            bool overallpass = true;

            try
            {
                // Exit in the finally block runs even if the CPUID call or logging throws, so this
                // setup is always released.
                NalwinWrapper.Initialize();

                logger.LogActionAndResult("Check CPU has Intel VT-x capability: ");

                int eax, ebx, ecx, edx;
                // Execute CPUID instruction with 1
                ProcessorInterface.GetCPUIdInstruction(0x01, out eax, out ebx, out ecx, out edx);
                // Get VMX bit of CPUID.1.ECX  and store it in unsigned int. CPUID.1.ECX.VMX = [bit 5] .  
                uint result = (uint)lanmeNia.Utility.GetBitField((uint)ecx, 5, 1);

                logger.LogActionAndResult("- ECX register: " + String.Format("0x{0:X8} ", ecx));
                // The pass flag is assigned inside the string expression; for example, ECX
                // 0x00000020 gives result 1 and logs Pass.
                logger.LogActionAndResult("- Processor supports Intel VT-x (ECX[bit 5]) ", result + " (" + ((pass = (result == 1)) ? "Pass" : "Fail; expected a value of 1") + ")");

                // With only one check here, overallpass ends up equal to pass.
                overallpass &= pass;

                return overallpass;

            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }

    /// <summary>
    /// Checks the firmware's SMBIOS report that VMX is both present and enabled, not the raw CPUID
    /// bit.
    /// </summary>
    [TestBlock(Name = "VerifyVtEnabledCpu", Description = "Verify Intel VT enabled CPU.", Manual = false)]
    public class VerifyVtEnabledCpu : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                NalwinWrapper.Initialize();

                logger.LogActionAndResult("Check Intel(R) VT Enabled CPU: ");

                logger.LogAction("- Get Intel(R) vPro Specific SMBIOS Type 131 Table ");

                ArrayList tables = BiosTables.GetSmbiosTables(BiosTables.SMBIOS_TABLE_TYPE.INTEL_VPRO, BiosTables.SMBIOSTableFactory.Factory);

                BiosTables.SMBIOS_INTEL_VPRO vproSpecificTable;

                int index;

                // If table exists
                if ((index = BiosTables.GetVproSpecificTableIndex(tables)) != -1)
                {
                    vproSpecificTable = (BiosTables.SMBIOS_INTEL_VPRO)tables[index];
                    logger.LogResult("Success");
                }
                else
                {
                    logger.LogResult("Fail; Intel(R) vPro Specific Type 131 Table not found in SMBIOS");
                    // This early return still goes through the finally block, so Exit is called.
                    return false;
                }

                byte vmxCapable = (byte)lanmeNia.Utility.GetBitField(vproSpecificTable._tableData.CPUCapabilities, 4, 1);
                byte vmxState = (byte)lanmeNia.Utility.GetBitField(vproSpecificTable._tableData.CPUCapabilities, 5, 1);
                // Both bits must be set: CPUCapabilities 0x30 passes, while 0x10 (capable but not
                // enabled) fails.
                bool pass = vmxCapable == 1 && vmxState == 1;

                logger.LogActionAndResult("- SMIBOS Type 131 - CPU Capability field: " + String.Format("0x{0:X8}", vproSpecificTable._tableData.CPUCapabilities));
                logger.LogActionAndResult("- VMX Capability (CPU Capability[bit 4]): " + (vmxCapable == 1));
                logger.LogActionAndResult("- VMX Enabled State (CPU Capability[bit 5]): " + (vmxState == 1));
                logger.LogActionAndResult("- VT Enabled CPU: ", pass ? "Pass" : "Fail; VMX Capability and VMX Enabled State bits not all set");

                return pass;

            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }
}
