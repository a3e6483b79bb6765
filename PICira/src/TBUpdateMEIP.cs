/*
 * Manual test block that asks the user for a new ME IPv4 address or FQDN and stores it in the
 * selected SUT's ME network entry. Exec loads the entity, then ChangeIPAddress shows the dialog on
 * the main thread and checks the address through CheckMEConnectivity, which opens an AMT
 * connection and reads the SKU. On any failure the user sees a message and is prompted again.
 * CurrentMEIP is the only signal back to Exec: it is set only after a successful check, and Exec
 * fails the block while it is empty.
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
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Management.Wsman;

namespace PICira
{
    [TestBlock(Name = "UpdateMEIP",Description ="Update the ME IPv4 address", Manual = true)]
    internal class TBUpdateMEIP : ITestBlock
    {

        /// <summary>
        /// Internal diagnostic log, separate from the result logger passed to Exec.
        /// </summary>
        static ILog _logger = LogManager.GetLogger(typeof(TBUpdateMEIP));

        /// <summary>
        /// Stays null if the user cancels the dialog, which Exec reports as a failure.
        /// </summary>
        public string CurrentMEIP { get; set; }

        public MeEntity ConfigMeEntity { get; set; }

        public ConfigRepository ConfigRep => ConfigRepository.Instance;


        public bool Exec(ref IResultLogger logger)
        {
            bool isSuccess = false;
            logger.LogAction("Updating the ME IP address");
            // If the selected SUT entity is not an MeEntity, the cast yields null and the block
            // goes straight to the failure result.
            ConfigMeEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as MeEntity;
            if (ConfigMeEntity != null)
            {
                // Blocks until the dialog loop ends, either by cancel or by an accepted address.
                ChangeIPAddress();
                // no update as there is no change
                if (!string.IsNullOrEmpty(CurrentMEIP))
                {
                    try
                    {
                        // ChangeIPAddress has already written this address; this assignment
                        // repeats it before reporting success.
                        if (ConfigMeEntity.MeBlock.Networks.Default != null)
                            ConfigMeEntity.MeBlock.Networks.Default.Address = CurrentMEIP;
                        
                        logger.LogResult("PASS:ME IP has been updated succefully to " + CurrentMEIP);
                        isSuccess = true;
                        return isSuccess;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.Message);
                    }
                   
                }

            }
            
            
            logger.LogResult("Failed: Updating the ME IP");
            return isSuccess;
        }

        void ChangeIPAddress()
        {

            
            // The dialog is a Windows Forms window, so it is shown on the main UI thread.
            ThreadContextManager.RunFromMainThread(() => { 
            using(ChangeSUTIP sutip = new ChangeSUTIP())
            {
                sutip.ChangeMEAddress = true;
                sutip.Text = "Change ME IP Address";
                sutip.ShowDialog();
                // When the user does not confirm, nothing is stored and the method returns,
                // leaving CurrentMEIP unset.
                if (sutip.DialogRsult)
                {
                    try
                        {
                        // Connection problems arrive as exceptions from CheckMEConnectivity, and
                        // the catch below turns them into a dialog message and a new prompt.
                        if (CheckMEConnectivity(sutip.MEIP))
                        {
                            CurrentMEIP = sutip.MEIP;

                            if (ConfigMeEntity?.MeBlock?.Networks?.Default != null)
                                ConfigMeEntity.MeBlock.Networks.Default.Address = sutip.MEIP;
                        }
                        else
                        {
                           UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OkCancel, "The ME connection is not available, recheck the ME IPv4 addres and make sure ME is configured");
                           // The retry is a recursive call: each failed attempt opens a new dialog
                           // while the previous one is still inside its using block.
                           ChangeIPAddress();
                        }
                    }
                    catch(Exception ex)
                    {
                          UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OkCancel, ex.Message);
                          ChangeIPAddress();
                    }
                }
            }
            });
        }

        bool CheckMEConnectivity(string meAdress)
        {
            

            
            _logger.Info("Checking the SUT record");
            
            // Throws rather than returning false, so the message reaches the user through the
            // dialog in ChangeIPAddress.
            if (ConfigMeEntity == null)
            {
                _logger.Error("Failed to retrieve the SUT record");
                throw new Exception("No available SUT exists");
            }
            _logger.Info("Working on SUT: " + ConfigMeEntity.UniqueName);
            // The connection below is built from this entity's ME block, which now holds the
            // candidate address. A rejected address stays in the entity until another one is
            // tried.
            if (ConfigMeEntity?.MeBlock?.Networks?.Default != null)
                ConfigMeEntity.MeBlock.Networks.Default.Address = meAdress;

            _logger.Info("Checking the SUT IP / FQDN validity: " + meAdress);
            if (!ValidateHostName(meAdress))
            {
                _logger.Error("Invalid ME IP address:" + meAdress);
                throw new Exception("Invalid IP address or FQDN: " + meAdress);
            }
            _logger.Info("Valid");

            _logger.Info("Trying to get the machine's SKU version");
            HLAPI.GeneralInfo.SKU sku;
            try
            {
                // Reading the SKU serves as the connectivity probe, and the instance is disposed
                // right after.
                using (IAMTInstance inst = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    sku = inst.GeneralInfo.GetSkuVersion();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                _logger.Error("Failed : " + message);
                // The added hints list likely causes; ChangeIPAddress shows the whole text to the
                // user.
                throw new Exception("Failed while connecting to ME. " + message + "\n\r" +
                                "Security problem:         This could be a case of invalid credentials for the ME.\n\r" +
                                "Connectivity problem:     The SUT may not be provisioned, the ME IP/FQDN is not consistent with the SUT OS, or this is not a Intel(R) vPro platform.\n\r" +
                                "Please consult the user guild for further information.");
            }
            _logger.Info(String.Format("Success: the SKU version is {0}", sku));
            return true;
        }


        public static bool ValidateHostName(string hostName)
        {
            if (Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
                return false;
            else
                return true;
        }
    }
}
