/*
 * Three test blocks work on 32-bit registers: one reads physical memory, one writes it, and one
 * only extracts a bit field from a given value. The two memory blocks use the Nalwin wrapper to
 * move 4 bytes between a physical address plus Offset and an 8-byte unmanaged buffer. The buffer
 * and the wrapper are released in finally blocks. Values are narrowed with Utility.GetBitField
 * using StartBit, BitLength and RegisterSize, and the write block uses the same narrowing to
 * compare what it wrote with what it reads back. Exceptions inside each block's try are logged and
 * make the step fail.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using ConfigCore.DataStructure.Entiteis;
using lanmeNia;
using System.Runtime.InteropServices;
using System.Management;
using RemoteUtils;
using Utils.Wmi;


namespace PIGeneral
{
    [TestBlock(Name = "ReadFromMemory", Description = "Read register from Memory.")]
    class ReadFromMemory : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Added to the base address, which for this block is RegisterValue.
        /// </summary>
        public uint Offset { get; set; }

        public byte BitLength { get; set; }

        public byte StartBit { get; set; }

        /// <summary>
        /// Serves as the input base address and is overwritten with the extracted field after the
        /// read.
        /// </summary>
        public uint RegisterValue { get; set; }

        public string RegisterName { get; set; }

        public uint RegisterSize { get; set; }
      
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        /// The defaults request the field starting at bit 0 with length 32 in a 32-bit register,
        /// with no offset.
        /// </summary>
        public ReadFromMemory()
        {
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;
        }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            bool result = false;
            // Starts as IntPtr.Zero so the finally block can free it even if allocation was never
            // reached; FreeHGlobal does nothing for IntPtr.Zero.
            IntPtr ptr = default(IntPtr);
            try
            {
                // Called inside the try, so Exit in the finally block runs even when a later step
                // throws.
                NalwinWrapper.Initialize();

                logger.LogAction("Reading value from Memory ");

                // 8 bytes are allocated, though only 4 are read and interpreted as a uint.
                ptr = Marshal.AllocHGlobal(8);

                // Reads 4 bytes at RegisterValue + Offset, e.g. base 0x1000 with Offset 0x10 reads
                // at 0x1010.
                KernelMemorySpace.ReadProtectedPhysicalMemory(ptr, RegisterValue + Offset, 4);

                RegisterValue = PointerStructureManager.GetValueFromPointer<uint>(ptr);

                RegisterValue = (uint)Utility.GetBitField(RegisterValue, StartBit, BitLength, RegisterSize);
                // {1:X} logs the value in hexadecimal.
                logger.LogResult("Register {0} has a value {1:X}.", RegisterName, RegisterValue);

                result = true;
                   
            }
            catch (Exception ex)
            {
               string message  = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction != true)
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", message);
                }
                else
                {
                    logger.LogResult(message);
                }
                // The finally block still frees the buffer and exits the wrapper after this
                // return.
                return false;

            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
                NalwinWrapper.Exit();
            }

            return result;
        }

    }

    [TestBlock(Name = "WriteToMemory", Description = "Write a 32- bit value to register in Memory.")]
    class TBWriteToMemory : StoppableTB, ITestBlock
    {

        public uint Offset { get; set; }

        public byte BitLength { get; set; }

        public byte StartBit { get; set; }

        /// <summary>
        /// The physical base address for both the write and the reads around it.
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// Written as a full 32-bit value; the bit field settings affect only the read-back
        /// comparison and the logs.
        /// </summary>
        public uint ValueToWrite { get; set; }

        public string RegisterName { get; set; }

        public uint RegisterSize { get; set; }

        /// <summary>
        /// True with the parameterless constructor; the bool constructor leaves it false.
        /// </summary>
        public bool CheckAfterWrite { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }


        public TBWriteToMemory()
        {
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;
            CheckAfterWrite = true;
        }

        public TBWriteToMemory(bool init)
        {
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;
        }

        /// <summary>
        /// Reads and narrows the register like the ReadFromMemory block but does not touch the
        /// Nalwin wrapper, so the caller must already have initialized it. Failures are rethrown
        /// with the register name, address and offset added.
        /// </summary>
        private uint ReadFromMemory(ref Utils.ResultsLog.IResultLogger logger)
        {
            IntPtr ptr = IntPtr.Zero;

            try
            {
                logger.LogActionAndResult("Reading value from Memory ","Start Reading from memory");
                this.Wait(1);

                ptr = Marshal.AllocHGlobal(8);

                KernelMemorySpace.ReadProtectedPhysicalMemory(ptr, Address + Offset, 4);

                uint RegisterValue = PointerStructureManager.GetValueFromPointer<uint>(ptr);

                RegisterValue = (uint)Utility.GetBitField(RegisterValue, StartBit, BitLength, RegisterSize);
                logger.LogActionAndResult("Reading from memory result", "Register {0} has a value {1:X}.", RegisterName, RegisterValue);
                this.Wait(1);

                return RegisterValue;
            }
            catch (Exception ex)
            {
               throw new Exception("Failed to read register " + RegisterName + " : " + Address.ToString() + " offset: " + Offset.ToString() + ". Error message:" + ex.Message);
            }

            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }



        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
			// Called before the try; once the try is entered, the Exit in finally pairs with it on
			// every path.
			NalwinWrapper.Initialize();

            IntPtr ptr = default(IntPtr);
            
            try
            {
                // The pre-write read is only logged; its value is replaced if CheckAfterWrite
                // reads again.
                uint retValue = this.ReadFromMemory(ref logger);

                ptr = Marshal.AllocHGlobal(8);

                PointerStructureManager.SetValueToPointer<uint>(ptr, ValueToWrite);
                logger.LogActionAndResult("Write to memory","Start writing to memory,  ValueToWrite=" + ValueToWrite.ToString());
                this.Wait(1);
                // Writes 4 bytes at Address + Offset.
                KernelMemorySpace.WriteProtectedPhysicalMemory(ptr, Address + Offset, 4);

                if (CheckAfterWrite)
                {
                    retValue = this.ReadFromMemory(ref logger);
                    // With a partial bit field, the same field of the written value is compared
                    // against the extracted field.
                    if ((uint)Utility.GetBitField(ValueToWrite, StartBit, BitLength, RegisterSize) != retValue)
                    {
                        logger.LogActionAndResult("Result of writing to memory", "Write operation failed");
                        return false;
                    }
                    else
                    {
                        logger.LogActionAndResult("Result of writing to memory", "Write operation succeeded");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                string message = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction != true)
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", message);
                }
                else
                {
                    logger.LogResult(message);
                }
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
                NalwinWrapper.Exit();
            }          
        }
    }

    [TestBlock(Name = "GetBitField", Description = "Get bit field value from given Register")]
    class GetBitField : ITestBlock
    {
        public byte BitLength { get; set; }

        public byte StartBit { get; set; }

        public uint RegisterValue { get; set; }

        public string RegisterName { get; set; }

        public ulong ExpectedValue { get; set; }

        public uint RegisterSize { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }


        /// <summary>
        /// Int32.MaxValue marks that no expected value was given, so an expectation equal to
        /// 0x7FFFFFFF is treated as none.
        /// </summary>
        public GetBitField()
        {
            ExpectedValue = Int32.MaxValue;        
        }


        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            try
            {
                logger.LogAction("Reading bitField ");

                // No memory access here: the field is taken from the configured RegisterValue,
                // which is then overwritten with the result.
                RegisterValue = (uint)Utility.GetBitField(RegisterValue, StartBit, BitLength, RegisterSize);
                logger.LogResult("Register {0} has a value {1:X}.", RegisterName, RegisterValue);

                if (ExpectedValue != Int32.MaxValue)
                {
                    logger.LogAction("Expected Value of {0} is {1:X}.", RegisterName, ExpectedValue);
                    logger.LogResult("The register {0} has a value {1:X}", RegisterName, RegisterValue);

                    // Compares the ulong expectation with the narrowed uint, e.g. a field of 0x3
                    // against an ExpectedValue of 3 passes.
                    return ((ExpectedValue == RegisterValue) ? true : false);
                }

                return true;
            }
            catch (Exception ex)
            {
               string message  = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction != true)
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", message);
                }
                else
                {
                    logger.LogResult(message);
                }
                return false;

            }
        }
    }
}
