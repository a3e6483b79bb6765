/*
 * Reads the AMT Environment Detection setting instance over WS-Management, changes it and writes
 * it back. When CleanEnvironmentDetection is true the DetectionStrings property is removed;
 * otherwise DetectionStrings gets DetectionString and DetectionAlgorithm is set to the constant
 * "0". The read-modify-write order matters: Put sends the whole fetched instance, so properties
 * left untouched keep their current values. Errors are logged and return false, and the connection
 * is closed in finally when one was opened.
 */
using System;
using System.Net;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Management.Wsman;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PICira
{
    [TestBlock(Name = "ConfiguringEnvironmentDetection", Description = "Configure Environment Detection data")]
    public class TBConfiguringEnvironmentDetection : ITestBlock
    {
        private const string DETECTION_ALGORITHM_VALUE = "0";
        public string DetectionString { get; set; }
        public bool CleanEnvironmentDetection { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock{ get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            IWsmanConnection wsmanIntel = null;
            try
            {
                // Only the cleaning path targets the loopback address; the setting path passes a
                // null address to GetWsmanConnection.
                if (CleanEnvironmentDetection)
                {
                    wsmanIntel = ConfigMeBlock.GetWsmanConnection(IPAddress.Loopback.ToString(), false);
                }
                else
                {
                    wsmanIntel = ConfigMeBlock.GetWsmanConnection(null, false);
                }
                IManagedReference managedReference = wsmanIntel.NewReference(
                    CimClassesUtils.GetQueryString("AMT_EnvironmentDetectionSettingData",
                    "InstanceID='Intel(r) AMT Environment Detection Settings'"));
                IManagedInstance managedInstance = managedReference.Get();        //reads wsman

                if (CleanEnvironmentDetection)
                {
                    managedInstance.RemoveProperty("DetectionStrings");
                    // This success line only covers the local edit; nothing reaches the device
                    // until Put below, and a Put failure still lands in the catch.
                    logger.LogActionAndResult("Cleaning Environment Detection mechanism","Succeeded");
                }
                else
                {
                    managedInstance.SetProperty("DetectionStrings", DetectionString);
                    managedInstance.SetProperty("DetectionAlgorithm", DETECTION_ALGORITHM_VALUE);
                    logger.LogActionAndResult("Setting Environment Detection data to 'DetectionStrings':{0}, 'DetectionAlgorithm':{1}",
                    "Succeeded", DetectionString, DETECTION_ALGORITHM_VALUE);
                }
                
                managedReference.Put(managedInstance);              //writes wsman
                logger.LogActionAndResult("Applying the Environment Detection Setting Data", "Succeeded");
            
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
            finally
            {
                if (wsmanIntel != null)
                {
                    wsmanIntel.Close();
                }
            }
        }   
    }
}
