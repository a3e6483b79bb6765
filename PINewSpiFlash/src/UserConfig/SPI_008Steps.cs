namespace PINewSpiFlash.UserConfig
{
    /// <summary>
    /// The steps of an SPI answer sheet (SpiAnswerSheet, SpiAnswerSheetSchema): the same names and
    /// numbers as AnswerSheet.SKLStepNames, so that one sheet loads into either type.
    /// </summary>
    public static class SPI_008Steps
    {
        public enum StepNames
        {
            SingleInputDualQuadOutput = 1,
            FlashPartsSupportSingleInputDualQuadOutput = 2,
            SoftstrapsSupportSingleInputDualQuadOutput = 3,
            DualQuadIOFastRead = 4,
            FlashPartsSupportDualQuadIOFastRead = 5
        }
    }
}
