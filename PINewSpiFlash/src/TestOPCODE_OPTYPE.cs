/*
 * Checks SPI controller register values that are supplied as properties. The SCF clock field must
 * be 0, 1 or 4, PREOP must contain the Write Enable preopcode, and six opcodes must appear in
 * OPMENU with the expected OPTYPE codes. Exec joins OPMENU1 and OPMENU2 into one 64-bit value and
 * calls TestOpcodeOptype for each opcode; that method uses the entry index found in OPMENU to read
 * the matching OPTYPE field. All results are ANDed, so the step passes only when every check
 * passes.
 */
using System;
using lanmeNia;
using APSCommon;
using Utils.ResultsLog;
using ConfigMe;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;

namespace PINewSpiFlash
{
    //////////////////////////////////////////////////////////////////////////////////////////////////
    [TestBlock(Name = "TBTestOPCODE_OPTYPE", Description = "Verify opcode and optype.")]
    public class TestOPCODE_OPTYPE : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Raw register values set before Exec; PREOP and OPTYPE are cast to UInt16 below, so only
        /// their low 16 bits are examined.
        /// </summary>
        public uint PREOP { get; set; }
        public uint OPMENU1 { get; set; }
        public uint OPMENU2 { get; set; }
        public uint OPTYPE { get; set; }
        public uint SCF { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }		

        public TestOPCODE_OPTYPE()
        {
        }

        public bool Exec(ref IResultLogger logger)
        {
            // Returns true only if all tests pass
            bool returnValue;
            UInt32 index = 0;

            //  Combine OPMENU1 and OPMENU2 into a single 64 bit value for easier access
            UInt64 OPMENU = OPMENU2;
            // OPMENU2 fills the upper half and OPMENU1 the lower; for example, OPMENU2 0x0000009F
            // with OPMENU1 0x20050302 gives 0x0000009F20050302.
            OPMENU <<= 32;
            OPMENU |= OPMENU1;

            logger.LogAction("SSFC.SCF bits 26:24 at SPIBAR + 0x90 ");
            // SCF is compared as a whole number, so it must already hold only the three-bit field.
            // A value of 2, 3 or 5 through 7 fails, and so does any unshifted register value.
            switch (SCF)
            {
                case 0:
                    logger.LogResult(string.Format("{0} (20 MHz; PASS)", SCF));
                    returnValue = true;
                    break;
                case 1:
                    logger.LogResult(string.Format("{0} (33 MHz; PASS)", SCF));
                    returnValue = true;
                    break;
                case 4:
                    logger.LogResult(string.Format("{0} (50 MHz; PASS)", SCF));
                    returnValue = true;
                    break;
                default:
                    logger.LogResult(string.Format("{0} (FAIL; expected values 0 '20 MHz', 1 '33 MHz' , 4 '50 MHz')", SCF));
                    returnValue = false;
                    break;
            }

            logger.LogActionAndResult("PREOP at SPIBAR + 0x94: ", string.Format(" 0x{0:X4}", PREOP));
            logger.LogAction("Preopcode 'Write Enable', 0x06, found in PREOP? ");
            // When the preopcode is found, FindPreopEntry sets index to the entry that holds it,
            // and that entry is logged.
            if (PchSpiFlash.FindPreopEntry((UInt16)PREOP, 0x06, ref index))
            {
                logger.LogResult(string.Format("Found at entry {0} (PASS)", index));
                returnValue &= true;   // Expected for test to pass
            }
            else
            {
                logger.LogResult("Not found (FAIL). Please RESTART THE SUT in order to be able to write the SPI flash and for the test to pass.");
                returnValue = false;   // This is a power management at boot time, so system must be restarted in order for this to pass!
            }

            logger.LogActionAndResult("OPMENU at SPIBAR + 0x98h: ", string.Format(" 0x{0:X16}", OPMENU));
            logger.LogActionAndResult("OPTYPE at SPIBAR + 0x96h: ", string.Format(" 0x{0:X4}", OPTYPE));

            // The bool &= operator evaluates its right side even after an earlier failure, so
            // every opcode is still checked and logged.
            returnValue &= TestOpcodeOptype("Write to Status Register", 0x01, 1, OPMENU, (UInt16)OPTYPE, ref logger);
            returnValue &= TestOpcodeOptype("Program Data", 0x02, 3, OPMENU, (UInt16)OPTYPE, ref logger);
            returnValue &= TestOpcodeOptype("Read Data", 0x03, 2, OPMENU, (UInt16)OPTYPE, ref logger);
            returnValue &= TestOpcodeOptype("Read Status Register", 0x05, 0, OPMENU, (UInt16)OPTYPE, ref logger);
            returnValue &= TestOpcodeOptype("4 KB Erase", 0x20, 3, OPMENU, (UInt16)OPTYPE, ref logger);
            returnValue &= TestOpcodeOptype("JEDEC ID", 0x9F, 0, OPMENU, (UInt16)OPTYPE, ref logger);

            return returnValue;
        }

        /// <summary>
        /// Returns true only when the opcode is in OPMENU and the OPTYPE entry at the same index
        /// equals opcodeType; for example, Read Data must be found with optype 2.
        /// </summary>
        private bool TestOpcodeOptype(string name, byte opcode, UInt16 opcodeType, UInt64 OPMENU, UInt16 oPTYPE, ref IResultLogger logger)
        {
            UInt32 index = 0;
            bool returnValue = true;

            logger.LogAction(string.Format("- Check if Opcode '{0}', 0x{1:X2}, found in OPMENU register? ", name, opcode));
            if (PchSpiFlash.FindOpcodeEntry(OPMENU, opcode, ref index))
            {
                logger.LogResult(string.Format("Found at entry {0} (PASS)", index));
                returnValue &= true;
            }
            else
            {
                logger.LogResult("Not found (FAIL)");
                returnValue = false;
            }

            logger.LogAction(string.Format("- Check if Optype of '{0}' is '{1}' in OPTYPE register? ", name, opcodeType));
            // The optype lookup depends on the index set by FindOpcodeEntry, so it is skipped when
            // the opcode was not found.
            if (returnValue)
            {
                UInt16 actualOptype = PchSpiFlash.GetOptype(oPTYPE, index);
                // Logs the actual optype followed by PASS, or by FAIL and the expected value.
                logger.LogResult(string.Format("{0} ({1})", actualOptype, opcodeType == actualOptype ? "PASS" : string.Format("FAIL; expected '{0}'", opcodeType)));
                returnValue &= opcodeType == actualOptype;
            }
            else
            {
                logger.LogResult("FAIL; unable to check Optype since Opcode not found in OPMENU register");
            }   
            return returnValue;
        }
    }
}
