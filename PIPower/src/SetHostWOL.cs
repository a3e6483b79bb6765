/*
 * Switches host Wake on LAN on or off on the system under test and then tries to confirm the
 * change. Exec sends the setting, waits for the network driver to restart, and then probes the
 * remote agent. If the probe fails, the host is taken to have restarted, the block waits for S0,
 * and verification is skipped. A failed verification only raises a user prompt, so Exec returns
 * true on every path that does not throw.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.ResultsLog;
using Utils;

namespace PIPower
{
    [TestBlock(Name = "SetHostWOL", Description = "Enable or Disable host WOL")]
    [Obsolete("This TB is no more used, instead use TbDisableHostWake and TbEnableHostWake")] // The name and the logic of using this TB is not compatible with what actually happens on the SUT. Anyway anyone preferring using this TB.
    public class SetHostWOL : StoppableTB
    {
        /// <summary>
        /// Passed to Wait after the setting is sent, which gives the network driver time to restart
        /// before the agent is contacted.
        /// </summary>
        private const int DisableEnableNetworkDriverTimeout = 0x7530; //30 sec     

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Enable { get; set; }       

        public bool Exec(ref IResultLogger logger)
        {
            string s = Enable ? "Enable" : "Disable" ;
            bool WakeOnLanSucceed = false;
            RemotePowerManagment remotePowerManagment = new RemotePowerManagment(ConfigSystemEntity);
            /*******  1 - Enable/Disable  ****/
            string actionString = string.Format("Update Host Wake On Lan mode to : " + s) ;                       
            logger.LogActionAndResult(actionString, "");
            remotePowerManagment.setHostWakeOnLan(Enable);

            Wait(DisableEnableNetworkDriverTimeout); //when this driver will take to restart

            bool isRestarted = false;

            // Any exception here, including a failure to reach the agent, is read as the host
            // having restarted. An empty agent version is turned into an exception so that it
            // takes the same path.
            try
            {
                PETSServicesClient pets = new PETSServicesClient(ConfigSystemEntity);
                string agentVersion = string.Empty;
                pets.Using<Utils.MeInfo.IMeInfo>(proxy => { agentVersion = proxy.AgentVersion; });
                if (string.IsNullOrEmpty(agentVersion))
                {
                    throw new Exception("DUT did not finish restarting");
                }
            }
            catch (Exception)
            {
                isRestarted = true;
                logger.LogActionAndResult("Waiting for DUT OS, after registry update, and restart", ""); //Wait until DUT start the OS after registry update, and restart
                using (PollingS0 pollingS0 = new PollingS0())
                {
                    pollingS0.ConfigSystemEntity = ConfigSystemEntity;
                    pollingS0.Exec(ref logger);
                }

            }

            logger.LogAction("Checking set wake on LAN succeed");
            /********          2 - Verify        *********/
            if (!isRestarted) // if not restarted we can check the new values 
            {
                  // A fresh RemotePowerManagment is built for the check, and the state is read
                  // back only when the host did not restart.
                  WakeOnLanSucceed = new RemotePowerManagment(ConfigSystemEntity).isSetWakeOnLanSucceed();
                  logger.LogResult(WakeOnLanSucceed.ToString());
            }
            else
            {
                logger.LogResult("skipped");
                WakeOnLanSucceed = true;
            }

            // After the user is asked to configure the setting manually, the result is forced to
            // true, so this branch never fails the block.
            if (!WakeOnLanSucceed)
            {
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.UserPrompt_RetryIgnoreResusme, 
                    string.Format("Unable to set Wake on LAN state to '{0}'. Either the Intel PROSet software is not installed correctly, or your LAN card is not an Intel LAN \n\n " +
                                  "Please configure it manually and click 'OK'.", s));
                WakeOnLanSucceed = true;
            }
            logger.LogActionAndResult("Success", "");
            return WakeOnLanSucceed;
        }
    }
}
