/*
 * Lists the firmware and platform component versions the engine reports over WS-Management, one
 * "InstanceID: version" line each. The Sku entry is expanded into the names of the features whose
 * bits are set. Exec opens the connection, runs GetAMTAndFWVersionsData and closes the connection
 * in a finally block. Exceptions are not caught here and propagate to the caller.
 */
using System;
using System.Text;

using ConfigMe.DataStructure.Blocks;

using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using RemoteUtils;
using ConfigCore.DataStructure.Info;

namespace PIManageabilityInfo
{
	[TestBlock(Name = "GetFWVersions",
		Description = "Get the FW versions from Intel(R) ME")]
	public class GetFWVersions : ITestBlock
	{
        #region Config Members
        [ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }
        #endregion

        private const string SKU_STRING     = "Sku";	
        private const string RESERVED_STRING = "Reserved";

        /// <summary>
        /// Bit masks paired by index with AMT_HIGHER_2_SKU_VERSION_STRINGS, so the two arrays must
        /// keep the same length and order. Entries named Reserved are never printed, including the
        /// last mask, which covers all upper bits.
        /// </summary>
        private static readonly uint[] AMT_HIGHER_2_SKU_VERSION_VALUES = new uint[]{ 1,2,4,8,16,32,64,256,512,1024,2048,4096,8192,0xFFFFC000 };
        private static readonly string[] AMT_HIGHER_2_SKU_VERSION_STRINGS = new string[]{RESERVED_STRING,
                                                                                        "iQST",
                                                                                        "ASF",
                                                                                        "AMT Professional",
                                                                                        "Standard Manageability",
                                                                                        "TPM",
                                                                                        RESERVED_STRING,
                                                                                        "Home IT",
																						"MCTP",
                                                                                        "Wake on X",
                                                                                        "PMC Patch",
                                                                                        "VE",
                                                                                        "TDT - Theft Deterrent Technology",
                                                                                        RESERVED_STRING};

        private void GetAMTAndFWVersionsData(IWsmanConnection wsmanClient, ref IResultLogger logger)
		{
			StringBuilder info = new StringBuilder();
			
			logger.LogAction("Trying to get FW and platform versions");
            // The filter leaves out the 'AMT FW Core Version' instance, so the core version does
            // not appear in this list.
            foreach (IWsmanItem softwareIdentity in wsmanClient.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_SoftwareIdentity, "InstanceID!='" + "AMT FW Core Version" + "'")))
			{
                string instanceID = softwareIdentity.Object.GetProperty("InstanceID").ToString();
                string version = softwareIdentity.Object.GetProperty("VersionString").ToString();
				info.AppendFormat("{0}:\t{1}\n", instanceID, version);
				
				if (instanceID.CompareTo(SKU_STRING) == 0)
				{
					// The Sku VersionString is parsed as a decimal integer. A value of -1 has
					// every bit set and skips the breakdown entirely.
					int sku = Convert.ToInt32(version);
					if (sku != -1)
					{
						bool skuOk = true;
                        // Example: sku 12 has bits 4 and 8, so it matches indexes 2 and 3 and adds
                        // "ASF" and "AMT Professional" on indented lines.
                        for (uint i = 0; i < AMT_HIGHER_2_SKU_VERSION_VALUES.Length; ++i)
						{
                            if ((sku & AMT_HIGHER_2_SKU_VERSION_VALUES[i]) != 0 && AMT_HIGHER_2_SKU_VERSION_STRINGS[i].CompareTo(RESERVED_STRING) != 0)
							{
                                info.AppendFormat("\t{0}\n", AMT_HIGHER_2_SKU_VERSION_STRINGS[i]);
								skuOk = false;
							}
						}
						// skuOk turns false once any feature line is written, and only then is a
						// blank line added to separate the breakdown from the next entry.
						if (skuOk == false)
						{
							info.AppendLine();
						}
					}
				}
			}
            logger.LogResult(info.ToString());
		}

		public bool Exec(ref IResultLogger logger)
		{
			IWsmanConnection wsmanClient= null;
			try
			{
				// create client.
				wsmanClient = ConfigMeBlock.GetWsmanConnection();

                GetAMTAndFWVersionsData(wsmanClient, ref logger);
            }
			finally
			{
				if (wsmanClient != null)
				{
                    wsmanClient.Close();
				}
			}
            return true;
        }
	}
}
