/*
 * Derives the platform's SPI flash layout from descriptor values supplied as properties and
 * matches the parts against a manufacturer spec table loaded from an XML or binary file. Exec
 * loads the table, turns NC into a part count, sums the per-part sizes from FLCOMP and maps BERASE
 * to an erase block size. It then looks up the spec for JEDECID0 and, with two parts, JEDECID1,
 * and logs all of it. SpiFlashCount, SpiFlashManufSpecsPlatform and SpiFlashManufSpecsAllData have
 * the same names as the inputs FlashTypeVSCC_JedecID checks. Any exception propagates to the
 * caller after NalwinWrapper.Exit runs.
 */
using System;
using Intel.PeTS.TDK;
using static lanmeNia.NalwinWrapper;
using Utils.ResultsLog;

using lanmeNia;
using static lanmeNia.PlatformInformation;
using ConfigMe.DataStructure.Entiteis;
using ConfigMe.DataStructure;
using static lanmeNia.Utility;
using static lanmeNia.PchSpiFlash;
using static Utils.TestStepCommunicator;

namespace PINewSpiFlash
{
    [TestBlock(
       Name = "TBReadSPIFlashInfoFile",
       Description = "Read Flash device specification from bin file.")]
    public class ReadSPIFlashInfoFile : StoppableTB, ITestBlock
    {
        #region Public Properties

        public PlatformGeneration Generation { get; set; }

        public const int SPI_FLASH_MAX_COUNT = 10;
        private string _SpiFlashManufSpecsBinFile;
        private string _SpiFlashManufSpecsXMLFile;
        private string _SpiFlashManufSpecsXSDFile;
        private MeEntity _configMeEntity;

        /// <summary>
        /// Each file path setter puts the current directory's absolute path and a backslash in
        /// front of the value, so values are meant to be relative names: Specs.bin becomes that
        /// directory followed by \Specs.bin. The getter returns null until a value is set.
        /// </summary>
        public string SpiFlashManufSpecsBinFile { get
            {
                return _SpiFlashManufSpecsBinFile;
            }
            set
            {
                _SpiFlashManufSpecsBinFile = Utility.GetAbsolutePath(".") + @"\" + value;
            }
        }

        public string SpiFlashManufSpecsXMLFile
        {
            get
            {
                return _SpiFlashManufSpecsXMLFile;
            }
            set
            {
                _SpiFlashManufSpecsXMLFile = Utility.GetAbsolutePath(".") + @"\" + value;
            }
        }

        public string SpiFlashManufSpecsXSDFile
        {
            get
            {
                return _SpiFlashManufSpecsXSDFile;
            }
            set
            {
                _SpiFlashManufSpecsXSDFile = Utility.GetAbsolutePath(".") + @"\" + value;
            }
        }

        /// <summary>
        /// Passed, together with the XML and XSD paths, only when useXML is true.
        /// </summary>
        public string SpiFlashManufSpecsXSDNameSpace { get; set; }

        /// <summary>
        /// Exec adds each part's size to this without resetting it first, so it must start at zero
        /// for the sum to be the combined size.
        /// </summary>
        public uint totalSpiFlashSize { get; set; }

        [SerializedParameter]
        public uint[] SpiFlashSizes { get; set; }

        [SerializedParameter]
        public PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsPlatform { get; set; }

        [SerializedParameter]
        public PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsAllData { get; set; }

        /// <summary>
        /// Set by Exec from BERASE; it is 0 when BERASE is outside 0 to 3.
        /// </summary>
        public uint SpiFlashBlockEraseSize { get; set; }

        public uint SpiFlashCount { get; set; }

        public uint JEDECID0 { get; set; }

        public uint JEDECID1 { get; set; }

        public uint Host_LVSCC { get; set; }

        public uint Host_UVSCC { get; set; }

        public uint BERASE { get; set; }

        public uint NC { get; set; }

        public uint FLMAP0 { get; set; }

        public uint FLCOMP { get; set; }

        public uint SPIBAR { get; set; }

        public bool useXML { get; set; }


        #endregion

        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }
        

        #endregion

        #region Constructors

        public ReadSPIFlashInfoFile()
        {
            // 0x7FFFFFFF marks these four as unset. An unset NC makes Exec throw, an unset BERASE
            // gives an erase size of 0, and the host VSCC values are logged only once set.
            NC = 0x7FFFFFFF;
            BERASE = 0x7FFFFFFF;
            Host_LVSCC = 0x7FFFFFFF;
            Host_UVSCC = 0x7FFFFFFF;

            if (SPIBAR == 0)
            {
                SPIBAR = GetSpiBar();
            }
        }

        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;

