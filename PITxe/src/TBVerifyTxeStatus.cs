/*
 * Reads one 32-bit hardware register, checks its lowest bit and logs the outcome as pass or fail.
 * Exec starts the NALWIN wrapper and reads a base value from PCI config space at bus 0, device
 * 0x1A, function 0. It adds a fixed offset to that base and copies four bytes of physical memory
 * at the sum into an 8-byte buffer. Any exception is logged and turned into false, and the finally
 * block frees the buffer and exits the wrapper.
 */
using System;

using lanmeNia;
using NALWIN;

using Utils;
using Utils.ResultsLog;

namespace PITxe
{
    [Intel.PeTS.TDK.TestBlock(Name = "VerifyTxeStatus", Description = "Verify TXE FW Status.", Manual = false)]
    public class TBVerifyTxeStatus : Intel.PeTS.TDK.ITestBlock
    {
        public const uint SEC_PWR_GATE_BUS = 0x0;
        public const uint SEC_PWR_GATE_DEVICE = 0x1A;
        public const uint SEC_PWR_GATE_FUNCTION = 0x0;
        public const uint PCH_LPC_RCBA_PCI_OFFSET = 0x14;

        //
        // Function: Exec
        //   VerifyTxeStatus test block function
        //
        // -----------------------------------
        //
        //
        // Returns [bool]
        //   true  - Flash Descriptor Valid bit is set.
        //   false - Flash Descriptor Valid bit is not set or an error occurred.
        //
        //
        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Declared outside try so finally can free it, and starts at zero so nothing is freed
            // if allocation never happened.
            IntPtr memory = new IntPtr(0);
            try
            {
                NalwinWrapper.Initialize();
                uint PchStrpFdoBarAddress;

                IntPtr pMemory = memory = Memory.AllocateMemory(8);
                if (pMemory.ToInt64() == 0) { throw new Exception("Unable to allocate memory for internal operations."); }
                // The byte offset is passed as 0x14 / 4 = 5.
                uint pchStrapAddr = PciConfigSpace.Read(SEC_PWR_GATE_BUS, SEC_PWR_GATE_DEVICE, SEC_PWR_GATE_FUNCTION, PCH_LPC_RCBA_PCI_OFFSET / 4);
                // checked makes a base close to uint.MaxValue throw OverflowException, which the
                // catch logs, instead of wrapping around.
                PchStrpFdoBarAddress = checked(pchStrapAddr + 0x2248);
                KernelMemorySpace.ReadProtectedPhysicalMemory(memory, PchStrpFdoBarAddress, 4);
                string Buffer;
                unsafe
                {
                    // The value round-trips through text: 0x0000A001 becomes "0000A001" and is
                    // parsed back below.
                    Buffer = string.Format("{0:X8}", *(uint*)pMemory.ToPointer());
                }

                ushort flashDescriptorValid;

                logger.LogAction("Flash Descriptor Valid (FDV) bit ");

                // Only a result of exactly 1 counts as a pass.
                flashDescriptorValid = checked((ushort)Utility.GetBitField(Convert.ToUInt64(Buffer, 16), 0, 1, 32));
                logger.LogResult(String.Format("{0} ({1})", flashDescriptorValid, flashDescriptorValid == 1 ? "PASS" : "FAIL; expected value is 1"));

                return flashDescriptorValid == 1 ? true : false;
            }
            catch (Exception ex)
            {
                string failMsg = String.Format("Test Step Failed [{0}]", ex.Message.Replace("{", "(").Replace("}", ")"));
                // If the earlier LogAction is still pending, the failure completes it, otherwise a
                // new action and result pair is written.
                if (logger.WaitingAction)
                    logger.LogResult(failMsg);
                else
                    logger.LogActionAndResult("Error has been found while running the Test Step", failMsg);

                return false;
            }
            finally { if (memory.ToInt64() != 0) Memory.FreeMemory(memory); NalwinWrapper.Exit(); }
        }

    }// cls
}// ns
