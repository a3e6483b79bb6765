/*
 * Reads the KVM redirection setting data instance over WS-Management, using the connection built
 * by the configured ME block. It passes or fails on that instance's EnabledByMEBx property. The
 * verdict text or any exception message goes to the result logger, and an opened connection is
 * closed on every path.
 */
using System;
using Intel.PeTS.TDK;
using log4net;
using Amt;
using Intel.Management.Wsman;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;

namespace PIKVM
{

  
    [TestBlock(Name = "VerifyKvmEnabledInMebx", Description = "")]
    internal class TBVerifyKvmEnabled : ITestBlock
    {
        #region data members
        static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyKvmEnabled));
        #endregion

        #region properties

        
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        #endregion properties

        #region ITestBlock Implementation
        public bool Exec(ref IResultLogger logger)
        {
            IWsmanConnection wsman = null;
            try
            {
                // Any failure from here on, including a null ConfigMeBlock, ends in the catch and
                // returns false; wsman is then still null, so finally skips Close.
                wsman = ConfigMeBlock.GetWsmanConnection(null, false);
                var kvmSettingData = wsman.NewReference(Amt.CimClassesUtils.GetQueryString("IPS_KVMRedirectionSettingData", "InstanceID='Intel(r) KVM Redirection Settings'")).Get();
    
                // The property is turned into a string and then parsed, so any text other than
                // true or false (any case) throws FormatException and fails through the catch.
                var kvmEnabledResult = bool.Parse(kvmSettingData.GetProperty("EnabledByMEBx").ToString());
                string resultMsgString = kvmEnabledResult ? "Pass KVM is Enabled in MEBx" : "Failed KVM is Disabled in MEBx";
                logger.LogActionAndResult("Verifying KVM is Enabled in MEBx", "{0}", resultMsgString);
                return kvmEnabledResult;
            }
            catch (Exception e)
            {
                _debugLog.Error(e);
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
            finally
            {
                if (wsman != null)
                    wsman.Close();
            }
        }

     
        #endregion ITestBlock Implementation
    }
}
