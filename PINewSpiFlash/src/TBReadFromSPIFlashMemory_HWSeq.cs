/*
 * Runs one hardware-sequenced read from SPI flash by reading and writing memory-mapped registers
 * above the SPI base address returned by PchSpiFlash.GetSpiBar. Exec is the entry point. It opens
 * the NalwinWrapper session and can first clear status bits through ResetSPIRegisters. It then
 * writes the flash address (RegisterValue + Offset) to the register at FASeqOffset through the
 * verify-after-write helper WriteToMemory. DoHWSeqOperations clears status bits, checks the valid
 * bit, sets the cycle bits and waits for the in-progress bit to drop. Finally the dword at
 * ReadOffset is read into RegisterValue for later steps.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Runtime.InteropServices;
using lanmeNia;
using log4net;
using ConfigCore.DataStructure.Entiteis;

namespace PINewSpiFlash
{
	[TestBlock(Name = "ReadFromSPIFlashMemory_HWSeq", Description = "Read from SPI Flash Memory(PCH). This step will update RegisterValue parameter value to be used in the next steps.")]
	public class TBReadFromSPIFlashMemory_HWSeq : StoppableTB, ITestBlock
	{
        /// <summary>
        /// Receives the full exception when WriteToMemory fails, whether or not ShowVerboseLog is
        /// set.
        /// </summary>
        static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBReadFromSPIFlashMemory_HWSeq));

		/// <summary>
		/// Used both ways: on entry it is the base flash address written to FADDR (plus Offset);
		/// after a successful Exec it holds the value read at SPIBAR + ReadOffset.
		/// </summary>
		public uint RegisterValue { get; set; }
		/// <summary>
		/// Used only in log text and in the message of the exception ReadFromMemory rethrows.
		/// </summary>
		public string RegisterName { get; set; }
		/// <summary>
		/// Offset from SPIBAR of the register read once the flash cycle has finished.
		/// </summary>
		public UInt32 ReadOffset { get; set; }
		/// <summary>
		/// Added to RegisterValue to form the address written to FADDR, e.g. RegisterValue 0x1000
		/// and Offset 0x20 give 0x1020; the sum wraps on overflow unless checked arithmetic is
		/// enabled.
		/// </summary>
		public UInt32 Offset { get; set; }
		public UInt32 SPIBAR { get; set; }
		/// <summary>
		/// Offset from SPIBAR of the status/control register that DoHWSeqOperations and
		/// ResetSPIRegisters read, mask and rewrite.
		/// </summary>
		public UInt32 HWSeqOffset { get; set; }
		/// <summary>
		/// Offset from SPIBAR of the register that receives the flash address before the cycle
		/// starts.
		/// </summary>
		public UInt32 FASeqOffset { get; set; }
		/// <summary>
		/// Compared against elapsed TotalMilliseconds while polling bit 5; zero or a negative value
		/// means the poll has no time limit.
		/// </summary>
		public double Timeout { get; set; }
		public Boolean ResetRegisters { get; set; }
		/// <summary>
		/// Gates almost all logging; only the final register value in Exec is logged
		/// unconditionally.
		/// </summary>
		public Boolean ShowVerboseLog { get; set; }
		[ConfigMember]
		public SystemEntity ConfigSystemEntity { get; set; }

		public const UInt32 PCH_SPI_MEMORY_MAPPED_LENGTH = 0x0D4;
		public const UInt32 WAIT_ON_SCIP_TIMEOUT = 1;
		public const UInt32 POLL_ON_SCIP_COUNT = 50;

		public TBReadFromSPIFlashMemory_HWSeq()
		{
            // During construction the property still holds its default 0, so this branch always
            // runs; a value assigned to SPIBAR after construction replaces the fetched one.
            if (SPIBAR == 0)
            {
                SPIBAR = lanmeNia.PchSpiFlash.GetSpiBar();
            }
		}

        /// <summary>
        /// Returns false only when the FADDR write does not read back as written. Exceptions from
        /// register reads, the FDV check or the poll timeout propagate to the caller.
        /// NalwinWrapper.Exit runs in the finally block on every path, including the early return.
        /// </summary>
        public Boolean Exec(ref IResultLogger logger)
        {
			var pass = false;
			UInt32 registerValue = 0;
			Boolean lanmeNiaInitialized = false;
			IntPtr ptr;

			try
			{
				lanmeNiaInitialized = NalwinWrapper.Initialize();

				if (ResetRegisters)
				{
					// The buffer handed back here has already been freed inside ResetSPIRegisters,
					// so ptr must not be dereferenced.
					ResetSPIRegisters(logger, out ptr);
				}

				#region get and print the register value
				if (ShowVerboseLog)
				{
					logger.LogAction("Get the Hardware sequencing register: SPIBAR: 0x{0:X} + 4h", SPIBAR);
				}

				// Sampled before the address write and again at the end, only so the log shows the
				// register before and after the operation.
				registerValue = PchSpiFlash.GetHSFSRegisterValue(SPIBAR);

				if (ShowVerboseLog)
				{
					logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
				}
				#endregion get and print the register value

				// This first read only logs the current FADDR content; an exception here is not
				// caught locally and ends Exec.
				ReadFromMemory(ref logger, SPIBAR, FASeqOffset, "FADDR");
				

				// The address has to be in place before DoHWSeqOperations starts the cycle, since
				// the cycle is launched against whatever FADDR holds at that moment.
				if (WriteToMemory(ref logger, SPIBAR, FASeqOffset, (RegisterValue + Offset), "FADDR") == false)
				{
					return false;
				}

				DoHWSeqOperations(ref logger, ref lanmeNiaInitialized, out ptr);

				// RegisterValue is overwritten here, so the input address is no longer available
				// after this line.
				RegisterValue = ReadFromMemory(ref logger, SPIBAR, ReadOffset, RegisterName);

				logger.LogActionAndResult("Reading value from Memory", "Register {0} has a value {1:X}.", RegisterName, RegisterValue);

				#region get and print the register value
				if (ShowVerboseLog)
				{
					logger.LogAction("Get the Hardware sequencing register: SPIBAR: 0x{0:X} + 4h", SPIBAR);
				}

				registerValue = PchSpiFlash.GetHSFSRegisterValue(SPIBAR);

				if (ShowVerboseLog)
				{
					logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
				}
				#endregion get and print the register value

				pass = true;
			}
			finally
			{
				NalwinWrapper.Exit();
			}

			return pass;
		}

		/// <summary>
		/// Reads and logs the register first, then writes the 4-byte value and reads it back. It
		/// returns true only when the read-back equals valueToWrite. Any exception is swallowed and
		/// turned into false after being logged.
		/// </summary>
		private Boolean WriteToMemory(ref IResultLogger logger, UInt32 address, UInt32 offset, UInt32 valueToWrite, string registerName)
		{
			IntPtr ptr = new IntPtr();

			try
			{
				ReadFromMemory(ref logger, address, offset, registerName);
				ptr = Marshal.AllocHGlobal(0x8);

				PointerStructureManager.SetValueToPointer(ptr, valueToWrite);

				if (ShowVerboseLog)
				{
					logger.LogActionAndResult("Strat writing to memory", "write 0x{0:X} to address 0x{1:X}, offset 0x{2:X}", valueToWrite, address, offset);
				}

				// Only 4 of the 8 allocated bytes are written to the physical address address +
				// offset.
				KernelMemorySpace.WriteProtectedPhysicalMemory(address + offset, ptr, 0x4);

				// A register that ignores or alters some written bits makes this comparison fail,
				// so the method reports failure even though the write itself completed.
				if (valueToWrite != ReadFromMemory(ref logger, address, offset, registerName))
				{
					if (ShowVerboseLog)
					{
						logger.LogActionAndResult("Check if write operation succeeded", "Write operation failed");
					}
					return false;
				}

				if (ShowVerboseLog)
				{
					logger.LogActionAndResult("Check if write operation succeeded", "Write operation succeeded");
				}

				return true;
			}
			catch (Exception ex)
			{
				_debugLog.Error(ex);

				if (ShowVerboseLog)
				{
					// Braces are swapped for parentheses because the message is passed on as a
					// format string, where a stray brace would throw a FormatException.
					String exceptionMessage = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
					// When an action is already open on the logger only its result is added;
					// otherwise a full action/result pair is logged.
					if (logger.WaitingAction)
					{
						logger.LogResult(exceptionMessage);
					}
					else
					{
						logger.LogActionAndResult("Error has been found while running the Test Step", exceptionMessage);
					}
				}

				return false;
			}
			finally
			{
				// If the failure happened before AllocHGlobal, ptr is still IntPtr.Zero, for which
				// FreeHGlobal does nothing.
				Marshal.FreeHGlobal(ptr);
			}
		}

		/// <summary>
		/// Reads one dword from physical address address + offset through a temporary unmanaged
		/// buffer and returns it after passing it through Utility.GetBitField.
		/// </summary>
		private UInt32 ReadFromMemory(ref IResultLogger logger, UInt32 address, UInt32 offset, string registerName)
		{
			try
			{
				if (ShowVerboseLog)
				{
					logger.LogAction("Reading value from Memory ");
				}

				IntPtr dataIntPtr = Marshal.AllocHGlobal(0x8);

				KernelMemorySpace.ReadProtectedPhysicalMemory(dataIntPtr, address + offset, 0x4);

				UInt32 value = PointerStructureManager.GetValueFromPointer<UInt32>(dataIntPtr);
				value = (UInt32)Utility.GetBitField(value, 0, 32, 32);

				if (ShowVerboseLog)
				{
					logger.LogResult("Register {0} has a value {1:X}.", registerName, value);
				}

				Marshal.FreeHGlobal(dataIntPtr);
				return value;
			}
			catch (Exception ex)
			{
				// Any failure is rethrown as a plain Exception whose text carries the register
				// name, with address and offset printed in decimal rather than hex.
				throw new Exception("Failed to read register " + registerName + " : " + address.ToString() + " offset: " + offset.ToString() +
					". Error message:" + ex.Message);
			}
		}

		/// <summary>
		/// Talks to the register at SPIBAR + HWSeqOffset through repeated read-modify-write steps,
		/// re-reading it after each write so that every later step works on the current content. It
		/// throws when bit 14 is clear or when bit 5 stays set past Timeout. The out buffer ends up
		/// holding an already freed pointer.
		/// </summary>
		private void DoHWSeqOperations(ref IResultLogger logger, ref Boolean init, out IntPtr buffer)
		{
			UInt32 registerValue = 0;
			UInt32 newRegisterValue = 0;
			UInt32 valueToWrite = 0;

			#region reset all registers bits (read,write,read)


			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region reset HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Write to memory, reset HSFS register");
			}
			// Keeps only bits 13, 14, 15 and 30 of the current value and writes zero to all other
			// bits.
			newRegisterValue = registerValue & (0x4000E000);
			buffer = Marshal.AllocHGlobal(0x8);
			PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
			KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("End writing to memory");
			}

			#endregion reset HSFSTS register

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#endregion

			#region Reset Flash Cycle Done (FDONE) bit

			if (ShowVerboseLog)
			{
				logger.LogAction("Reading Flash Cycle Done (FDONE) bit value ");
			}

			// GetBitField here takes the 1-bit field at position 0 of a 32-bit value; the write
			// below runs only when that bit is set.
			if (Utility.GetBitField(registerValue, 0, 1, 0x20) == 0)
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Flash Cycle Done (FDONE) bit value is 0 ");
				}
			}
			else
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Flash Cycle Done (FDONE) bit value is 1. PETS will set it to 0. ");
					logger.LogAction("Write to memory, Write 0 on the bit 0 on the Hardware sequencing register");
				}


				// Clears just bit 0 and writes every other bit back as read.
				newRegisterValue = registerValue & 0xFFFFFFFE;
				buffer = Marshal.AllocHGlobal(0x8);
				PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
				KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);
				Marshal.FreeHGlobal(buffer);
				if (ShowVerboseLog)
				{
					logger.LogResult("End writing to memory");
				}
			}
			#endregion Reset Flash Cycle Done (FDONE) bit

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region Reset Flash Cycle Error (FCERR) bit

			if (ShowVerboseLog)
			{
				logger.LogAction("Reading Flash Cycle Error (FCERR) bit value ");
			}

			if (Utility.GetBitField(registerValue, 1, 1, 0x20) == 0)
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Flash Cycle Error (FCERR) bit value is 0 ");
				}
			}
			else
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Flash Cycle Error (FCERR) bit value is 1. PETS will set it to 0. ");
					logger.LogAction("Write to memory, Write 0 on the bit 2 on the Hardware sequencing register");
				}
				valueToWrite = 0;


				// Mask 0xFFFFFFFD clears bit 1 and keeps the rest, e.g. a read of 0x00006003
				// becomes 0x00006001.
				newRegisterValue = registerValue & 0xFFFFFFFD;
				buffer = Marshal.AllocHGlobal(0x8);
				PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
				KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);
				Marshal.FreeHGlobal(buffer);
				if (ShowVerboseLog)
				{
					logger.LogResult("End writing to memory");
				}
			}
			#endregion Reset Flash Cycle Error (FCERR) bit

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region check if the bit Flash Descriptor Valid (FDV) is set to zero
			if (ShowVerboseLog)
			{
				logger.LogAction("Reading Flash Descriptor Valid (FDV) bit value ");
			}

			// Bit 14 must be 1 to go on; otherwise the method throws, and Exec ends without
			// reading the result register.
			if (Utility.GetBitField(registerValue, 14, 1, 0x20) == 1)
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Flash Descriptor Valid (FDV) bit value is 1 ");
				}
			}
			else
			{
				throw new Exception("Failed, Flash Descriptor Valid (FDV) bit value is 0. The software cannot use the Hardware Sequencing registers");
			}

			#endregion check if the bit Flash Descriptor Valid (FDV) is set to zero

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region set the value of all needed bits
			if (ShowVerboseLog)
			{
				logger.LogAction("Write to memory, Write 2 on the bits 24:29 on the Hardware sequencing register ");
			}

			UInt32 valueToCheckExpectedRegister = 0;
			valueToWrite = 0x04000000;

			// The OR sets bit 26 (0x04000000) and leaves every other bit as it was read, including
			// any already set in bits 24 to 29.
			newRegisterValue = registerValue | valueToWrite;
			valueToCheckExpectedRegister = (0xFFFFFFFF ^ 0x3F000000) | (valueToWrite);
			
			buffer = Marshal.AllocHGlobal(0x8);
			PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
			KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);

			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("End writing to memory");
			}
			#endregion set the value of all needed bits

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);

			// A mismatch is only logged; the method continues and starts the cycle regardless.
			if (((registerValue | 0xF2FFFFFF) != valueToCheckExpectedRegister))
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Write Operation Failed, Hardware sequencing register not changed after the write operation." +
						"Hardware sequencing register has a value {0:X}.", registerValue);
				}
			}
			else
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
				}
			}
			#endregion get HSFSTS register

			#region set bit start Flash cycle to 1
			if (ShowVerboseLog)
			{
				logger.LogAction("Write to memory, Write 1 on bit 16 on the Hardware sequencing register to start the cycle ");
			}
			valueToWrite = 0;

			valueToWrite = 0x10000;
			// Bit 16 is ORed into the value just read, so the bits set in the previous step are
			// written again together with the start bit.
			newRegisterValue = registerValue | valueToWrite;
			buffer = Marshal.AllocHGlobal(0x8);
			PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
			KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("End writing to memory");
			}

			#endregion set bit start Flash cycle to 1

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region wait till zero
			if (ShowVerboseLog)
			{
				logger.LogAction("Reading SPI Cycle In Progress (SCIP) bit value ");
			}

			// If bit 5 is already clear right after the start bit was written, no polling happens.
			if (Utility.GetBitField(registerValue, 5, 1, 0x20) == 0)
			{
				if (ShowVerboseLog)
				{
					logger.LogResult("SPI Cycle In Progress (SCIP) bit value is set to 0 ");
				}
			}
			else
			{
				DateTime StartTime = DateTime.Now;
				TimeSpan Duration = new TimeSpan();
				Boolean success = false;

				// The loop re-reads the register with no delay between reads. It leaves with
				// success once bit 5 is 0, or with failure once Timeout (ms) has elapsed. With
				// Timeout zero or negative it keeps polling until the bit clears.
				while (!(success))
				{

					#region get HSFSTS register
					buffer = new IntPtr();
					buffer = Marshal.AllocHGlobal(0x8);
					KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
					registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
					Marshal.FreeHGlobal(buffer);
					#endregion get HSFSTS register

					#region check if the bit zero
					if (Utility.GetBitField(registerValue, 5, 1, 0x20) == 0)
					{
						success = true;
						break;
					}
					#endregion check if the bit zero


					#region check timeout
					Duration = DateTime.Now - StartTime;
					if (Timeout > 0)
					{
						if (Duration.TotalMilliseconds >= Timeout)
						{
							success = false;
							break;
						}
						else if (!(success))
						{
							continue;
						}
						else
						{
							break;
						}
					}
					else if (success)
					{
						break;
					}
					#endregion check timeout
				}


				#region print result
				if (success)
				{
					if (ShowVerboseLog)
					{
						logger.LogResult("SPI Cycle In Progress (SCIP) bit value is set to 0 ");
					}
				}
				#endregion print result
				else
				{
					throw new Exception("Failed, SPI Cycle In Progress (SCIP) bit value is 1. The Cycle is not ended by the Hardware");
				}
			}
			#endregion wait till zero
		}

		/// <summary>
		/// Takes logger by value, unlike the other helpers. Exceptions from the physical-memory
		/// calls are not caught here and reach Exec.
		/// </summary>
		private void ResetSPIRegisters(IResultLogger logger, out IntPtr buffer)
		{
			#region reset all registers bits (read,write,read)
			UInt32 registerValue = 0;

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region reset HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Write to memory, reset HSFS register");
			}
			UInt32 newRegisterValue = 0;
			// Keeps only bits 13 to 15, e.g. a read of 0x0000E003 writes back 0x0000E000, clearing
			// the low status bits.
			newRegisterValue = registerValue & 0xE000;
			buffer = Marshal.AllocHGlobal(0x8);
			PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
			KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, 0x4);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("End writing to memory");
			}

			#endregion reset HSFSTS register

			#region get HSFSTS register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
			}
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, 0x4);
			registerValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("Hardware sequencing register has a value 0x{0:X}.", registerValue);
			}
			#endregion get HSFSTS register

			#region get SPIBAR + 0x10 register
			if (ShowVerboseLog)
			{
				logger.LogAction("Get the SPIBAR + 0x10 register: ");
			}
			// This register sits at a fixed offset 0x10 from SPIBAR, not at HWSeqOffset; its value
			// is read only to be logged before being overwritten.
			UInt32 registerBiosIntfValue = 0;
			buffer = new IntPtr();
			buffer = Marshal.AllocHGlobal(0x8);
			KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + 0x10, 0x4);
			registerBiosIntfValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("SPIBAR + 0x10 register has a value 0x{0:X}.", registerBiosIntfValue);
			}
			#endregion

			#region reset SPIBAR + 0x10 register
			if (ShowVerboseLog)
			{
				logger.LogAction("Write to memory, reset SPIBAR + 0x10 register");
			}
			// The whole SPIBAR + 0x10 register is written as zero, whatever value was just read.
			newRegisterValue = 0;
			buffer = Marshal.AllocHGlobal(0x8);
			PointerStructureManager.SetValueToPointer(buffer, newRegisterValue);
			KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + 0x10, buffer, 0x4);
			Marshal.FreeHGlobal(buffer);
			if (ShowVerboseLog)
			{
				logger.LogResult("End writing to memory");
			}
			#endregion
			#endregion
		}
	}
}
