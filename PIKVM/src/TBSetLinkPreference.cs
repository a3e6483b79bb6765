/*
 * Sets the device's wireless link preference to ME or to host. TimeOut is used only for the ME
 * case, and 120 is substituted when it is zero.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using System.ComponentModel;
using log4net;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "SetLinkPreference", Description = "Set Link preference to Intel(R) ME or Host")]
    public class TBSetLinkPreference : ITestBlock
    {
        #region ITestBlock Properties

        /// <summary>
        /// Used only for log text; SetToME, not this field, chooses which call is made.
        /// </summary>
        private KVMWsman.ME_HOST _meHost;

        private const uint DefaultTimeout = 120;

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public uint TimeOut { get; set; }

        public bool SetToME { get; set; }
        #endregion

        #region ITestBlock implementation
        /// <summary>
        ///Execute the test block on the PIKVM
        /// </summary>
        /// <param name="logger"></param>
        /// <returns> True if succeed, else false</returns>
        public bool Exec(ref IResultLogger logger)
        {

            _meHost = SetToME ? KVMWsman.ME_HOST.ME : KVMWsman.ME_HOST.HOST;
            logger.LogActionAndResult("Set Link preference", _meHost.ToString());

            if (TimeOut == 0)
            {
                // Zero means not set. 120 is written back into the property, so it remains after
                // Exec.
                TimeOut = DefaultTimeout;
            }
            using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
            {
                logger.LogAction("Setting link preference");
                if (SetToME)
                {
                    // Only the ME direction takes the timeout; the host call takes no argument.
                    // Exceptions are not caught and leave Exec.
                    AMTInstance.Config.Wireless.SetLinkPreferenceToMe(TimeOut);
                    logger.LogResult(_meHost.ToString());
                }
                else
                {
                    AMTInstance.Config.Wireless.SetLinkPreferenceToHost();
                    logger.LogResult(_meHost.ToString());
                }
                return true;
            }
        }
        #endregion ITestBlock implementation
    }
}
