namespace Utils.FIT
{
    /// <summary>
    /// Names of the step parameters that a FIT test flow fills or reads: the flow sheet and
    /// image of the step, and the values of the flow's own steps (write status, verify wrong LBA).
    /// </summary>
    public enum FITStepsParamName
    {
        TestFlowSheetPath,
        TestImagePath,
        WriteStatusSPIBAR,
        WriteStatusPCHDRRegisterName,
        WriteStatusPCHDROffset,
        VerifyWrongLBAPTTRegisterName,
        VerifyWrongLBAPTTFlashOffset,
        VerifyWrongLBAPTTFlashBitLength,
        VerifyWrongLBAPTTStartBit,
        VerifyWrongLBAPTTRegisterSize,
        VerifyWrongLBAPTTExpectedValue,
        ShowVerboseLog
    }
}
