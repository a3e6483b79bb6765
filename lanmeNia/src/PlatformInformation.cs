using System;
using System.Runtime.InteropServices;
using System.Globalization;
using NALWIN;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Security.AccessControl;
using System.Collections;

namespace lanmeNia
{
	/// <summary>
	/// Class provides access to platform information such as ME firmware version, Ibex SKU information
	/// </summary>
	public static class PlatformInformation
	{
        /// <summary>
        /// Max size of SPI flash VSCC (Vendor-Specific Component Capabilities) table.
        /// </summary>
        public const int SPI_FLASH_VSCC_MAX_COUNT = 20;

		/// <summary>
		/// Sets SPI flash manufactuer name and device name max length
		/// </summary>
		public const int SPI_FLASH_NAME_STRING_MAX_LEN = 30;

		/// <summary>
		/// Sets Ibex Peak hardware SKU product name, number, max length 
		/// </summary>
		public const int SKU_STRING_MAX_LENGTH = 50;

		/// <summary>
		/// Sets max size of data structure saving supported SPI flash sizes for given hadware SKU
		/// </summary>
		public const int IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT = 10;

		/// <summary>
		/// Sets max number of SPI flash devices.
		/// </summary>
		public const int SPI_FLASH_MAX_COUNT = 10;

		/// <summary>
		/// Enumerated Ibex Peak SKU, desktop type
		/// </summary>
		public const string SKU_TYPE_DESKTOP = "Desktop";

		/// <summary>
		/// Enumerated Ibex Peak SKU, mobile type
		/// </summary>
		public const string SKU_TYPE_MOBILE = "Mobile";

		/// <summary>
		/// Enumerated Ibex Peak SKU, server type
		/// </summary>
		public const string SKU_TYPE_SERVER = "Server";

		/// <summary>
		/// Enumerated Ibex Peak SKU, workstation type
		/// </summary>
		public const string SKU_TYPE_WORKSTATION = "Workstation";

		/// <summary>
		/// Enumerated Ibex Peak SKU, unknown type
		/// </summary>
		public const string SKU_TYPE_UNKNOWN = "Unknown";

		/// <summary>
		/// SPI flash manufactuer's specifications structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SPI_FLASH_MANUF_SPEC
		{
			/// <summary>
			/// SPI flash device name
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SPI_FLASH_NAME_STRING_MAX_LEN)]
            string deviceName;

			/// <summary>
			/// SPI flash manufactuer name, e.g., Spansion, etc.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SPI_FLASH_NAME_STRING_MAX_LEN)]
			string manufName;

			/// <summary>
			/// SPI flash manufactuer ID
			/// </summary>
			public byte ManufId;

			/// <summary>
			/// SPI flash jedec ID
			/// </summary>
			public System.UInt32 JedecId;

			/// <summary>
			/// SPI flash size in bytes
			/// </summary>
			public System.UInt32 FlashSize;

			/// <summary>
			/// SPI flash speed
			/// </summary>
			public System.UInt32 FlashSpeed;

			/// <summary>
			/// SPI flash block erase size in bytes
			/// </summary>
			public System.UInt32 FlashBlockEraseSize;

			/// <summary>
			/// SPI flash VSCC count
			/// </summary>
			System.UInt32 vsccCount;

