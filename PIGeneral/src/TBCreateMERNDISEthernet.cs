/*
 * Test block that refreshes the ME information of the configured entity and sends a list of
 * commands through EasyHiManager to the MRC client. It checks the replies for a success status.
 * The major firmware version decides whether the command with id 0x3 is included. If the checked
 * replies succeed, it looks up to three times, five seconds apart, for the ME RNDIS Ethernet
 * Adapter device through TBGetDeviceStatus. Any exception is logged and yields false.
 */
using Utils.ResultsLog;
using EasyHiWrapper;
using System.Collections.Generic;
using ConfigCore.DataStructure.Blocks;
using System.Xml;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;


namespace PIGeneral
{

    /// <summary>
    /// Create MERNDIS Ethernet Adpater 
    /// </summary>
    [Intel.PeTS.TDK.TestBlock(Name = "CreateMERNDISEthernet", Description = "Invoke Hechi commands to enable ME RNDIS Ethernet adapter. Used for opening a tunnel for the tecgnology access testing")]
    class TBCreateMERNDISEthernet : Intel.PeTS.TDK.StoppableTB, Intel.PeTS.TDK.ITestBlock
    {
        #region Data Members
        /// <summary>
        /// Backing field of ConfigMeEntity. Exec reads it both directly and through the property,
        /// which is the same object.
        /// </summary>
        private MeEntity _ConfigMeEntity;
        #endregion

        #region Properties
       
        /// <summary>
        /// System Object
        /// </summary>
        [Intel.PeTS.TDK.ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        [Intel.PeTS.TDK.ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get
            {
                return _ConfigMeEntity;
            }
            set
            {
                _ConfigMeEntity = value;
            }
        }


        /// <summary>
        /// When true, Exec only adds a removal line to the log at the end.
        /// </summary>
        public bool Disposable { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Exec test block, Enable ME RNDIS Ethernet Adapter
        /// </summary>
        /// <param name="logger">set the log interface</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {

            try
            {
                //Get HECI drive version number from the registers
                RemoteSutInformation.UpdateMeInformation(_ConfigMeEntity);
                //the standalone installer takes only the 1st number.
                string HECIVersion = ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion.Split('.')[0] + ".0";
                // Uses the text before the first dot, e.g. "11.8.50" gives 11 here and "11.0" for
                // HECIVersion. A non-numeric leading part throws FormatException, which the catch
                // reports.
                int FirmwareVersion = System.Convert.ToInt32(ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion.Split('.')[0]);

                // Holds only ChannelId 0. It is the input of the 0x5, 0x2 and 0x6 commands.
                Dictionary<string, object> MechiaDetails = new Dictionary<string, object>();
                //This is the aggent MEI device
                MechiaDetails["ChannelId"] = 0;

                // This full parameter set is the input of the 0x3 command (OpenSession), not of
                // CloseSession.
                Dictionary<string, object> CloseMechiaDetails = new Dictionary<string, object>();
                //This is the aggent MEI device
                CloseMechiaDetails["ChannelId"] = 0;
                CloseMechiaDetails["InterfaceId"] = 0;
                CloseMechiaDetails["PingEnable"] = 1;
                CloseMechiaDetails["DHCPEnable"] = 1;
                CloseMechiaDetails["ProtocolID"] = 0;
                CloseMechiaDetails["Port"] = 0;
                CloseMechiaDetails["IPAdress"] = 0;
                CloseMechiaDetails["Flags.PromiscuousMode"] = 0;
                CloseMechiaDetails["Flags.PowerPolicy"] = 0;
                CloseMechiaDetails["Flags.Reserved"] = 0;



                HiCommand OpenSession = new HiCommand("0x3", HiClient.MRC.ToString(), CloseMechiaDetails);
                HiCommand CloseSession = new HiCommand("0x5", HiClient.MRC.ToString(), MechiaDetails);
                HiCommand OpenFwSession = new HiCommand("0x2", HiClient.MRC.ToString(), MechiaDetails);
                // The detailed version query takes no input data.
                HiCommand GetVersionDetailed = new HiCommand("0x1", HiClient.MRC.ToString(), null);
                HiCommand CloseFwSession = new HiCommand("0x6", HiClient.MRC.ToString(), MechiaDetails);

                bool TestPassed = true;

                logger.LogActionAndResult("Passing FW version to EasyHi.", "FW version is: " + HECIVersion);

                // The unnamed manager instance brackets the static EasyHiManager calls below and
                // is disposed when the block ends.
                using (new EasyHiManager())
                {
                    List<HiCommand> CommandList;

                    // E.g. firmware 10 sends four commands, while 11 or higher sends five, with
                    // OpenSession inserted before CloseSession.
                    if (FirmwareVersion <= 10) //Condition is due to ME11 BIOS
                        CommandList = new List<HiCommand>() { CloseFwSession, OpenFwSession, GetVersionDetailed, CloseSession };
                    else
                        CommandList = new List<HiCommand>() { CloseFwSession, OpenFwSession, GetVersionDetailed, OpenSession, CloseSession };

                    // Replies are keyed by CommandID. A command missing from the reply makes the
                    // lookup in the loop throw, and the catch ends the step with false.
                    Dictionary<string, XmlNode> Result = EasyHiManager.Invoke(CommandList);

                    // Only GetVersionDetailed and CloseSession can fail the check. The replies to
                    // the other commands are logged, but their status is ignored.
                    foreach (HiCommand hiCommand in CommandList)
                    {
                        string MethodName = EasyHiManager.GetCommandDetails(hiCommand).FriendlyName;
                        string ResultHolder = EasyHiManager.XmlToString(Result[hiCommand.CommandID]);
                        logger.LogAction("Invoking Hechi Command: " + MethodName);
                        logger.LogResult(ResultHolder);
                        Wait(1);

                        //Open and close session should work, check all string except them
                        if (!(ResultHolder.Contains("MECP_STATUS_SUCCESS")))
                            if ((hiCommand == GetVersionDetailed) || (hiCommand == CloseSession))
                                TestPassed = false;


                    }

                    // The device check runs only when the checked replies succeeded. The last
                    // check overwrites TestPassed, so three misses return false.
                    if (TestPassed == true)
                    {
                        logger.LogActionAndResult("Wait 5 sec", "Done");

                        for (int count = 0; count < 3; count++)
                        {
                            Wait(5000);
                            //Check if RNDIS Ethernet Adapter Present
                            TBGetDeviceStatus CheckDevice = new TBGetDeviceStatus();
                            //Set Inputs
                            CheckDevice.ConfigSystemBlock = ConfigSystemBlock;
                            // The device is looked up by this exact display name.
                            CheckDevice.DeviceName = "Intel(R) ME RNDIS Ethernet Adapter";

                            TestPassed = CheckDevice.Exec(ref logger);

                            if (TestPassed)
                                break;
                        }


                    }

                }




                if (Disposable)
                {
                    logger.LogActionAndResult("Remove RENDIS Ethernet Adpater.", "Done.");
                }

                return TestPassed;
            }
            catch (System.Exception ex)
            {
                // Covers failures in the version parsing, the command invocation and the device
                // checks alike.
                logger.LogActionAndResult("Trying to Send hechi Commands to enable ME RNDIS Ethernet.", ex.Message);
                return false;
            }
        }

        #endregion
    }
}
