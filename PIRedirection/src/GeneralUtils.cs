/*
 * Holds BIOS_ERROR, the message TBSOLBios.Exec substitutes when an exception reports that the SUT
 * BIOS setup field prevents SOL with BIOS.
 */
using Utils;
using Intel.PeTS.TDK;
using System.IO.Compression;
using Intel.Manageability;


namespace PIRedirection
{
    /// <summary>
    /// Common utils for redirection test blocks
    /// </summary>
    public static class GeneralUtils
    {
        public static readonly string BIOS_ERROR = "Unable to start SOL with BIOS session since the SUT BIOS setup field is set to false. \n" +
                    " In order to enable this feature please change this field in the SUT image.";
    }
}
