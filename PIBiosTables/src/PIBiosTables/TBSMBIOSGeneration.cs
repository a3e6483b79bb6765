/*
 * Builds an SMBIOS binary file from the WMIOutput text at FilePath/FileName, creating the folder
 * if needed, and reports success or the error message to the logger.
 */
using Intel.PeTS.TDK;
using System;
using System.IO;
using Utils.ResultsLog;
using lanmeNia;
using Microsoft.Win32;

namespace PIBiosTables
{
    [TestBlock(Name = "SMBIOSGeneration", Description = "Generate SMBios Bin File")]
    class TBSMBIOSGeneration : ITestBlock
    {
        private string _filePath;
        public string FilePath
        {
            get => _filePath;
            // The getter returns what Helper.GetFullPath produced, not the raw assigned value.
            set => _filePath = Helper.GetFullPath(value);
        }
        public string FileName { get; set; }
        public string WMIOutput { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The Exit call in finally runs after this whether the later steps succeed or
                // throw.
                NalwinWrapper.Initialize();
                // Check if Dir path exists.
                if (!Directory.Exists(FilePath))
                {
                    // if it does not exists create.
                    Directory.CreateDirectory(FilePath);
                }
                BiosTables.WriteSmbiosFile(Path.Combine(FilePath, FileName), WMIOutput);
                logger.LogActionAndResult("Generating SMBios file", "Succeeded");

                return true;
            }
            catch (Exception e)
            {
                // Any exception here becomes a false result with its message logged, instead of
                // propagating to the caller.
                logger.LogActionAndResult("SMBios File Generation Failed", e.Message);
                return false;
            }
            finally
            {
                NalwinWrapper.Exit();

            }
        }
    }
}
