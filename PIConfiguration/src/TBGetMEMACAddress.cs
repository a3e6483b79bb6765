/*
 * Reads the MACAddress property of the SUT's AMT_EthernetPortSettings instance over WS-Man and
 * stores its text in MEMACAddress. The target is the default network address unless OtherAddress
 * is given. The method returns true only when the property is present. A missing property or an
 * exception leaves MEMACAddress unchanged and returns false, and the connection is closed in every
 * case.
 */
using System;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using log4net;
using Amt;
using Utils;
using Utils.ResultsLog;
 
namespace PIConfiguration
{
    [TestBlock(Name = "GetMEMACAddress", Description = "Get ME MAC Address")]
    internal class TBGetMEMACAddress : ITestBlock
    {
        private static ILog _logger = LogManager.GetLogger(typeof(TBGetMEMACAddress));
        public string OtherAddress { get; set; }
        public string MEMACAddress { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get ME MAC Address", "Start");
            string sutAddress = ConfigMeBlock?.Networks?.Default?.Address;
            if (!string.IsNullOrEmpty(OtherAddress))
            {
                sutAddress = OtherAddress.Trim();
                logger.LogActionAndResult("Using Other Address of SUT", sutAddress);
            }

            // A placeholder is assigned so the Close in the finally block has an object even when
            // GetWsmanConnection throws.
            IWsmanConnection wsmanConnection = new WsmanConnection();
            bool success = false;
            try
            {
                wsmanConnection = ConfigMeBlock.GetWsmanConnection(sutAddress, false);
                IWsmanItem property = wsmanConnection.NewReference(CimClassesUtils.GetQueryString("AMT_EthernetPortSettings", "InstanceID='Intel(r) AMT Ethernet Port Settings 0'")).Get().GetProperty("MACAddress");
                // A missing property is reported as a failure without throwing, and success stays
                // false.
                if (property != null)
                {
                    MEMACAddress = property.ToString();
                    logger.LogActionAndResult("Get ME MAC Address Succeeded", "ME MAC Address = " + MEMACAddress);
                    success = true;
                }
                else
                    logger.LogActionAndResult("Get ME MAC Address Failed", "ME MAC Address not found ");
            }
            catch (Exception ex)
            {
                // The full exception goes to the debug log, while the results log gets only the
                // message.
                _logger.Error(ex);
                logger.LogActionAndResult("Get ME MAC Address Failed", ex.Message);
            }
            finally
            {
                wsmanConnection.Close();
            }

            return success;
        }
    }
}