			/// <summary>
			/// SPI flash VSCC list
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = SPI_FLASH_VSCC_MAX_COUNT)]
			ushort[] vscc;

			/// <summary>
			/// Constructor sets SPI flash manufactuer's specifications given parameters
			/// </summary>
			/// <param name="deviceName">SPI flash device name</param>
			/// <param name="manufName">SPI flash manufactuer name</param>
			/// <param name="manufId">SPI flash manufactuer ID</param>
			/// <param name="jedecId">SPI flash JEDEC ID</param>
			/// <param name="flashSize">SPI flash size in bytes</param>
			/// <param name="flashSpeed">SPI fsh speed</param>
            /// <param name="flashBlockEraseSize">SPI flash block erase size in byets</param>
			/// <param name="vsccCount">SPI flash VSCC count</param>
			/// <param name="vscc">SPI flash VSCC list</param>
			public SPI_FLASH_MANUF_SPEC(string deviceName, string manufName, byte manufId, System.UInt32 jedecId, System.UInt32 flashSize, System.UInt32 flashSpeed, System.UInt32 flashBlockEraseSize, System.UInt32 vsccCount, ushort[] vscc)
			{ 
				// Assigning a fresh struct first satisfies the rule that every field is definitely
				// assigned before the property setters run. The setters then apply the length and
				// count checks.
				this = new SPI_FLASH_MANUF_SPEC();
                DeviceName = deviceName;
				ManufName = manufName;
				ManufId = manufId;
				JedecId = jedecId;
				FlashSize = flashSize;
				FlashSpeed = flashSpeed;
				FlashBlockEraseSize = flashBlockEraseSize;
				VsccCount = vsccCount;
                Vscc = vscc;
			}

            public string DeviceName
            { 
                get
                {
                    return deviceName;
                }

                set
                {
                    // A null name is accepted. The limit matches the ByValTStr size, because a
                    // longer string would be cut short when marshalled.
                    if (value?.Length > SPI_FLASH_NAME_STRING_MAX_LEN) 
                        throw new lanmeNiaException(lanmeNiaStatusCodes.INVALID_PARAMETER, 
                            string.Format("Unable to assign string to SPI_FLASH_MANUF_SPEC.DeviceName structure parameter since length of string, {0}, exceeds, {1}.", value?.Length, SPI_FLASH_NAME_STRING_MAX_LEN));
        
                    deviceName = value;
                }
            }
             
			/// <summary>
			/// Manuf Name property
			/// </summary>
			public string ManufName
            {
                get
                {
                    return manufName;
                }

                set
                {
                    if (value?.Length > SPI_FLASH_NAME_STRING_MAX_LEN) 
                        throw new lanmeNiaException(lanmeNiaStatusCodes.INVALID_PARAMETER, 
                            string.Format("Unable to assign string to SPI_FLASH_MANUF_SPEC.ManufName structure parameter since length of string, {0}, exceeds {1}.", value?.Length, SPI_FLASH_NAME_STRING_MAX_LEN));

                    manufName = value;
                }
            }

			/// <summary>
			/// SPI flash VSCC count property
			/// </summary>
			public uint VsccCount
            {
                get
                {
                    return vsccCount;
                }

                set
                {
                    // The count must never exceed the fixed size of the vscc array, because
                    // VsccToString reads that many elements.
                    if (value > SPI_FLASH_VSCC_MAX_COUNT) 
                        throw new lanmeNiaException(lanmeNiaStatusCodes.INVALID_PARAMETER, 
                            string.Format("Unable to assign integer to SPI_FLASH_MANUF_SPEC.VsccCount structure parameter since value integer, {0}, exceeds, {1}.", value, SPI_FLASH_VSCC_MAX_COUNT));

                    vsccCount = value;
                }
            }

			/// <summary>
			/// SPI flash VSCC property
			/// </summary>
			public ushort[] Vscc
            {
                get
                {
                    return vscc;
                }

                set
                {
                    // The array must have exactly SPI_FLASH_VSCC_MAX_COUNT elements, which matches
                    // the ByValArray size needed for marshalling. This means null is rejected too.
                    if (value?.Length != SPI_FLASH_VSCC_MAX_COUNT) 
            		throw new lanmeNiaException(lanmeNiaStatusCodes.INVALID_PARAMETER, 
            			string.Format("Unable to assign array to SPI_FLASH_MANUF_SPEC.Vscc structure parameter since length of array, {0}, not equal to, {1}.", value?.Length, SPI_FLASH_VSCC_MAX_COUNT));

                    vscc = value;
                }
            }
            /// <summary>
			/// VSCC toString method
			/// </summary>
			/// <returns>A string</returns>
			public string VsccToString()
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();

				// If the count is zero, the result is an empty string. Every entry after the first
				// is written with a leading ", ".
				str.AppendFormat((vsccCount >= 1) ? string.Format("0x{0:X4}", vscc[0]) : "");

				for (int i = 1; i < vsccCount; i++)
					str.AppendFormat(string.Format(", 0x{0:X4}", vscc[i]));

				return str.ToString();
			}
		}
        
        /// <summary>
		/// ME VSCC structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ME_VSCC
		{
			/// <summary>
			/// ME VSCC is composed of Upper and Lower VSCC bits fields.
			/// </summary>
			public System.UInt32 Value;

			/// <summary>
			/// ME VSCC constructor
			/// </summary>
			/// <param name="value">ME VSCC value</param>
			public ME_VSCC(System.UInt32 value)
			{
                Value = value;
			}

			/// <summary>
			/// ME VSCC constructor
			/// </summary>
			/// <param name="uVscc">Upper VSCC value</param>
			/// <param name="lVscc">Lower VSCC value</param>
			public ME_VSCC(ushort uVscc, ushort lVscc)
			{
				// Value must be set to zero before the two halves are merged in, so a struct
				// constructor can call the property setters.
				this.Value = 0;

				this.UVscc = uVscc;
				
				this.LVscc = lVscc; 
			}

			/// <summary>
			/// ME upper VSCC property
			/// </summary>
			public System.UInt16 UVscc
			{
				get
				{
					// The upper value comes from bits 15:0 of Value, and the lower value from bits
					// 31:16, as GetBitField is called. This assumes GetBitField's arguments are
					// start bit, width and total width.
					return (ushort)Utility.GetBitField(this.Value, 0, 16, 32);
				}
				set
				{
					Utility.SetBitField(ref this.Value, value, 0, 16, 32);
				}
			}

			/// <summary>
			/// ME lower VSCC property
			/// </summary>
			public ushort LVscc
			{
				get
				{
					return (ushort)Utility.GetBitField(this.Value, 16, 16, 32);
				}
				set
				{
					Utility.SetBitField(ref this.Value, value, 16, 16, 32);
				}
			}
		}


        /// <summary>
		/// ME VSCC table structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SPI_FLASH_ME_VSCC_ENTRY
		{
			/// <summary>
			/// JEDEC ID of SPI flash device
			/// </summary>
			public System.UInt32 JedecId;

			/// <summary>
			/// ME VSCC of SPI flash device
			/// </summary>
			public ME_VSCC MeVscc;

			/// <summary>
			/// SPI flash ME VSCC table structure constructor
			/// </summary>
			/// <param name="jedecId">SPI flash JEDEC ID</param>
			/// <param name="meVscc">SPI flash ME VSCC</param>
			public SPI_FLASH_ME_VSCC_ENTRY(System.UInt32 jedecId, ME_VSCC meVscc)
			{
                JedecId = jedecId;
				MeVscc  = meVscc;
			}
		}

		/// <summary>
		/// SPI flash component count, sizes, etc. structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PLATFORM_SPI_FLASH_INFO
		{
            /// <summary>
			/// Number of SPI flash components
			/// </summary>
			public System.UInt32 SpiFlashCount;

			/// <summary>
			/// SPi flash sizes
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = SPI_FLASH_MAX_COUNT)]
			public System.UInt32[] SpiFlashSizes;

			/// <summary>
			/// SPi flash block erase size
			/// </summary>
			public System.UInt32 SpiFlashBlockEraseSize;

			/// <summary>
			/// Flash Region Base Address
			/// </summary>
			public System.UInt32 FPBA;

			/// <summary>
			/// SPI flash components
			/// </summary>
			public System.UInt32 FLCOMP;

			/// <summary>
			/// Host Lower VSCC Value
			/// </summary>
			public System.UInt32 Host_LVSCC;

			/// <summary>
			/// Host Upper VSCC Value
			/// </summary>
			public System.UInt32 Host_UVSCC;

			/// <summary>
			/// Only for SkyLake and later. Serial flash Opcode Info Index
			/// </summary>
			public System.UInt32 PTINX;

			/// <summary>
			/// Only for SkyLake and later. Serial flash Opcode Info Data
			/// </summary>
			public System.UInt32 PTDATA;

			/// <summary>
			/// Only for SkyLake and later. Flash Address register
			/// </summary>
			public System.UInt32 FADDR;

			/// <summary>
			/// Only for SkyLake and later. Flash linear address taken from the Flash Address register
			/// </summary>
			public System.UInt32 FLA;

            /// <summary>
			/// The SPI flash manufactuer specification structure
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = SPI_FLASH_MAX_COUNT)]
			public SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecs;


			/// <summary>
			/// Computes total SPI flash size
			/// </summary>
			/// <returns>SPI flash size</returns>
			public System.UInt32 GetTotalSpiFlashSize()
			{
				// Only the first SpiFlashCount sizes are added up. The sum wraps around if it goes
				// past UInt32 range.
				System.UInt32 totalSpiFlashSize = 0;

                for (int i = 0; i < SpiFlashCount; i++)
					totalSpiFlashSize += this.SpiFlashSizes[i];

                return totalSpiFlashSize;
            }
		};
		
        /// <summary>
        /// This is a hardware SKU table entry with a fixed marshalled layout, so it can be stored
        /// in binary files and read back. Its string and array fields are limited by the setter
        /// checks.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct IBX_HW_SKU
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SKU_STRING_MAX_LENGTH)]
			private string number;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SKU_STRING_MAX_LENGTH)]
			private string name;
			public SKU_TYPE SkuType;
			public System.UInt16 PchLpcDeviceId;
			private System.UInt32 supportedSpiFlashSizeCount;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT)]
			private System.UInt32[] spiFlashSizes;

            /// <summary>
            /// Constructor sets hardware SKU product name, number, type, PCH LPC device ID, # of supported SPI flash sizes, sizes
            /// </summary>
            /// <param name="number">Hardware SKU product number</param>
            /// <param name="name">Hardware SKU product name</param>
            /// <param name="skuType">Hardware SKU type</param>
            /// <param name="pchLpcDeviceId">PCH LPC device ID</param>
            /// <param name="supportedSpiFlashSizeCount">Number of supported SPI flash sizes</param>
            /// <param name="spiFlashSizes">List of supported SPI flash sizes</param>
            public IBX_HW_SKU(string number, string name, SKU_TYPE skuType, System.UInt16 pchLpcDeviceId, System.Byte supportedSpiFlashSizeCount, System.UInt32[] spiFlashSizes)
			{ 
				this = new IBX_HW_SKU();
                Number = number;
				Name = name;
                SkuType = skuType;
                PchLpcDeviceId = pchLpcDeviceId;
                SupportedSpiFlashSizeCount = supportedSpiFlashSizeCount;
                SpiFlashSizes = spiFlashSizes;
			}

            public string Number
            { 
                get
                {
                    return number;
                }

                set
                {
                    if (value?.Length > SKU_STRING_MAX_LENGTH)
                        throw new System.Exception("Unable to assign string to IBX_HW_SKU.Numberstructure parameter because string length of " + value?.Length + " exceeds " + SKU_STRING_MAX_LENGTH + ".");
        
                    number = value;
                }
            }
             

			public string Name
            {
                get
                {
                    return name;
                }

                set
                {
                    if (value?.Length > SKU_STRING_MAX_LENGTH)
                        throw new System.Exception("Unable to assign string to IBX_HW_SKU.Name structure parameter because string length of " + value?.Length + " exceeds " + SKU_STRING_MAX_LENGTH + ".");

                    name = value;
                }
            }


			public System.UInt32 SupportedSpiFlashSizeCount
            {
                get
                {
                    return supportedSpiFlashSizeCount;
                }

                set
                {
                    // The count is capped at the fixed size of spiFlashSizes, which
                    // SpiFlashSizesToString reads up to.
                    if (value > IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT) 
                        throw new System.Exception("Unable to assign unsigned integer to IBX_HW_SKU.SupportedSpiFlashSizeCount structure parameter because value of " + value + " exceeds " + IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT + ".");

                    supportedSpiFlashSizeCount = value;
                }
            }
             

			public System.UInt32[] SpiFlashSizes
            {
                get
                {
                    return spiFlashSizes;
                }

                set
                {
                    // Unlike Vscc, this setter allows shorter arrays and null. A binary write
                    // needs the full length, which the XML loader always provides.
                    if (value?.Length > IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT) 
                        throw new System.Exception("Unable to assign array to IBX_HW_SKU.SpiFlashSizes structure parameter because array's length of " + value?.Length + " exceeds " + IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT + ".");

                    spiFlashSizes = value;
                }
            }
             

            /// <summary>
            /// SPI flash sizes toString method
            /// </summary>
            /// <returns>A string</returns>
            public string SpiFlashSizesToString()
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				
                for (int i = 0; i < SupportedSpiFlashSizeCount; i++)
				{
					// The sizes are shown in MiB, so 8388608 bytes prints as 8 MByte and 524288
					// prints as 0.5 MByte.
					double MBytes = SpiFlashSizes[i] / (1048576.0);
					
					str.AppendFormat( (i == 0) ? string.Format("{0} MByte", MBytes) : string.Format(", {0} MByte", MBytes));
				}

				return str.ToString();
			}
		}
		
		/// <summary>
		/// This is a CPU SKU lookup entry that is matched by PCI device ID. Only Name has a
		/// marshalled size, while stepping is an unsized string.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct CPU_SKU
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SKU_STRING_MAX_LENGTH)]
			private string name;
			public SKU_TYPE SkuType;
			public System.UInt16 DeviceId;
			private string stepping;

            /// <summary>
            /// Constructor sets CPU SKU name, type, device ID and stepping
            /// </summary>
            /// <param name="name">CPU SKU name</param>
            /// <param name="skuType">CPU SKU type</param>
            /// <param name="deviceId">CPU PCI device ID</param>
            /// <param name="stepping">CPU stepping</param>
            public CPU_SKU(string name, SKU_TYPE skuType, System.UInt16 deviceId, string stepping)
			{ 
				this = new CPU_SKU();
                Name = name;
                SkuType = skuType;
                DeviceId = deviceId;
                Stepping = stepping;
			}

            public string Name
            { 
                get
                {
                    return name;
                }

                set
                {
                    if (value?.Length > SKU_STRING_MAX_LENGTH)
                        throw new System.Exception("Unable to assign string to CPU_SKU.Name structure parameter because string length of " + value?.Length + " exceeds " + SKU_STRING_MAX_LENGTH + ".");
        
                    name = value;
                }
            }
             
			public string Stepping
            { 
                get
                {
                    return stepping;
                }

                set
                {
                    if (value?.Length > SKU_STRING_MAX_LENGTH)
                        throw new System.Exception("Unable to assign string to CPU_SKU.Stepping structure parameter because string length of " + value?.Length + " exceeds " + SKU_STRING_MAX_LENGTH + ".");
        
                    stepping = value;
                }
            }
             
		}

		/// <summary>
		/// The values are stored in one byte within the marshalled structs, so reordering them
		/// changes the stored tables.
		/// </summary>
		public enum SKU_TYPE: byte
		{
			UNKNOWN = 0,
			DESKTOP,
			MOBILE,
			SERVER,
			WORKSTATION
		};

        /// <summary>
		/// Read from given platform memory address
		/// </summary>
        /// <param name="address">platform address to read from</param>
		/// <returns>An unsigned integer value</returns>
		public static System.UInt32 ReadFromMemory(System.UInt64 address)
        {
			System.UInt32 result = 0;

            // Eight bytes are allocated, but only four are read into the buffer. The buffer is
            // freed even when the read throws an exception.
            IntPtr pData = Marshal.AllocHGlobal(8);
            try
            {
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, address, 4);
                result = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);
            }
            finally
            {
                Marshal.FreeHGlobal(pData);
            }

            return result;
        }

		/// <summary>
		/// Loads SPI flash manufactuer specifications from given XML file
		/// </summary>
		/// <param name="xmlFileName">Name of XML file including file path</param>
        /// <param name="xsdFileName">Name of XSD file including file path</param>
        /// <param name="xsdNameSpace">XSD name space</param>
		/// <returns>An array of SPI flash manufactuer specifications</returns>
		public static SPI_FLASH_MANUF_SPEC[] LoadSpiFlashManufSpecs(string xmlFileName, string xsdFileName, string xsdNameSpace)
        {
			XmlReader xmlReader = null;
            try
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(xsdNameSpace, xsdFileName);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemas;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
                // DTD processing is blocked, and the document is checked against the schema as it
                // is read. Any schema violation throws through ValidationCallBack, which stops the
                // load.
                settings.DtdProcessing = DtdProcessing.Prohibit;

                xmlReader = XmlReader.Create(xmlFileName, settings);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlReader);

                XmlNamespaceManager nameSpaceMng = new XmlNamespaceManager(xmlDoc.NameTable);
                nameSpaceMng.AddNamespace("node", xsdNameSpace);

                XmlNodeList deviceNodes = xmlDoc.GetElementsByTagName("SpiFlashDevice");
                // A node with no DeviceName or ManufName keeps a null string. The number fields
                // are required, because a missing one throws on parse.
                SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs = new SPI_FLASH_MANUF_SPEC[deviceNodes.Count];
                NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
                for (int i = 0; i < deviceNodes.Count; i++)
                {
                    if (deviceNodes[i].SelectSingleNode("node:DeviceName", nameSpaceMng) != null)
                        spiFlashManufSpecs[i].DeviceName = deviceNodes[i].SelectSingleNode("node:DeviceName", nameSpaceMng)?.InnerText ?? String.Empty;

                    if (deviceNodes[i].SelectSingleNode("node:ManufName", nameSpaceMng) != null)
                        spiFlashManufSpecs[i].ManufName = deviceNodes[i].SelectSingleNode("node:ManufName", nameSpaceMng)?.InnerText ?? String.Empty;

                    // ManufId, JedecId and the VSCC values are hex without a 0x prefix. The sizes
                    // and speed are plain decimal.
                    spiFlashManufSpecs[i].ManufId = byte.Parse(deviceNodes[i]?.SelectSingleNode("node:ManufId", nameSpaceMng)?.InnerText, NumberStyles.AllowHexSpecifier);
                    spiFlashManufSpecs[i].JedecId = System.UInt32.Parse(deviceNodes[i]?.SelectSingleNode("node:JedecId", nameSpaceMng)?.InnerText, NumberStyles.AllowHexSpecifier);
                    spiFlashManufSpecs[i].FlashSize = System.UInt32.Parse(deviceNodes[i]?.SelectSingleNode("node:FlashSize", nameSpaceMng)?.InnerText);
                    spiFlashManufSpecs[i].FlashSpeed = System.UInt32.Parse(deviceNodes[i]?.SelectSingleNode("node:FlashSpeed", nameSpaceMng)?.InnerText);
                    spiFlashManufSpecs[i].FlashBlockEraseSize = System.UInt32.Parse(deviceNodes[i]?.SelectSingleNode("node:FlashBlockEraseSize", nameSpaceMng)?.InnerText);

                    int j;
                    XmlNodeList vsccNodes = deviceNodes[i].SelectNodes("node:Vsccs/node:Vscc", nameSpaceMng);
                    // The array is always full-length, as the Vscc setter requires. A device with
                    // more than 20 Vscc nodes throws an index exception.
                    spiFlashManufSpecs[i].Vscc = new ushort[SPI_FLASH_VSCC_MAX_COUNT];
                    for (j = 0; j < vsccNodes.Count; j++)
                    {
                        spiFlashManufSpecs[i].Vscc[j] = ushort.Parse(vsccNodes[j].InnerText, NumberStyles.AllowHexSpecifier);
                    }
                    spiFlashManufSpecs[i].VsccCount = (System.UInt32)j;
                }

                return spiFlashManufSpecs;
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = "Failure to load SPI flash devices manufacturer specifications from XML file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
			finally
			{
                if (xmlReader != null)
                {
                    xmlReader.Close();
                    xmlReader.Dispose();
                }
			}
		}


        /// <summary>
		/// Loads SPI flash manufactuer specifications from given binary file
		/// </summary>
		/// <param name="binFileName">Name of binary file including file path</param>
		/// <returns>An array of SPI flash manufactuer specifications</returns>
		public static SPI_FLASH_MANUF_SPEC[] LoadSpiFlashManufSpecs(string binFileName)
		{
            try
            {
                using (FileStream fileStream = File.OpenRead(binFileName))
                {
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {                 
                        // The file starts with an Int32 record count, followed by fixed-size
                        // records of Marshal.SizeOf bytes each. This is the layout that
                        // WriteSpiFlashManufSpecs writes.
                        SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs = new SPI_FLASH_MANUF_SPEC[binaryReader.ReadInt32()];
                        for (int i = 0; i < spiFlashManufSpecs.Length; i++)
                            spiFlashManufSpecs[i] = (SPI_FLASH_MANUF_SPEC)Utility.Copy(binaryReader.ReadBytes(Marshal.SizeOf(spiFlashManufSpecs[i])), 0 /*startIndex*/, spiFlashManufSpecs[i].GetType());

                        return spiFlashManufSpecs;
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = "Failure to load SPI flash devices manufacturer specifications from binary file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Writes SPI flash manufactuer specifications to given binary file
		/// </summary>
        /// <param name="spiFlashManufSpecs">A list of SPI flash manufactuer specification</param>
		/// <param name="binFileName">Name of binary file including file path</param>
		public static void WriteSpiFlashManufSpecs(SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs, string binFileName)
		{
            try
            {
                if (spiFlashManufSpecs == null)
                    throw new System.ArgumentNullException("spiFlashManufSpecs");

                using (FileStream fileStream = File.Create(binFileName))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                    {
                        // The ACL is set while the file is still open, right after it is created.
                        // Windows file ACLs; Mono has none to set.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                            File.SetAccessControl(binFileName, new FileSecurity(binFileName, AccessControlSections.Access));

                        binaryWriter.Write(spiFlashManufSpecs.Length);

                        foreach (SPI_FLASH_MANUF_SPEC spiFlashManufSpec in spiFlashManufSpecs)
                            binaryWriter.Write(Utility.ConvertStructureToByteArray(spiFlashManufSpec));
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.STORE_FILE_FAILED;
                status.message = "Failure to write SPI flash devices manufacturer specifications to binary file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Gets SPI flash manufactuer specification from given given array of SPi flash manufactuer specifications
		/// </summary> 
		/// <param name="jedecId">A SPI flash JEDEC ID</param>
		/// <param name="spiFlashManufSpecs">An array of SPI flash manufactuer specifications</param>
		/// <returns>SPI flash manufactuer specification</returns>
		public static SPI_FLASH_MANUF_SPEC GetPchSpiFlashManufSpec(System.UInt32 jedecId, SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs)
		{
            try
            {
                if (spiFlashManufSpecs == null)
                    throw new System.ArgumentNullException("spiFlashManufSpecs");

                foreach (SPI_FLASH_MANUF_SPEC spiFlashManufSpec in spiFlashManufSpecs)
                {
                    if (jedecId == spiFlashManufSpec.JedecId)
                        return spiFlashManufSpec;
                }

                // If no JEDEC ID matches, this returns an empty placeholder spec with that JEDEC
                // ID rather than throwing. Its full-length Vscc array passes the setter check.
                return new SPI_FLASH_MANUF_SPEC("", "", 0, jedecId, 0, 0, 0, 0, new ushort[SPI_FLASH_VSCC_MAX_COUNT]);
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_PLATFORM_INFO_FAILED;
                status.message += string.Format("Unable to get manufactuer specification of platform's SPI flash device (JEDEC ID {0:X6}) due to the following:\n" +
                    ex.ToString(), jedecId);
                throw new lanmeNiaException(status);
            }
		}

        /// <summary>
        /// Gets SPI flash component size given platform and Flash Component (FLCOMP) register
        /// Reference: Section 29.3.3; CPT EDS, April 2012
        /// </summary>
        /// <param name="platform">Platform enum</param>
        /// <param name="FLCOMP">FLCOMP register contents</param>
        /// <param name="index">0 or 1 indicating which SPI flash component size to get</param>
        /// <returns>SPI flash component size</returns>
        public static System.UInt32 GetSpiFlashSize(PlatformGeneration platform, System.UInt32 FLCOMP, int index)
        {
            System.UInt32 maxValue = 0;
            int bits = 0;
            if (platform >= PlatformGeneration.SKYLAKE)
            {
                maxValue = 7;
                bits = 4;
            }
            else
            {
                maxValue = 5;
                bits = 3;
            }

            System.UInt32 FLCOMP_COMP_DENSITY = 0;
            // The density field is 4 bits wide from SKYLAKE on and 3 bits wide before it, so the
            // mask is 0xF or 0x7. Component 1's field sits right above component 0's field.
            System.UInt32 mask = (System.UInt32)((1 << bits) - 1);
            switch (index)
            {
                case 0:
                    FLCOMP_COMP_DENSITY = FLCOMP & mask;
                    break;

                case 1:
                    FLCOMP_COMP_DENSITY = (FLCOMP >> bits) & mask;
                    break;

                default:            
                    throw new System.Exception(string.Format("Unable to get SPI flash component {0} size; only 2 components are supported", index + 1));
            }

            // Values above maxValue are reserved settings. The check has to come before the shift
            // below, because a reserved 4-bit value would otherwise yield a bogus size.
            if (FLCOMP_COMP_DENSITY > maxValue)
            {            
                // This builds the bit range for the error text. With 4-bit fields, index 1 gives
                // "7:4" and index 0 gives "3:0".
                string bitRange = bits - 1 + (index * bits) + ":" + (index * bits).ToString();
                throw new System.Exception(string.Format("Unable to get SPI flash component {0} size; FLCOMP register[{1}] component 1 density bit field setting, {2}, is reserved (i.e., no size is defined for that setting).", index + 1, bitRange, FLCOMP_COMP_DENSITY));
            }           

            // Each density step doubles the size from a 512 KiB base, so 0 gives 524288 bytes and
            // 5 gives 16 MiB (16777216). The range check above stops the shift for SKYLAKE and
            // later at 7, which gives 64 MiB, well inside UInt32.
            return (System.UInt32)((1 << (int)FLCOMP_COMP_DENSITY)) * 512 * 1024;
        }

		/// <summary>
		/// Gets platform SPi flash size
		/// </summary> 
		/// <param name="platform">A Platform enum</param>
        /// <param name="spiFlashManufSpecs">An array of SPI flash manufactuer specifications</param>
        /// <returns>Platform SPI flash information in a PLATFORM_SPI_FLASH_INFO structure</returns>
		public static PLATFORM_SPI_FLASH_INFO GetPlatformPchSpiFlashInfo(PlatformGeneration platform, SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs)
		{
            IntPtr pData = IntPtr.Zero;
            try
            {
                PLATFORM_SPI_FLASH_INFO platformSpiFlashInfo = new PLATFORM_SPI_FLASH_INFO();
                pData = Marshal.AllocHGlobal(8);

                // reads the PCI configuration register at B0:D31:F0 offset 0x3C to get the SPI register base address
                System.UInt32 pci_b0_d31_f0_addr = (PciConfigSpace.Read(0, 31, 0, 0x3C) & 0xFFFFC000) + 0x3800;

                // reads the SPI base address register
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0x54, 4);
                System.UInt32 virtual_SPI_BASE_ADDRESS = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                // Before SKYLAKE the base field is 13 bits wide, and from SKYLAKE on it is 15
                // bits. Shifting left by 12 turns it into a 4 KiB aligned address inside the
                // flash.
                System.UInt32 spi_BA_BAR = ((platform < PlatformGeneration.SKYLAKE) ? virtual_SPI_BASE_ADDRESS & 0x1FFF : virtual_SPI_BASE_ADDRESS & 0x7FFF) << 12;
                System.UInt32 spi_BIOS_BAR_BA = 0x14;

                PchSpiFlash.Read(pData, spi_BA_BAR + spi_BIOS_BAR_BA, 4);
                System.UInt32 FLASH_DESCRIPTOR = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                // NC value 0 means one component and 1 means two. The reserved values 2 and 3
                // would also map to 2 here, so the check right below must throw on them before the
                // count is stored.
                System.UInt32 spi_FLMAP0_NC = (((FLASH_DESCRIPTOR >> 8) & 0x3) == 0) ? 1u : 2u;

                if (((FLASH_DESCRIPTOR >> 8) & 0x3) != 0 && ((FLASH_DESCRIPTOR >> 8) & 0x3) != 1)
                    throw new System.Exception(string.Format("Unable to obtain number of SPI flash components from FLMAP0 register, 0x{0:X8}; FLMAP0.NC bits[9:8], {1}, is reserved (i.e., no count is defined for that setting).", FLASH_DESCRIPTOR, ((FLASH_DESCRIPTOR >> 8) & 0x3)));

                platformSpiFlashInfo.SpiFlashCount = spi_FLMAP0_NC;

                // FCBA is the low byte of the descriptor word and is in 16-byte units. For
                // example, 0x03 gives flash offset 0x30.
                System.UInt32 spi_FRBA = ((FLASH_DESCRIPTOR & 0xFF) << 4);

                // reads the Flash Components Section, located at FLMAP0.FCBA << 4
                PchSpiFlash.Read(pData, spi_FRBA, 4);
                System.UInt32 FLCOMP = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);
                platformSpiFlashInfo.FLCOMP = FLCOMP;

                platformSpiFlashInfo.SpiFlashSizes = new System.UInt32[SPI_FLASH_MAX_COUNT];
                platformSpiFlashInfo.SpiFlashSizes[0] = GetSpiFlashSize(platform, FLCOMP, 0);
                if (platformSpiFlashInfo.SpiFlashCount == 2)
                {
                    // set SPI flash component 2 size
                    platformSpiFlashInfo.SpiFlashSizes[1] = GetSpiFlashSize(platform, FLCOMP, 1);
                }

                // reads the block erase size bit field
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0x4, 2);
                // This takes a 2-bit field from bits 4:3 of the 16-bit register. Since it can only
                // be 0 to 3, the default branch is never reached.
                ushort FDBAR_FLASH_MAP0_NC = (ushort)((PointerStructureManager.GetValueFromPointer<ushort>(pData) >> 3) & 0x3);

                switch (FDBAR_FLASH_MAP0_NC)
                {
                    case 0:
                        platformSpiFlashInfo.SpiFlashBlockEraseSize = 256;
                        break;

                    case 1:
                        platformSpiFlashInfo.SpiFlashBlockEraseSize = 4096;
                        break;

                    case 2:
                        platformSpiFlashInfo.SpiFlashBlockEraseSize = 8192;
                        break;

                    case 3:
                        platformSpiFlashInfo.SpiFlashBlockEraseSize = 65536;
                        break;

                    default:
                        platformSpiFlashInfo.SpiFlashBlockEraseSize = 0;
                        break;
                }

                if (platform < PlatformGeneration.SKYLAKE)
                {
                    KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0xd0, 4);
                    System.UInt32 FLASH_AREA = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);
                    // The value is shifted into 4 KiB units and masked to address bits 24:12. This
                    // register is only read before SKYLAKE, because from SKYLAKE on the same
                    // offset 0xd0 holds PTDATA.
                    platformSpiFlashInfo.FPBA = (FLASH_AREA << 12) & 0x01FFF000;
                }

                // reads the Host Lower VSCC value
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0xc4, 4);
                platformSpiFlashInfo.Host_LVSCC = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                // reads the Host Upper VSCC value
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0xc8, 4);
                platformSpiFlashInfo.Host_UVSCC = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                if(platform >= PlatformGeneration.SKYLAKE)
                {
                    // serial flash opcode information index register (PTINX)
                    KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0xcc, 4);
                    platformSpiFlashInfo.PTINX = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                    // serial flash opcode information data register (PTDATA)
                    KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0xd0, 4);
                    platformSpiFlashInfo.PTDATA = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                    // flash address register (FADDR)
                    KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0x8, 4);
                    platformSpiFlashInfo.FADDR = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);
                
                    // The mask keeps bits 26:0, so FLA can cover up to 128 MiB.
                    platformSpiFlashInfo.FLA = platformSpiFlashInfo.FADDR & (1 << 27) - 1;
                }

                // The array has SpiFlashCount entries, which is 1 or 2, and not
                // SPI_FLASH_MAX_COUNT. Marshalling this struct needs the full-length array.
                platformSpiFlashInfo.SpiFlashManufSpecs = new SPI_FLASH_MANUF_SPEC[platformSpiFlashInfo.SpiFlashCount];
                platformSpiFlashInfo.SpiFlashManufSpecs[0] = GetPchSpiFlashManufSpec(PchSpiFlash.ReadJedecId(0), spiFlashManufSpecs);
                if (platformSpiFlashInfo.SpiFlashCount == 2)
                {
                    // The second component is mapped right after the first, so its JEDEC ID is
                    // read at the first component's size used as a linear address.
                    platformSpiFlashInfo.SpiFlashManufSpecs[1] = GetPchSpiFlashManufSpec(PchSpiFlash.ReadJedecId(platformSpiFlashInfo.SpiFlashSizes[0]), spiFlashManufSpecs);
                }

                return platformSpiFlashInfo;
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_PLATFORM_INFO_FAILED;
                status.message += " Failure to get Descriptor Region SPI flash information is due to the following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
            finally
            {
                Marshal.FreeHGlobal(pData);
            }
		}


        /// <summary>
		/// Load ME VSCC entries from platform SPI flash Descriptor Region
		/// </summary>
		/// <returns>An array of SPI flash ME VSCC table entries</returns>
		public static SPI_FLASH_ME_VSCC_ENTRY[] LoadSpiFlashMeVsccEntries()
		{
            IntPtr pData = IntPtr.Zero;
            try
            {
                pData = Marshal.AllocHGlobal(8);

                // reads the PCI configuration register at B0:D31:F0 offset 0x3C to get the SPI register base address
                System.UInt32 pci_b0_d31_f0_addr = (PciConfigSpace.Read(0, 31, 0, 0x3C) & 0xFFFFC000) + 0x3800;

                // reads the SPI base address register
                KernelMemorySpace.ReadProtectedPhysicalMemory(pData, pci_b0_d31_f0_addr + 0x54, 4);
                System.UInt32 virtual_SPI_BASE_ADDRESS = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                // This always uses the 13-bit mask from before SKYLAKE, unlike
                // GetPlatformPchSpiFlashInfo, which checks the platform.
                System.UInt32 spi_BA_BAR = ((virtual_SPI_BASE_ADDRESS & 0x1FFF) << 12);

                System.UInt32 spi_BIOS_BAR_BA = 0xefc;

                // reads the descriptor entry holding the ME VSCC table base address and length
                PchSpiFlash.Read(pData, spi_BA_BAR + spi_BIOS_BAR_BA, 4);
                System.UInt32 FLASH_ME_DESCRIPTOR_VSCC = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                //The ME VSCC Table Base Address (MSBA) specifies where to find the ME Vendor Specific Component Capabilities (VSCC) table.
                System.UInt32 spi_MSBA_base_addr = ((System.UInt32)Utility.GetBitField(FLASH_ME_DESCRIPTOR_VSCC, 0, 8, 32) << 4);

                //The ME VSCC Table Length (MSL) sets the length of the ME Vendor Specific Component Capabilities (VSCC) table. There are 8 bytes per entry, so you can find the number of entries by dividing by 2(ex: MSL=8 means there are 4 entries).
                System.UInt32 spi_MSL_length = ((System.UInt32)Utility.GetBitField(FLASH_ME_DESCRIPTOR_VSCC, 8, 8, 32) / 2); 

                SPI_FLASH_ME_VSCC_ENTRY[] spiFlashMeVsccEntries = new SPI_FLASH_ME_VSCC_ENTRY[spi_MSL_length];

                for (int i = 0; i < (int)spi_MSL_length; i++)
				{
                    // The JEDEC ID is read at entry offset 0, and the VSCC value is read at offset
                    // 4 below.
                    PchSpiFlash.Read(pData, spi_MSBA_base_addr + (System.UInt32)(i * 8), 4);
                    spiFlashMeVsccEntries[i].JedecId = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);

                    // the bytes of each JEDEC ID field in the table must be reversed
                    PchSpiFlash.ReverseByteJedecId(ref spiFlashMeVsccEntries[i].JedecId); 

                    PchSpiFlash.Read(pData, spi_MSBA_base_addr + 4 + (System.UInt32)(i * 8), 4);
                    spiFlashMeVsccEntries[i].MeVscc.Value = PointerStructureManager.GetValueFromPointer<System.UInt32>(pData);
                }

                return spiFlashMeVsccEntries;
            }
            catch (System.Exception ex)
            {
                // A failed hardware read here is reported with the LOAD_FILE_FAILED status.
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = "Failure to load ME VSCC Table from SPI flash Descriptor region due to the following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
            finally
            {
                Marshal.FreeHGlobal(pData);
            }
		}

		/// <summary>
		/// Determines if SPI flash ME VSCC entry exist in an array of SPI flash ME VSCC entries given JEDEC ID
		/// </summary>
        /// <param name="jedecId">SPI flash JEDEC ID</param> 
		/// <param name="spiFlashMeVsccEntries">An array of SPI flash ME VSCC table entries</param>
		/// <returns>True or False</returns>
		public static bool IsExistSpiFlashMeVsccTableEntry(System.UInt32 jedecId, SPI_FLASH_ME_VSCC_ENTRY[] spiFlashMeVsccEntries)
		{
            if (spiFlashMeVsccEntries == null)
				 throw new System.ArgumentNullException("spiFlashMeVsccEntries");
			 
			 foreach (SPI_FLASH_ME_VSCC_ENTRY spiFlashMeVsccEntry in spiFlashMeVsccEntries)
			 {
                if (jedecId == spiFlashMeVsccEntry.JedecId)
                    return true;
			 }

            return false;
		}

		/// <summary>
		/// Determines if SPI flash manufactuer specification exist in an array of SPI flash manufactuer specifications given JEDEC ID
		/// </summary>
        /// <param name="jedecId">SPI flash JEDEC ID</param> 
		/// <param name="spiFlashManufSpecs">An array of SPI flash manufactuer specifications</param>
		/// <returns>True or False</returns>
		public static bool IsExistSpiFlashManufSpec(System.UInt32 jedecId, SPI_FLASH_MANUF_SPEC[] spiFlashManufSpecs)
		{
            if (spiFlashManufSpecs == null)
				 throw new System.ArgumentNullException("spiFlashManufSpecs");
			 
			 foreach (SPI_FLASH_MANUF_SPEC spiFlashManufSpec in spiFlashManufSpecs)
			 {
                if (jedecId == spiFlashManufSpec.JedecId)
                    return true;
			 }

            return false;
		}

		/// <summary>
		/// Loads Ibex peak hardware SKUs from given XML file
		/// </summary>
		/// <param name="xmlFileName">Name of XML file including file path</param>
        /// <param name="xsdFileName">Name of XSD file including file path</param>
        /// <param name="xsdNameSpace">XSD name space</param>
		/// <returns>An array of Ibex peak hardware SKUs</returns>
		public static IBX_HW_SKU[] LoadIbxHwSkus(string xmlFileName, string xsdFileName, string xsdNameSpace)
        {
			XmlReader xmlReader = null;
            try
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(xsdNameSpace, xsdFileName);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemas;
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

                xmlReader = XmlReader.Create(xmlFileName, settings);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlReader);

                XmlNamespaceManager nameSpaceMng = new XmlNamespaceManager(xmlDoc.NameTable);
                nameSpaceMng.AddNamespace("node", xsdNameSpace);

                XmlNodeList hwSkuNodes = xmlDoc.GetElementsByTagName("HwSku");
                IBX_HW_SKU[] ibxHwSkus = new IBX_HW_SKU[hwSkuNodes.Count];
                for (int i = 0; i < ibxHwSkus.Length; i++)
                {
                    if (hwSkuNodes[i].SelectSingleNode("node:Number", nameSpaceMng) != null)  
                        ibxHwSkus[i].Number = hwSkuNodes[i].SelectSingleNode("node:Number", nameSpaceMng)?.InnerText ?? String.Empty;

                    if (hwSkuNodes[i].SelectSingleNode("node:Name", nameSpaceMng) != null) 
                        ibxHwSkus[i].Name = hwSkuNodes[i].SelectSingleNode("node:Name", nameSpaceMng)?.InnerText ?? String.Empty;

                    if (hwSkuNodes[i].SelectSingleNode("node:SkuType", nameSpaceMng) != null) 
                        ibxHwSkus[i].SkuType = StringToSkuType(hwSkuNodes[i].SelectSingleNode("node:SkuType", nameSpaceMng)?.InnerText ?? String.Empty);

                    // PchLpcDeviceId is hex without a prefix and must be present, because a
                    // missing node makes the parse throw.
                    ibxHwSkus[i].PchLpcDeviceId = ushort.Parse(hwSkuNodes[i]?.SelectSingleNode("node:PchLpcDeviceId", nameSpaceMng)?.InnerText, NumberStyles.AllowHexSpecifier);

                    int j;
                    XmlNodeList spiFlashSizeNodes = hwSkuNodes[i]?.SelectNodes("node:SpiFlashSizes/node:SpiFlashSize", nameSpaceMng);
                    // The array is given its full fixed length, so every entry has the same binary
                    // layout. A SKU with more than 10 sizes throws an index exception.
                    ibxHwSkus[i].SpiFlashSizes = new System.UInt32[IBX_HW_SKU_SUPPORTED_SPI_FLASH_SIZE_MAX_COUNT];
                    if (spiFlashSizeNodes != null)
                    {
                        for (j = 0; j < spiFlashSizeNodes.Count; j++)
                        {
                            ibxHwSkus[i].SpiFlashSizes[j] = System.UInt32.Parse(spiFlashSizeNodes[j].InnerText);
                        }
                        ibxHwSkus[i].SupportedSpiFlashSizeCount = (System.UInt32)j;
                    }
                }
                return ibxHwSkus;
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = "Failure to load Ibex Peak Hardware SKUs from XML file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
			finally
			{
                if (xmlReader != null)
                {
                    xmlReader.Close();
                    xmlReader.Dispose();
                }
			}
		}


		/// <summary>
		/// Loads Ibex Peak Hardware SKUs from given binary file
		/// </summary>
		/// <param name="binFileName">Name of binary file including file path</param>
		/// <returns>An array of Ibex Peak Hardware SKUs</returns>
		public static IBX_HW_SKU[] LoadIbxHwSkus(string binFileName)
		{
            try
            {
                using (FileStream fileStream = File.OpenRead(binFileName))
                {
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        IBX_HW_SKU[] ibxHwSkus = new IBX_HW_SKU[binaryReader.ReadInt32()];
                        for (int i = 0; i < ibxHwSkus.Length; i++)
                            ibxHwSkus[i] = (IBX_HW_SKU)Utility.Copy(binaryReader.ReadBytes(Marshal.SizeOf(ibxHwSkus[i])), 0 /*startIndex*/, ibxHwSkus[i].GetType());

                        return ibxHwSkus;
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = "Failure to load Ibex Peak Hardware SKUs manufacturer specifications from binary file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Writes Ibex Peak Hardware SKUs to given binary file
		/// </summary>
        /// <param name="ibxHwSkus">A list of Ibex Peak Hardware SKUs</param>
		/// <param name="binFileName">Name of binary file including file path</param>
		public static void WriteIbxHwSkus(IBX_HW_SKU[] ibxHwSkus, string binFileName)
		{
            try
            {
                if (ibxHwSkus == null)
                    throw new System.ArgumentNullException("ibxHwSkus");

                using (FileStream fileStream = File.Create(binFileName))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                    {
                        // Windows file ACLs; Mono has none to set.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                            File.SetAccessControl(binFileName, new FileSecurity(binFileName, AccessControlSections.Access));

                        binaryWriter.Write(ibxHwSkus.Length);

                        foreach (IBX_HW_SKU ibxHwSku in ibxHwSkus)
                            binaryWriter.Write(Utility.ConvertStructureToByteArray(ibxHwSku));
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.STORE_FILE_FAILED;
                status.message = "Failure to write Ibex Peak Hardware SKUs to binary file is due to following:\n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Gets Ibex peak hardware SKU
		/// </summary> 
		/// <param name="ibxHwSkus">List of Ibex peak Hardware SKUs</param>
		/// <returns>An Ibex peak Hardware SKU</returns>
		public static IBX_HW_SKU GetIbxHwSku(IBX_HW_SKU[] ibxHwSkus)
		{
            try
            {
                // The device ID sits in the upper 16 bits of the first dword of the B0:D31:F0
                // config space.
                ushort ibexDevicelId = (ushort)Utility.GetBitField(PciConfigSpace.Read(0, 31, 0, 0), 16, 16, 32);

                return GetIbxHwSku(ibexDevicelId, ibxHwSkus);
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_PLATFORM_INFO_FAILED;
                status.message += " Unable to get Hardware SKU information due to the following:\n" + ex.Message;
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Gets Ibex peak hardware SKU
		/// </summary> 
		/// <param name="pchLpcDeviceId">PCH LPC Device Id</param>
		/// <param name="ibxHwSkus">List of Ibex peak Hardware SKUs</param>
		/// <returns>An Ibex peak Hardware SKU</returns>
		public static IBX_HW_SKU GetIbxHwSku(ushort pchLpcDeviceId, IBX_HW_SKU[] ibxHwSkus)
		{
            if (ibxHwSkus == null)
                throw new System.ArgumentNullException("ibxHwSkus");
           
            foreach (IBX_HW_SKU ibxHwSku in ibxHwSkus)
            {
                if (pchLpcDeviceId == ibxHwSku.PchLpcDeviceId)
                    return ibxHwSku;
            }

            // A device ID not found in the table is treated as an error, unlike
            // GetPchSpiFlashManufSpec, which returns a placeholder.
            StatusCode status = lanmeNiaStatusCodes.GET_PLATFORM_INFO_FAILED;
            status.message += string.Format(" Ibexpeak SKU with PCH LPC Device ID 0x{0:X4} does not exist in SKU table.", pchLpcDeviceId);
            throw new lanmeNiaException(status);
		}


		/// <summary>
		/// Converts string to SKU type
		/// </summary>
		/// <param name="s">A string</param>
		/// <returns>A SKU type</returns>
		private static SKU_TYPE StringToSkuType(string s)
		{
			try
			{
                // Matching is case-insensitive. Any other string, including an empty one, throws
                // CONVERT_TO_FAILED.
                if (s.ToLower() == SKU_TYPE_DESKTOP.ToLower())
                    return SKU_TYPE.DESKTOP;
                else if (s.ToLower() == SKU_TYPE_MOBILE.ToLower())
                    return SKU_TYPE.MOBILE;
                else if (s.ToLower() == SKU_TYPE_SERVER.ToLower())
                    return SKU_TYPE.SERVER;
                else if (s.ToLower() == SKU_TYPE_WORKSTATION.ToLower())
                    return SKU_TYPE.WORKSTATION;
                else if (s.ToLower() == SKU_TYPE_UNKNOWN.ToLower())
                    return SKU_TYPE.UNKNOWN;
                else
                    throw new System.Exception("Unknown SKU string.");
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                status.message = string.Format(" Failure to convert string, \"{0}\", to {1} is due to the following:\n" + ex.ToString(), s, typeof(SKU_TYPE));
                throw new lanmeNiaException(status);
            }
		}


		/// <summary>
		/// Gets Intel platform's CPU SKU given an array of CPU SKUs
		/// </summary>
		/// <param name="cpuSkus">A CPU SKUs as ArrayList</param>
		/// <returns>A CPU SKU struture</returns>
		public static CPU_SKU GetPlatformCpuSku(ArrayList cpuSkus)
        {
            try
            {
                System.UInt32 status;

                System.UInt32 deviceCount = HardwareBusInterface.GetDeviceCount();
                using (UnmanagedStruct locationOfDevices = new UnmanagedStruct(UnmanagedStructType.IDeviceLocationArray, deviceCount))
                {
                    if ((status = HardwareBusInterface.ScanForDevices(locationOfDevices, ref deviceCount)) != StatusCodes.SUCCESS)
                        throw new lanmeNiaException(lanmeNiaStatusCodes.LOCATION_OF_DEVICES_NOT_FOUND, StatusCodes.GetStatusCodeDescription(status));

                    System.UInt32 data = 0;
                    CPU_SKU result = new CPU_SKU();

                    // The device location pointer moves one entry each time through the loop, so
                    // it must not be moved on the first pass. The first matching device wins.
                    for (int i = 0; i < deviceCount; i++)
                    {
                        if (i != 0)
                            locationOfDevices.IncrementUnmanagedStructPointer(1);

                        //Read the PCI vendor and device ID dword at offset 0; the device ID is in the upper 16 bits.
                        if ((status = PCI.ReadPciConfig32(locationOfDevices, 0x0, ref data)) != StatusCodes.SUCCESS)
                            throw new lanmeNiaException(lanmeNiaStatusCodes.PCI_CONFIG_READ_FAILED,
                                string.Format("Unable to read 32-bit value at PCI device address B{0}:D{1}:F{2}[offset 0x{3:X}]. ", locationOfDevices.pci.bus, locationOfDevices.pci.device, locationOfDevices.pci.function, 0) + StatusCodes.GetStatusCodeDescription(status));

                        // This keeps only the upper 16 bits, which hold the device ID.
                        data = data >> 16;
                        if (FindCpuSku((ushort)data, cpuSkus, ref result))
                            return result;
                    }
                }
                throw new System.Exception("PCI Device IDs on the paltform does not match any of the CPU SKUs's Device ID in the lookup table.");
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_FAILED;
                status.message = " Failure to get platform CPU SKU information is due the following: \n" + ex.ToString();
                throw new lanmeNiaException(status);
            }
        }
		
		
		/// <summary>
		/// Finds CPU SKU in CPU SKUs lookup table
		/// </summary>
		///  <param name="deviceId">A device Id number</param>
		/// <param name="cpuSkus">A CPU SKUs as ArrayList</param>
		/// <param name="cpuSku">Receives the matching CPU SKU; left unchanged if there is no device Id match</param>
		/// <returns>True if a CPU SKU with the device Id was found</returns>
		public static bool FindCpuSku(ushort deviceId, ArrayList cpuSkus, ref CPU_SKU cpuSku)
        {
            try
            {
                if (cpuSkus == null)
                    throw new System.ArgumentNullException("cpuSkus");

                for (int i = 0; i < cpuSkus.Count; i++)
                {
                    if (deviceId == ((CPU_SKU)cpuSkus[i]).DeviceId)
                    {
                        cpuSku = (CPU_SKU)cpuSkus[i];
                        return true;
                    }
                }
                return false;
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.FIND_FAILED;
                status.message = string.Format("Unexpected failure to get CPU SKU Device ID, 0x{0:X4}, in CPU SKUs lookup table is due to the following: \n" + ex.ToString(), deviceId);
                throw new lanmeNiaException(status);
            }
        }


		/// <summary>
		/// Loads CPU SKUs from CSV file
		/// </summary>
		/// <param name="csvFileName">A comma separated value file name</param>
		/// <returns>cpuSkus An ArrayList containing CPU_SKU structures</returns>
		public static ArrayList LoadCpuSku(string csvFileName)
        {
            try
            {
                // Using statement ensures disposal of the TextReader object even if an exception occurs. 
                using (TextReader tr = new StreamReader(csvFileName))
                {
                    ArrayList cpuSkus = new ArrayList();
                    String line;
                    char[] charSeparator = new char[] { ',' };

                    //Skip Header
                    tr.ReadLine();

                    while ((line = tr.ReadLine()) != null)
                    {
                        string[] values = line.Split(charSeparator);
                        // Each line needs at least four comma-separated fields: name, type, hex
                        // device ID and stepping. There is no quoting support, so a comma inside a
                        // field breaks the line, and a blank line throws.
                        cpuSkus.Add(new CPU_SKU(values[0], StringToSkuType(values[1]), ushort.Parse(values[2], NumberStyles.AllowHexSpecifier), values[3]));
                    }
                    tr.Close();
                    return cpuSkus;
                }
            }
            catch (System.Exception ex)
            {
                StatusCode status = lanmeNiaStatusCodes.LOAD_FILE_FAILED;
                status.message = string.Format("Failure to load CPU SKUs CVS file, {0}, is due to the following: \n" + ex.ToString(), csvFileName);
                throw new lanmeNiaException(status);
            }
		}

		/// <summary>
		/// XML data is validated against XML schema file (xsd)
		/// </summary>
		/// <param name="sender">A sender</param>
		/// <param name="e">An argument</param>
		private static void ValidationCallBack(object sender, ValidationEventArgs e)
		{	
			// Throwing here turns any schema warning or error into a load failure, which the
			// loader then wraps as LOAD_FILE_FAILED.
			throw new System.Exception("XML Validation Error: " + e.Message);
        }
    }
}
