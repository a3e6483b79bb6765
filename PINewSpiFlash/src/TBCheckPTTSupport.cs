/*
 * Checks a PTT enable setting held in flash by chaining two test blocks. A hardware-sequenced SPI
 * flash read first fetches a register value. GetBitField then receives that value together with
 * the PTT bit-field settings and the expected value. Exec returns true only when both blocks
 * succeed and stops at the first failure. The constructor gives SPIBAR, both register names and
 * each nullable setting a default when it is still zero, empty or null, so Exec can cast the
 * nullables directly. Values the flow assigns afterwards replace these defaults.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils.FIT;
using lanmeNia;
using ConfigCore.DataStructure.Entiteis;
using log4net;

namespace PINewSpiFlash
{
    [TestBlock(Name = @"CheckPTTSupport", Description = "Check if the PTT is supported in the image")]
    public class TBCheckPTTSupport : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Base address handed to the flash read block; zero counts as unset, and in that case the
        /// constructor asks PchSpiFlash for it.
        /// </summary>
        [FITFlowTestParamAttribute(FITStepsParamName.WriteStatusSPIBAR)]
        public uint SPIBAR { get; set; }

        //Register Name
        [FITFlowTestParamAttribute(FITStepsParamName.WriteStatusPCHDRRegisterName)]
        public string PCHDRRegisterName { get; set; }

        //Register offset
        [FITFlowTestParamAttribute(FITStepsParamName.WriteStatusPCHDROffset)]
        public uint? PCHDROffset { get; set; }

        //PTT PCH Local Register Name
        //PTT_EN
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTRegisterName)]
        public string PTTRegisterName { get; set; }

        //PTT_EN register offset
        //0x100
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTFlashOffset)]
        public uint? PTTOffset { get; set; }

        //The fuse bit length
        //1
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTFlashBitLength)]
        public byte? PTTBitLength { get; set; }

        //The fuse Start bit
        //22
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTStartBit)]
        public byte? PTTStartBit { get; set; }

        //The register size
        //32
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTRegisterSize)]
        public uint? PTTRegisterSize { get; set; }

        //The Expected Value
        //0
        [FITFlowTestParamAttribute(FITStepsParamName.VerifyWrongLBAPTTExpectedValue)]
        public uint? PTTExpectedValue { get; set; }

        /// <summary>
        /// Only the read block receives this flag; GetBitField is never given it.
        /// </summary>
        [FITFlowTestParamAttribute(FITStepsParamName.ShowVerboseLog)]
        public bool ShowVerboseLog { get; set; }

        /// <summary>
        /// Passed to the read block as HWSeqOffset; when it is null the constructor applies the
        /// same 0x4 as the declared DefaultValue.
        /// </summary>
        [TestBlockParam(Name = "HWSeqOffset", Description = "The Step (offset) between HW Seq Controls registers", Optional = true, Direction = ParamDirection.Input, Type = typeof(System.Nullable<uint>), DefaultValue = "0x4")]
        public uint? HWSeqOffset { get; set; }

        /// <summary>
        /// Becomes the read block's Timeout rather than a wait in this block; it defaults to
        /// 0x1000.
        /// </summary>
        [TestBlockParam(Name = "HWTimeout", Description = "The Timeout for HW Seq to complete", Optional = true, Direction = ParamDirection.Input, Type = typeof(System.Nullable<uint>), DefaultValue = "0x1000")]
        public uint? HWTimeout { get; set; }

        /// <summary>
        /// The Description is shared with the other HW Seq parameters, but this value goes only to
        /// the read block's FASeqOffset (default 0x8).
        /// </summary>
        [TestBlockParam(Name = "FASeqOffset", Description = "The Step (offset) between HW Seq Controls registers", Optional = true, Direction = ParamDirection.Input, Type = typeof(System.Nullable<uint>), DefaultValue = "0x8")]
        public uint? FASeqOffset { get; set; }

        /// <summary>
        /// Becomes the read block's ReadOffset (default 0x10), a separate setting from the flash
        /// Offset taken from PTTOffset.
        /// </summary>
        [TestBlockParam(Name = "SPIReadOffset", Description = "The Step (offset) between HW Seq Controls registers", Optional = true, Direction = ParamDirection.Input, Type = typeof(System.Nullable<uint>), DefaultValue = "0x10")]
        public uint? SPIReadOffset { get; set; }

        public TBCheckPTTSupport()
        {
            // SPIBAR is still zero here unless something set it earlier, so PchSpiFlash.GetSpiBar
            // runs on construction; a flow value assigned later overwrites the result.
            if (SPIBAR == 0)
            {
                SPIBAR = lanmeNia.PchSpiFlash.GetSpiBar();
            }
            if (!HWSeqOffset.HasValue)
                HWSeqOffset = 0x4;
            if (!HWTimeout.HasValue)
                HWTimeout = 0x1000;
            if (!FASeqOffset.HasValue)
                FASeqOffset = 0x8;
            if (!SPIReadOffset.HasValue)
                SPIReadOffset = 0x10;
            if (string.IsNullOrEmpty(PCHDRRegisterName))
                PCHDRRegisterName = "PCH Descriptor Record 0";
            if (!PCHDROffset.HasValue)
                PCHDROffset = 0x0;
            if (string.IsNullOrEmpty(PTTRegisterName))
                PTTRegisterName = "PTT_EN";
            if (!PTTOffset.HasValue)
                PTTOffset = 0x100;
            // Together the PTT defaults describe a one-bit field starting at bit 22 of a 32-bit
            // (0x20) register, expected to read 0.
            if (!PTTBitLength.HasValue)
                PTTBitLength = 1;
            if (!PTTStartBit.HasValue)
                PTTStartBit = 22;
            if (!PTTRegisterSize.HasValue)
                PTTRegisterSize = 0x20;
            if (!PTTExpectedValue.HasValue)
                PTTExpectedValue = 0x0;
        }

        /// <summary>
        /// Returns false from whichever block fails first; both nested using statements dispose
        /// their block on every return path, including the early returns.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool status = false;

            using (TBReadFromSPIFlashMemory_HWSeq ReadBlock = new TBReadFromSPIFlashMemory_HWSeq())
            {
                ReadBlock.RegisterName = PCHDRRegisterName;
                // Each nullable cast throws InvalidOperationException if the flow has set that
                // value back to null after construction.
                ReadBlock.HWSeqOffset = (uint)HWSeqOffset;
                ReadBlock.Timeout = (uint)HWTimeout;
                ReadBlock.FASeqOffset = (uint)FASeqOffset;
                ReadBlock.ReadOffset = (uint)SPIReadOffset;
                ReadBlock.ShowVerboseLog = ShowVerboseLog;
                // The flash offset read is PTTOffset (default 0x100), while the register name sent
                // with it is the PCH descriptor record name.
                ReadBlock.Offset = (uint)PTTOffset;
                ReadBlock.SPIBAR = SPIBAR;

                status = ReadBlock.Exec(ref logger);

                if (!status)
                {
                    return false;
                }

                Wait(1);

                using (GetBitField GetBitField = new GetBitField())
                {
                    GetBitField.RegisterName = PTTRegisterName;
                    // The value comes from the read block, so this step only runs after the read
                    // above has succeeded.
                    GetBitField.RegisterValue = ReadBlock.RegisterValue;
                    GetBitField.BitLength = (byte)PTTBitLength;
                    GetBitField.StartBit = (byte)PTTStartBit;
                    GetBitField.RegisterSize = (uint)PTTRegisterSize;
                    GetBitField.ExpectedValue = (uint)PTTExpectedValue;

                    status = GetBitField.Exec(ref logger);

                    if (!status)
                    {
                        return false;
                    }

                    Wait(1);
                    // status is necessarily true here, because every false result has already
                    // returned.
                    return status;
                }
            }
        }
    }
}
