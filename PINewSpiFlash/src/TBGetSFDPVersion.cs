using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Utils.ResultsLog;

using  lanmeNia;

using Intel.PeTS.TDK;
using log4net;


namespace PINewSpiFlash
{
    /// <summary>
    /// Attempts to get the SFDP (Serial Flash Discoverable Parameter) Version
    /// <param name="RegisterName" >Register Name</param>
    /// <param name="SPIBAR" >SPIBAR Address</param>
    /// <param name="HWSeqOffset" >Offset of the Hardware Sequence register</param>
    /// <param name="DataSizeOffset" >Offset of the Data Size register </param>
    /// <param name="SFDPDataSize" >SFDP Data Size </param>
    /// <param name="SFDPVersionOffset" >SFDP version register offset</param>
    /// <param name="Timeout" >Timeout in ms</param>
    /// </summary>
    [TestBlock(Name = "GetSFDPVersion", Description = "Get SFDP (Serial Flash Discoverable Parameter) Version")]
    class TBGetSFDPVersion : StoppableTB,ITestBlock
    {
        /// <summary>
        /// Register Name
        /// </summary>
        public string RegisterName
        {
            get;
            set;
        }

        /// <summary>
        /// SPIBAR Address
        /// </summary>
        public UInt32 SPIBAR
        {
            get;
            set;
        }

        /// <summary>
        /// Offset of the Hardware Sequence register
        /// </summary>
        public UInt32 HWSeqOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Offset of the Data Size register
        /// </summary>
        public UInt32 DataSizeOffset
        {
            get;
            set;
        }

        /// <summary>
        /// SFDP Data Size
        /// </summary>
        public UInt32 SFDPDataSize
        {
            get;
            set;
        }

        /// <summary>
        /// Timeout in milliseconds
        /// </summary>
        public double Timeout
        {
            get;
            set;
        }

        /// <summary>
        /// SFDP version reported
        /// </summary>
        public UInt32 SFDPVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Offset of SFDP version register
        /// </summary>
        public UInt32 SFDPVersionOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Main execution method
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <returns>The success of the test</returns>
        public bool Exec(ref IResultLogger logger)
        {
            bool init = false;

            try
            {
                // NalwinWrapper.Exit runs in the finally block whether Initialize returns true,
                // returns false or throws. The value of init is not checked before the memory
                // accesses below.
                init = NalwinWrapper.Initialize();

                // A readback mismatch of the data size returns false without throwing, and the
                // hardware sequencing steps are never run. Exit still runs through the finally
                // block.
                if (WriteDataSize(logger, SFDPDataSize))
                {
                    WriteFlashAddress(logger);
                    IntPtr buffer;
                    DoHWSeqOperations(logger, ref init, out buffer);

                    // The value is read only after the hardware cycle has completed, because the
                    // exceptions thrown inside DoHWSeqOperations skip this read entirely.
                    logger.LogAction("Get the SFDP Version Value:");
                    SFDPVersion = GetSFDPVersion(SFDPVersionOffset);
                    logger.LogResult("SFDP Version has a value {0:X} ", SFDPVersion);

                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {//catch

                if (_debugLog.IsDebugEnabled)
                {
                    _debugLog.DebugFormat("Unexpected Error occurred - {0}", e.ToString());
                    _debugLog.DebugFormat("Message: {0}", e.Message);
                    _debugLog.DebugFormat("Source: {0}", e.Source);
                    _debugLog.DebugFormat("Target Size: {0}", e.TargetSite);
                    _debugLog.DebugFormat("StackTrace:\n {0}", e.StackTrace);

                    if (e.InnerException != null)
                    {
                        _debugLog.DebugFormat("Internal Exception: ");
                        _debugLog.DebugFormat("Message: {0}", e.InnerException.Message);
                        _debugLog.DebugFormat("Source: {0}", e.InnerException.Source);
                        _debugLog.DebugFormat("Target Size: {0}", e.InnerException.TargetSite);
                        _debugLog.DebugFormat("StackTrace:\n {0}", e.InnerException.StackTrace);
                    }
                }

                // The rethrown exception carries only the message. The stack trace and inner
                // exception reach the log only when debug logging is enabled.
                throw new Exception(string.Format("Unexpected Error occurred - Message: {0}", e.Message));
            }
            finally
            {
                NalwinWrapper.Exit();
            }

            // true is returned once no exception occurred, whatever SFDP version value was read.
            return true;
        }//Exec

        /// <summary>
        /// Method to write the Data Size register
        /// </summary>
        /// <param name="logger">Object that logs the report</param>
        /// <param name="DataSize">Size of the data buffer</param>
        /// <returns>The success of the test</returns>
        private bool WriteDataSize(IResultLogger logger, UInt32 DataSize)
        {
            //1. Write to the Data Size, SPIBAR + 10h, the size of the data to be read
            logger.LogAction("Write to memory, write data size");
            // Eight bytes are allocated but only sizeof(UInt32), four bytes, are written and read
            // at SPIBAR + DataSizeOffset.
            IntPtr buffer = Marshal.AllocHGlobal(8);

            PointerStructureManager.SetValueToPointer(buffer, DataSize);

            // The physical address is SPIBAR + DataSizeOffset computed in UInt32. For example,
            // 0xFED1F000 + 0x10 gives 0xFED1F010.
            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + DataSizeOffset, buffer, sizeof(UInt32));
            Marshal.FreeHGlobal(buffer);

            //Read the Data register to verify the register was written

            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + DataSizeOffset, sizeof(UInt32));

            UInt32 Data_result = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            // All 32 bits are compared, so any bit the hardware alters or ignores in this register
            // counts as a failed write.
            if (Data_result != DataSize)
            {
                logger.LogResult(string.Format("Failed to write to Data Size register. Register value: {0:X}, Expected value: {1:X}", Data_result, DataSize));
                return false;
            }
            else
            {
                logger.LogResult("End writing to memory");
            }

            return true;
        }