            try
            {
                Initialize();
                
                // useXML chooses the XML loader, which also takes the XSD file and namespace, over
                // the binary loader.
                SpiFlashManufSpecsAllData = useXML ?
                      LoadSpiFlashManufSpecs(SpiFlashManufSpecsXMLFile, SpiFlashManufSpecsXSDFile, SpiFlashManufSpecsXSDNameSpace)
                    : LoadSpiFlashManufSpecs(SpiFlashManufSpecsBinFile);

                //Number of SPI Parts currently in use (follows PRD naming convention; Now defined as SPIC SFDP)
                //Possible values: 0b = 1 SPI part, 1b = 2 SPI parts
                switch (NC)
                {
                    // Only 0 and 1 are accepted. Any other value, including the 0x7FFFFFFF
                    // default, throws, so SpiFlashCount is always 1 or 2 after this switch.
                    case 0:
                        SpiFlashCount = 0x1;
                        break;
                    case 1:
                        SpiFlashCount = 0x2;
                        break;
                    default:
                        throw new Exception("Unable to obtain number of SPI flash components from FLMAP0 register, 0x" + FLMAP0.ToString("X8") + "; FLMAP0.NC bits[9:8], " + NC + ", is reserved (i.e., no count is defined for that setting).");
                }
                
                SpiFlashSizes = new uint[SpiFlashCount];

                //get flash sizes from FLCOMP register
                for (var i = 0; i < SpiFlashCount; i++)
                {
                    // Two parts of 16 MB and 8 MB, for example, make the combined total logged
                    // below 24 MB.
                    SpiFlashSizes[i] = GetSpiFlashSize(Generation, FLCOMP, i);
                    totalSpiFlashSize += SpiFlashSizes[i];
                }

                //Flash Erase Command Block Length
                //00b = 256 bytes
                //01b = 4096 bytes
                //10b = 8192 bytes
                //11b = 65536 bytes
                switch (BERASE)
                {
                    case (0):
                        SpiFlashBlockEraseSize = 256;
                        break;
                    case (1):
                        SpiFlashBlockEraseSize = 4096;
                        break;
                    case (2):
                        SpiFlashBlockEraseSize = 8192;
                        break;
                    case (3):
                        SpiFlashBlockEraseSize = 65536;
                        break;
                    // Any other value, including the unset default, leaves the erase size at 0
                    // instead of failing.
                    default:
                        SpiFlashBlockEraseSize = 0;
                        break;
                }

                // Element 0 is always filled; element 1 is filled only with two parts, matching
                // the count computed above.
                SpiFlashManufSpecsPlatform = new SPI_FLASH_MANUF_SPEC[SpiFlashCount];

                // The lookups use the JEDEC IDs supplied as properties; Exec reads no ID itself.
                SpiFlashManufSpecsPlatform[0] = GetPchSpiFlashManufSpec(JEDECID0, SpiFlashManufSpecsAllData);

                if (SpiFlashCount == 2)
                {
                    SpiFlashManufSpecsPlatform[1] = GetPchSpiFlashManufSpec(JEDECID1, SpiFlashManufSpecsAllData);
                }

                logger.LogActionAndResult("Number of SPI flash devices (from Descriptor region):", SpiFlashCount.ToString());

                for (var i = 0; i < SpiFlashCount; i++)
                {
                    logger.LogActionAndResult("Size of SPI flash device (from Descriptor region)", "SPI Flash Device #" + (i + 1) + " size is " + ConvertByteToMBytesUnit(SpiFlashSizes[i]) + "MByte");
                }

                logger.LogActionAndResult("Size of combined SPI flash device(s) (from Descriptor region):", ConvertByteToMBytesUnit(totalSpiFlashSize) + "MByte");

                //log manufacturer device
                for (var i = 0; i < SpiFlashCount; i++)
                {
                    logger.LogActionAndResult("Number of SPI flash device (from manufacturer specification): ", (i + 1).ToString());

                    logger.LogActionAndResult("Device Name (from manufacturer specification):",
                        string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].DeviceName) ? "Unknown" : SpiFlashManufSpecsPlatform[i].DeviceName);

                    logger.LogActionAndResult("Manuf. Name (from manufacturer specification): ",
                        string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].ManufName) ? "Unknown" : SpiFlashManufSpecsPlatform[i].ManufName);

                    logger.LogActionAndResult("JEDEC ID (from manufacturer specification): ", $"0x{SpiFlashManufSpecsPlatform[i].JedecId:X6}");

                    logger.LogActionAndResult("Size (from manufacturer specification): ", ConvertByteToMBytesUnit(SpiFlashManufSpecsPlatform[i].FlashSize) + " MByte");

                }

                //log host vscc to determing expected SPI flash settings for read/write/erase operations
                if (Host_LVSCC != 0x7FFFFFFF)
                {
                    // Logged only when the property has been set away from the 0x7FFFFFFF default.
                    logger.LogActionAndResult("Host LVSCC value:", Host_LVSCC.ToString());
                }

                if (Host_UVSCC != 0x7FFFFFFF)
                {
                    logger.LogActionAndResult("Host UVSCC value: {0}", Host_UVSCC.ToString());
                }

                // retVal becomes true only when every step above completes; there is no catch, so
                // exceptions reach the caller after Exit.
                retVal = true;

            }
            finally
            {
                NalwinWrapper.Exit();
            }

            return retVal;
        }

        #endregion Members
    }
}
