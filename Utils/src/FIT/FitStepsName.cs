namespace Utils.FIT
{
    /// <summary>
    /// The steps of a FIT test flow sheet: each names the checks of one SPI/PSS test step.
    /// </summary>
    public static class FitStepsName
    {
        public enum StepsName
        {
            DualQuadIOFastReadTest,
            TBSingleInputDualQuadOutput_SKL,
            FlashDescriptorSoftStrap,
            FwrTPMOnSPISoftStrapCheck,
            PCIeMultiVCController1,
            FlexibleIOTestPCIeController1,
            FlexibleIOTestPCIeController2,
            FlexibleIOTestPCIeController3,
            Flexible_I_O_Controller_4,
            Flexible_I_O_Controller_5,
            Flexible_I_O_Controller_6,
            IntelIntegratedLanCheck,
            PowerStateDeepSx,
            SATAPCIeComboPortStrap,
            SMBusASDAddress,
            BIOSBootBlocksizeTest,
            Step2,
            USBPCIeComboPort0,
            USBPCIeComboPort1,
            USBPCIeComboPort2,
            USBPCIeComboPort3,
            USBPCIeComboPort4,
            USBPCIeComboPort5,
            USB3PCIeComboPort0,
            USB3PCIeComboPort1,
            USB3PCIeComboPort2,
            USB3PCIeComboPort3,
            USB3PCIeComboPort4,
            USB3PCIeComboPort5
        }
    }
}
