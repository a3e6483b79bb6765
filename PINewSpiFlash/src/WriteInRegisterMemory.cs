/*
 * Obsolete manual step that writes a value into a bit field of a 32-bit word in physical memory
 * and confirms it by reading back. Exec initializes NalwinWrapper before any memory access and
 * exits it in finally. Between those calls it logs the current field through ReadFromMemory and
 * reads the full word. It then replaces the field selected by StartBit and BitLength, writes the
 * word back and compares the field read back with the masked value.
 */
using System;
using System.Linq;
using lanmeNia;
using Utils.ResultsLog;
using ConfigMe;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using System.Runtime.InteropServices;

namespace PINewSpiFlash
{
    //////////////////////////////////////////////////////////////////////////////////////////////////
    [Obsolete]
    [TestBlock(Name = "TBWriteInRegisterMemory", Description = "Write register to Memory.", Manual = true)]
    class WriteInRegisterMemory : StoppableTB, ITestBlock
	{
        // Configurable properties
        public UInt32 Offset { get; set; }
        /// <summary>
        /// The defaults of BitLength 32 and StartBit 0 select the whole word, so the full
        /// ValueToWrite replaces it.
        /// </summary>
        public Byte BitLength { get; set; }
        public Byte StartBit { get; set; }
        public UInt32 Address { get; set; }
        public UInt32 ValueToWrite { get; set; }
        public string RegisterName { get; set; }
        public UInt32 RegisterSize { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }


        public WriteInRegisterMemory()
        {
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;
        }
        public WriteInRegisterMemory(bool init)
        {
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;
        }
        /// <summary>
        /// Reads four bytes at Address plus Offset into an 8-byte unmanaged buffer. It narrows the
        /// value with GetBitField using StartBit, BitLength and RegisterSize, logs it and returns
        /// it. Any failure is rethrown with the register name, address and offset in the message.
        /// </summary>
        private UInt32 ReadFromMemory(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Reading value from Memory ");
                IntPtr registerContent = Marshal.AllocHGlobal(8);
                lanmeNia.KernelMemorySpace.ReadProtectedPhysicalMemory(registerContent, Address + Offset, 4);
                UInt32 value = lanmeNia.PointerStructureManager.GetValueFromPointer<UInt32>(registerContent);
                value = (UInt32)(lanmeNia.Utility.GetBitField(value, StartBit, BitLength, RegisterSize));
                logger.LogResult("Register {0} has a value {1:X}.", RegisterName, value);
                Marshal.FreeHGlobal(registerContent);
                return value;
            }
            catch (Exception e)
            {
                throw new Exception("Failed to read register " + RegisterName + " : " + Address.ToString() + " offset: " + Offset.ToString() + ". Error message:" + e.Message);
            }

        }
        private void InitializeNallwin(ref IResultLogger logger)
        {
            lanmeNia.NalwinWrapper.Initialize();
        }

        public bool Exec(ref IResultLogger logger)
        {
            // Called before the try, so NalwinWrapper.Exit in finally also runs whenever any step
            // inside the try fails.
            InitializeNallwin(ref logger);
            try
            {
                // This first read only logs the value before the write; its result is discarded.
                ReadFromMemory(ref logger);
                IntPtr regToReadPointer;
                regToReadPointer = new IntPtr();
                regToReadPointer = Marshal.AllocHGlobal(8);
                lanmeNia.KernelMemorySpace.ReadProtectedPhysicalMemory(regToReadPointer, Address + Offset, 4);
                UInt32 currentValue = lanmeNia.PointerStructureManager.GetValueFromPointer<UInt32>(regToReadPointer);
                // Without the BitLength >= 32 case, 1u << 32 would shift by 0 under C# shift-count
                // masking, and the mask would become 0.
                UInt32 fieldMask = BitLength >= 32 ? 0xFFFFFFFF : ((1u << BitLength) - 1);
                // Example: with StartBit 4, BitLength 3, ValueToWrite 5 and current 0xFFFFFFFF,
                // the mask is 0x7. Clearing bits 6:4 gives 0xFFFFFF8F, and OR-ing 0x50 gives
                // 0xFFFFFFDF.
                UInt32 newValue = (currentValue & ~(fieldMask << StartBit)) | ((ValueToWrite & fieldMask) << StartBit);
                lanmeNia.PointerStructureManager.SetValueToPointer(regToReadPointer, newValue);
                // Writes ValueToWrite into the field selected by StartBit and BitLength, keeping the
                // other bits of the register.
                lanmeNia.KernelMemorySpace.WriteProtectedPhysicalMemory(Address + Offset, regToReadPointer, 4);
                logger.LogActionAndResult("Write to memory", "");
                Marshal.FreeHGlobal(regToReadPointer);
                // The field value is compared with the masked read-back.
                if ((ValueToWrite & fieldMask) != ReadFromMemory(ref logger))
                {
                    logger.LogActionAndResult("Check if write operation succeeded", "Write operation failed");
                    return false;
                }
                logger.LogActionAndResult("Check if write operation succeeded", "Write operation succeeded");
                return true;
            }
            catch (Exception e)
            {
                // Braces become parentheses because this logger also takes {0}-style format
                // strings, so a literal brace in the exception text could be read as a
                // placeholder.
                string message = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));

                if (logger.WaitingAction)
                {
                    logger.LogResult(message);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", message);
                }
                return false;
            }
            finally
            {
                // Runs on every exit from the try, whether by return or by exception, so the
                // wrapper initialized at the start is always exited.
                lanmeNia.NalwinWrapper.Exit();
            }
        }

    }
}
