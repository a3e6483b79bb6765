/*
 * Fetches MEInfo output from a PETS service and can extract one label's value from it. Exec opens
 * an IMeInfo proxy configured from ConfigMeEntity and sends the firmware version, OS bits and
 * platform ID. It then requests the log with MEInfoArguments and stores the text in
 * MEInfoFullOutput. If Label is set, ParseString pulls its value into LabelValue; empty output or
 * any exception returns false.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Utils;
using Utils.ResultsLog;
using RemoteUtils;
using static Utils.MsgBoxPopup;
using Utils.MeInfo;

namespace PIGeneral
{
    [TestBlock(Name = "GetMEInfoValue",
        Description = "Get the full MEInfo output or the value for a sepcific label from ME Info")]
    class TBGetMEInfoValue : StoppableTB, ITestBlock
    {
        private MeEntity _configMeEntity;
        public string Command { get; set; }
        public string Label { get; set; }
        public string LabelValue { get; set; }
        public string MEInfoFullOutput { get; set; }
        public string MEInfoArguments { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                string messageToUser = "Retrieving MEInfo output ";

                if (!string.IsNullOrWhiteSpace(MEInfoArguments))
                {
                    messageToUser = string.Format("{0} - with the arguments {1}", messageToUser, MEInfoArguments);
                }

                logger.LogAction(messageToUser);

                PETSServicesClient pets = new PETSServicesClient(_configMeEntity, null, null);
                pets.Using<IMeInfo>(proxy =>
                {
                    // All three updates are made before GetMEInfoLogWithCommand, inside the same
                    // proxy call. Their values come from ConfigMeEntity, so a null entity or
                    // PlatformData throws here and is caught below as a failure.
                    proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigMeEntity.SystemBlock.PlatformData.Platform));
                    proxy.UpdateOsBits(RemoteSutInformation.GetAndUpdateMeOsBits(_configMeEntity));
                    proxy.UpdatePlatformID(ConfigMeEntity.SystemBlock.PlatformData.PlatformID);

                    MEInfoFullOutput = proxy.GetMEInfoLogWithCommand(MEInfoArguments);
                });

                logger.LogResult(string.Format("Done, MEInfo output: \n{0}", MEInfoFullOutput));

                // Whitespace-only output counts as empty. A missing Label still passes, and
                // LabelValue then keeps its previous value.
                if (!string.IsNullOrWhiteSpace(MEInfoFullOutput))
                {
                    if (!string.IsNullOrWhiteSpace(Label))
                    {
                        logger.LogAction(string.Format("Parsing the value for label {0}", Label));

                        ParseString ps = new ParseString();

                        LabelValue = ps.parseInfoOutput(MEInfoFullOutput, Label);

                        logger.LogResult(string.Format("The label value is {0} ", LabelValue));
                    }

                    return true;
                }

                logger.LogActionAndResult("Failed", "MeInfo output is empty");
                return false;
            }
            catch (Exception ex)
            {
                // If an action is already waiting for its result, only the result is written to
                // close it; otherwise a complete action and result pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult(string.Format("Error: \n{0}", ex.ToString()));
                }
                else
                {
                    logger.LogActionAndResult("Failed", string.Format("Error: \n{0}", ex.ToString()));
                }

                return false;
            }


        }
    }
}