        /// <summary>
        /// Writes the Flash Address register, SPIBAR + 8h, with 0: the SFDP table is read from its start
        /// </summary>
        private void WriteFlashAddress(IResultLogger logger)
        {
            logger.LogAction("Write to memory, write flash address 0");
            IntPtr buffer = Marshal.AllocHGlobal(8);
            PointerStructureManager.SetValueToPointer(buffer, 0u);
            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + 0x8, buffer, sizeof(UInt32));
            Marshal.FreeHGlobal(buffer);
            logger.LogResult("End writing to memory");
        }

        /// <summary>
        /// Do the hardware sequence operations
        /// </summary>
        /// <param name="logger">Object that Logs the report</param>
        /// <param name="init">NalwinWrapper initialize</param>
        /// <param name="buffer">Pointer to the hardware sequence register</param>
        private void DoHWSeqOperations(IResultLogger logger, ref bool init, out IntPtr buffer)
        {
            // The old value and the written value are kept in separate variables, so each write
            // can be compared with the readback that follows it.
            UInt32 hwRegValue = 0, hwRegValueF = 0, hwRegOldValue = 0;

            //2. Reset the FDONE, FCERR bits
            //2a. Write to the Hardware sequencing register SPIBAR + 4h, read the hardware sequencing register and validate the FDONE bit (5) and FCERR bits (2) are set to 1 which means a transaction is progress
            //2b. If the FDONE or FCERR bits are set to 1 then write 1 to clear the bits, back to SPIBAR + 4h
            //bits 31:17 Identify the previous command used to initiate the cycle

            logger.LogAction("Write to memory, reset HSFS register");

            // Clear all status bits with the exception of Flash Configuration Lock-Down (FLOCKDN)
            // and Flash Descriptor Valid (FDV).
            hwRegOldValue = hwRegValue & 0x4300E000;

            //Write to memory
            buffer = Marshal.AllocHGlobal(8);

            // hwRegValue has not been read from the register yet and is still 0 here, so masking
            // it gives 0 and all 32 bits written are zero.
            PointerStructureManager.SetValueToPointer(buffer, hwRegOldValue);

            //SPIBAR + 4h volatile register should return a value less than FFh unless issue the CHIPSET GLOBAL RESET through port 0xCF9
            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

            Marshal.FreeHGlobal(buffer);
            logger.LogResult("End writing to memory");

            //2a. Read the hardware sequencing register and validate the FDONE bit (5) and FCERR bits (2) are set to 1 which means a transaction is progress
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");
            buffer = new IntPtr();

            buffer = Marshal.AllocHGlobal(8);
            // Every read of the register reloads hwRegValue, so each mask below is applied to the
            // latest hardware value rather than to the value that was written.
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);

