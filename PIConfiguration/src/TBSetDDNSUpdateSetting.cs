/*
 * Turns AMT's DDNS client registration on or off. It sends a DDNSSettings object built from
 * DDNSUpdateEnabled through NetworkAdmin.SetGeneralSetting, using an AMT instance that is disposed
 * afterwards. Every exception is logged with its message and gives false.
 */
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIConfiguration
{
  /// <summary>
  /// TB to Enable or Disable AMT stack to register as a DDNS Client during FQDN Generation process
  /// </summary>
  [TestBlock(Name = "SetDDNSUpdateSetting", Description = "Set DDNS Update Setting to enable or disable")]
    class TBSetDDNSUpdateSetting: ITestBlock
    {

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool DDNSUpdateEnabled { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (var amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    // A new settings object is built rather than reading the current ones; only
                    // DDNSUpdateEnabled is assigned before it is sent.
                    var setting = new Intel.Manageability.NetworkAdmin.DDNSSettings();

                    setting.DDNSUpdateEnabled = DDNSUpdateEnabled;
                    amt.Config.NetworkAdmin.SetGeneralSetting(setting);
                    // Reached only after SetGeneralSetting returns without throwing.
                    logger.LogAction("Setting DDNS Update Enabled to {0}", new object[]{ "Succeeded", DDNSUpdateEnabled });
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", new object[] { ex.Message});
                return false;
            }

        }
    }
}
