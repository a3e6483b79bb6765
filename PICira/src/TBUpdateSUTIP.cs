/*
 * Manual test block that asks the user for a new SUT IPv4 address, checks it by ping and by
 * reaching the local agent service, and then writes it to the selected SUT's host network entry.
 * If the user chose ChangeMEAddress, the same address also goes to the ME network entry.
 * ChangeIPAddress runs the dialog on the main thread and prompts again after each failed check.
 * CurrentSUTIP and CurrentMEIP carry the accepted values back to Exec, which writes them only when
 * CurrentSUTIP is set.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils;
using System.Windows.Forms;
using log4net;
using PICira.AMTForms;
using ConfigCore.ConfigEngine;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using HLAPI;
using Intel.Management.Wsman;
using ConfigCore.DataStructure.Entiteis;
using RemoteUtils;

namespace PICira
{
    [TestBlock(Name = "UpdateSUTIP", Description = "Update the current IPv4 address value of the SUT in PETS ", Manual=true)]
    internal class TBUpdateSUTIP : ITestBlock
    {

        static ILog _logger = LogManager.GetLogger(typeof(TBUpdateSUTIP));

        /// <summary>
        /// Null until an address passes both the ping and the agent check, and Exec fails the block
        /// while it is empty.
        /// </summary>
        public string CurrentSUTIP { get; set; }

        /// <summary>
        /// When set, it always equals the SUT address, because this flow gives the ME and the OS
        /// the same address.
        /// </summary>
        public string CurrentMEIP { get; set; }

        public MeEntity ConfigMeEntity { get; set; }

        public ConfigRepository ConfigRep => ConfigRepository.Instance;

        public SystemEntity ConfigSystemEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool isSuccess = false;

            logger.LogAction("Updating the SUT information in PETS based on the new SUT IP address");
            // Both casts use the same selected entity; if it is not also an MeEntity,
            // ConfigMeEntity is null and an ME update below (ChangeMEAddress chosen) throws into
            // the catch, failing the block.
            ConfigSystemEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;
            ConfigMeEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as MeEntity;

            if (ConfigSystemEntity != null)
            {
                // Blocks until the user cancels or an address is accepted.
                ChangeIPAddress();

                // no update as there is no change
                if (!string.IsNullOrEmpty(CurrentSUTIP))
                {
                    try
                    {
                        // Unlike TBUpdateMEIP, nothing is written to the entity during the checks;
                        // both addresses are stored only here.
                        if (ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default != null)
                            ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default.Address = CurrentSUTIP;
                        // The ME network address is updated only when ChangeMEAddress was chosen.
                        if (!string.IsNullOrEmpty(CurrentMEIP) && ConfigMeEntity.MeBlock.Networks.Default != null)
                            ConfigMeEntity.MeBlock.Networks.Default.Address = CurrentMEIP;
                        logger.LogResult("PASS:SUT IP has been updated succefully to " + CurrentSUTIP);
                        isSuccess = true;
                        return isSuccess;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.Message);
                    }
                   
                }

            }
            
            
            logger.LogResult("Failed: Updating the SUT IP");
            return isSuccess;
        }

        void ChangeIPAddress()
        {


            ThreadContextManager.RunFromMainThread(() => { 
            using (ChangeSUTIP sutip = new ChangeSUTIP())
            {
                sutip.ShowDialog();
                if (sutip.DialogRsult)
                {
                    // A reachable address is pinged again inside CheckConnectivity, this time with
                    // the Host destination.
                    if (Pinger.SendPing(sutip.SutIP))
                    {
                        if(CheckConnectivity(sutip.SutIP))
                        {
                            CurrentSUTIP = sutip.SutIP;
                            if (sutip.ChangeMEAddress)
                            {
                                // Exec updates the ME address from CurrentMEIP.
                                CurrentMEIP = sutip.SutIP;
                            }
                        }
                        else
                        {
                            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OkCancel, "The local Agent on the SUT cannot be reached, recheck the SUT IPv4 addres and make sure Local Agent is installed and the service is running");
                            // Recursive retry: a fresh dialog opens while the previous one is
                            // still inside its using block.
                            ChangeIPAddress();
                        }
                    }
                    else
                    {
                        UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OkCancel, "The new IPv4 address is not reachable, make sure you're using the correct IPv4 address of the SUT, or the SUT is connected");
                        // Same recursive retry as above, for an address that did not answer the
                        // ping.
                        ChangeIPAddress();

                    }
                    
                }
                
            }
            });
        }


        /// <summary>
        /// Returns true only when the ping succeeds and the agent reports itself available. Any
        /// exception while creating the client or querying it is logged and gives false.
        /// </summary>
        bool CheckConnectivity(string machineAdress)
        {
            // Ping the machine.
            bool pingSuccess = Pinger.SendPing(machineAdress, Pinger.PingDestination.Host);
            if (pingSuccess)
            {
                

                // Create a connection to the agent.
                string host = machineAdress;
                    
                try
                {
                    PETSServicesClient petsClient = new PETSServicesClient(ConfigSystemEntity, null, host);
                    // The agent's answer is returned unchanged as the result of the check.
                    return petsClient.IsAgentServiceAvailable(2000, 10);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.Message);
                    return false;
                }
            }
            else
                return false;

        }
    }
}