            //Read the bit (0) of the hardware sequencing register
            logger.LogAction("Reading Flash Cycle Done (FDONE) bit value ");

            // The bit at position 0 is tested here, and the write below happens only when it reads
            // as 1.
            if (((int)Utility.GetBitField(hwRegValue, 0, 1, 32)) == 0)
            {
                logger.LogResult("Flash Cycle Done (FDONE) bit value is 0 ");
            }
            else
            {//else

                logger.LogResult("Flash Cycle Done (FDONE) bit value is 1. PETS will set it to 0. ");

                //2b. write 1 to clear the bits
                logger.LogAction("Write to memory, Write 0 on the bit 0 on the Hardware sequencing register");

                // 0xFDFFFFFE clears bit 0 and bit 25 and keeps all other bits as last read.
                hwRegValueF = hwRegValue & 0xFDFFFFFE;            //  clear the bit

                //Write to memory
                buffer = Marshal.AllocHGlobal(8);

                PointerStructureManager.SetValueToPointer(buffer, hwRegValueF);

                KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

                Marshal.FreeHGlobal(buffer);
                logger.LogResult("End writing to memory");
            }//else


            //2c. Reading the Hardware sequencing register to validate FCERR bit(2) is set to 0

            //2c. Get the Hardware sequencing register reads SPIBAR + 4h,  4a057cf9
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            // This fresh read picks up any change the hardware made after the write to bit 0,
            // before bit 1 is tested.
            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);

            // Read the FCERR bit value of the Hardware Sequencing Register - HSFS b2.
            logger.LogAction("Reading Flash Cycle Error (FCERR) bit value ");

            // The bit at position 1 is tested here, and the write below happens only when it reads
            // as 1.
            if (((int)Utility.GetBitField(hwRegValue, 1, 1, 32)) == 0)
            {
                logger.LogResult("Flash Cycle Error (FCERR) bit value is 0 ");
            }
            else
            {
                logger.LogResult("Flash Cycle Error (FCERR) bit value is 1. PETS will set it to 0. ");

                //2d. Write to the Hardware sequencing register and set the bit FCERR (bit 2) to 0 (mask=FFFE)
                logger.LogAction("Write to memory, Write 0 on the bit 2 on the Hardware sequencing register");

                // Write 0 to clear the status bit.  b2
                hwRegValueF = hwRegValue & 0xFFFFFFFD;

                //Write to memory  SPIBAR + 4h,  4aa57cf9
                buffer = Marshal.AllocHGlobal(8);

                PointerStructureManager.SetValueToPointer(buffer, hwRegValueF);

                KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

                Marshal.FreeHGlobal(buffer);
                logger.LogResult("End writing to memory");
            }

            //2e. Get the Hardware sequencing register reads SPIBAR + 4h,  4aa57cf9
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            // This read is taken after any clearing of bit 1, and the bit 14 check below uses it.
            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);

            //   2f. Validate the FDV bit is set (14).
            logger.LogAction("Reading Flash Descriptor Valid (FDV) bit value ");

            // If bit 14 is not 1, the hardware sequencing registers cannot be used, so this
            // exception stops the remaining steps before any cycle is started.
            if (((int)Utility.GetBitField(hwRegValue, 14, 1, 32)) == 1)
            {
                logger.LogResult("Flash Descriptor Valid (FDV) bit value is 1 ");
            }
            else
            {
                throw new Exception("Failed, Flash Descriptor Valid (FDV) bit value is 0. The software cannot use the Hardware Sequencing registers");
            }//Validate the FDV bit is set (14)

            //   2g. Selection of the Command.
            //       Bits (5:0) FDBC Count - defines the number of bytes that are to be sent or received for Data phase.
            //       The values are 0 based so value of 0h = 1 byte, 1h = 2 bytes ..., 3Fh = 64 bytes
            //       Bits(16:17) Cycle Type:  Programmed with 01 (Data Read) OR 10 (Data Write)
            //       Bit  (14) - FDV   Flash Descriptor Valid - Specifies the inital power up values are determined by Flash Descriptor=1 or CPU=0
            //       Bit(16) Flash Cycle Go (FGO) Startes a new cycle when asserted (1). This bit is cleared by HW when the SPI cycle completes.
            //       Bits(24:30) (24:29) - This is the implementation specific cycle opcode. 000011b – This value is for the Fast Read (1 byte addr) command
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            //Get the Hardware sequencing register. Expected value 4AAF5801, READ a Data Data with one address bite command
            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            // This read supplies the base value that the opcode write ORs into.
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);


            //2g.Write to the Flash Cycle Opcode with 8 - This is the implementation specific cycle opcode.
            logger.LogAction("Write to memory, Write 8 on the bits 24:29 on the Hardware sequencing register ");
            UInt32 hwRegValueExp = 0x00000000;
            UInt32 mask = 0x08000000;
            // 0x08000000 sets bit 27 on top of the current register value. Bits already set in 24
            // to 29 are kept, not replaced.
            hwRegValueF = hwRegValue | mask;

            hwRegValueExp = 0xF8FFFFFF | mask;


            //Write to memory
            buffer = Marshal.AllocHGlobal(8);

            PointerStructureManager.SetValueToPointer(buffer, hwRegValueF);

            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

            Marshal.FreeHGlobal(buffer);
            logger.LogResult("End writing to memory");

            //Get the hardware sequencing register 4
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            // This readback supplies the base value for the cycle-type write below, so a failed
            // opcode write carries its bits forward.
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            // OR-ing with 0xF8FFFFFF forces every bit except 24 to 26 to 1, and hwRegValueExp also
            // evaluates to 0xF8FFFFFF. The check therefore passes only when bits 24, 25 and 26
            // read back as zero. For example, a readback of 0x0A000000 gives 0xFAFFFFFF, which
            // fails. A failure is only logged and does not stop the sequence.
            if ((hwRegValue | 0xF8FFFFFF) != hwRegValueExp)
            {
                logger.LogResult("Write Operation Failed, Hardware sequencing register not changed after the write operation." +
                    "Hardware sequencing register has a value {0:X}.", hwRegValue);
            }//if
            else
            {
                logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);
            }//else

            //2h. Write to the Data phase of the cycle selecting the Data cycle
            logger.LogAction("Write to memory, Write 5 on the bits 17:20 on the Hardware sequencing register ");
            hwRegValueExp = 0x00000000;
            // 0x000A0000 sets bits 17 and 19 and leaves every other bit as read.
            mask = 0x000A0000;
            hwRegValueExp = hwRegValue | mask;
            hwRegValueF = hwRegValueExp;


            //Write to memory
            buffer = Marshal.AllocHGlobal(8);

            PointerStructureManager.SetValueToPointer(buffer, hwRegValueF);

            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

            Marshal.FreeHGlobal(buffer);
            logger.LogResult("End writing to memory");

            //Get the hardware sequencing register 4
            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            // The readback must equal the written value on all 32 bits, including the 17 and 19
            // just set. A mismatch aborts the test, unlike the opcode check above, which only
            // logs.
            if (hwRegValue != hwRegValueExp)
            {
                throw new Exception("Write Operation Failed, Hardware sequencing register not changed after the write operation.");
            }

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);

            //2i. Write to the Flash Cycle Go bit
            logger.LogAction("Write to memory, Write 1 on bit 16 on the Hardware sequencing register to start the cycle ");
            mask = 0x00010000;
            // 0x00010000 sets bit 16, which the file's own notes call Flash Cycle Go. The readback
            // after this write is logged but not compared, because hardware may already have
            // changed the register.
            hwRegValueExp = hwRegValue | mask;
            hwRegValueF = hwRegValueExp;


            //Write to memory cycle gp (16)
            buffer = Marshal.AllocHGlobal(8);

            PointerStructureManager.SetValueToPointer(buffer, hwRegValueF);

            KernelMemorySpace.WriteProtectedPhysicalMemory(SPIBAR + HWSeqOffset, buffer, sizeof(UInt32));

            Marshal.FreeHGlobal(buffer);
            logger.LogResult("End writing to memory");

            logger.LogAction("Get the Hardware sequencing register: SPIBAR + 4h");

            buffer = new IntPtr();
            buffer = Marshal.AllocHGlobal(8);
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);
            Marshal.FreeHGlobal(buffer);

            logger.LogResult("Hardware sequencing register has a value {0:X}.", hwRegValue);

            //2j. Monitor the SPI Cycle In Progress bit to detect when the cycle completes because it is cleared b the hardware when the cycle is completed, bit 5 = 0
            logger.LogAction("Reading SPI Cycle In Progress (SCIP) bit value ");

            // Check the status of the cycle.
            if (((int)Utility.GetBitField(hwRegValue, 5, 1, 32)) == 0)
            {
                logger.LogResult("SPI Cycle In Progress (SCIP) bit value is set to 0 ");
            }
            else
            {
                // This branch is reached only when the first read after setting bit 16 still shows
                // bit 5 set. Otherwise the cycle is taken as already complete.
                DateTime startTime = DateTime.Now;
                TimeSpan currentDuration;
                currentDuration = new TimeSpan();

                bool cycleFinished = false;
                while (!cycleFinished)
                {
                    //Validate the SPI Cycle In Progress bit is cleared by the hardware when the cycle is completed.
                    // Continue poling since the cycle has not been exited.
                    buffer = new IntPtr();
                    buffer = Marshal.AllocHGlobal(8);
                    KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + HWSeqOffset, sizeof(UInt32));

                    hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);


                    Marshal.FreeHGlobal(buffer);

                    // Each poll reads the full register again, so the last value read is kept in
                    // hwRegValue when the loop ends.
                    if (((int)Utility.GetBitField(hwRegValue, 5, 1, 32)) == 0)
                    {
                        cycleFinished = true;
                        continue;
                    }

                    currentDuration = DateTime.Now - startTime;
                    // When Timeout is zero or negative there is no limit, and this loop polls
                    // until bit 5 reads 0. Elapsed time is measured with DateTime.Now from the
                    // first poll, so a change of the system clock changes the wait.
                    if (Timeout > 0)
                    {
                        //Check if test breaking due to timeout.
                        if (currentDuration.TotalMilliseconds >= Timeout)
                        {
                            // Leaving with cycleFinished still false makes the code below throw,
                            // which reaches Exec's catch and then its finally block.
                            cycleFinished = false;
                            break;
                        }

                        if (!cycleFinished)
                        {
                            continue;
                        }

                        break;
                    }


                    if (cycleFinished)
                    {
                        break;
                    }
                }

                if (cycleFinished)
                {
                    logger.LogResult("SPI Cycle In Progress (SCIP) bit value is set to 0 ");
                }
                else
                {
                    throw new Exception("Failed, SPI Cycle In Progress (SCIP) bit value is 1. The Cycle is not ended by the Hardware");
                }
            }//else
        }//DoHWSeqOperations

        /// <summary>
        /// Get the SFDP Version register 
        /// </summary>
        /// <param name="SFDPOffset">Offset of the SFDP Version register</param>
        /// <returns>Value of the SFDP Version register</returns>
        private UInt32 GetSFDPVersion(UInt32 SFDPOffset)
        {
            //Get SFDP Version
            UInt32 hwRegValue = 0;
            // Only four bytes of the eight allocated are read. The raw 32-bit value is returned
            // without masking.
            IntPtr buffer = Marshal.AllocHGlobal(8);
            // The address is SPIBAR plus the caller's offset, with no check of the offset's range.
            KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, SPIBAR + SFDPOffset, sizeof(UInt32));

            hwRegValue = PointerStructureManager.GetValueFromPointer<UInt32>(buffer);

            Marshal.FreeHGlobal(buffer);

            return hwRegValue;
        }


        /// <summary>
        /// One static logger is shared by all instances of this test block.
        /// </summary>
        static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBGetSFDPVersion));

    }
}//Namespace
