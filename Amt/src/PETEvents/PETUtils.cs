/*
 * Loads PET event patterns from a CSV file, finds which pattern matches a received PET event or
 * another pattern, and subscribes this machine for PET alerts on an AMT device. LoadPetDefinitions
 * builds the pattern array that the FindPetDefinition overloads search, and the array keeps the
 * order of the file's rows. SubscribeForPetAlerts stands apart from the other methods: it opens
 * its own AMT instance from the given connection details and disposes it when it is done.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;

using HLAPI.Services;

using Intel.Manageability;
using Intel.Manageability.Events;

using Utils;

namespace Amt.PETEvents
{
    public static class PETUtils
    {
        /// <summary>
        /// The file must have a header row and then one row per pattern, with at least 15
        /// comma-separated cells. A shorter row, including a blank one, throws
        /// IndexOutOfRangeException. Quoted commas are not handled. A file that has only a header,
        /// or is empty, gives an empty array.
        /// </summary>
        public static PetDefinition[] LoadPetDefinitions(string csvFilePath)
        {
            using (TextReader tr = new StreamReader(csvFilePath))
            {
                ArrayList petsList = new ArrayList();

                // read one line for a "container" of events
                string line;
                char[] charSeparators = new char[] { ',' };

                // skip header line
                tr.ReadLine();

                while ((line = tr.ReadLine()) != null)
                {

                    // A new definition starts with every Ignore flag true, but each Parse call
                    // below overwrites its flag, so only cells that are blank or "N/A" stay
                    // ignored.
                    PetDefinition pdef = new PetDefinition();

                    // explode event properties
                    string[] fields = line.Split(charSeparators);

                    pdef.Name = fields[0];
                    // The out arguments write straight into the definition's Ignore fields, which
                    // is why those are fields and not properties.
                    pdef.EventSensorType = PetDefinition.Parse(fields[1], out pdef.IgnoreEventSensorType);
                    pdef.EventType = PetDefinition.Parse(fields[2], out pdef.IgnoreEventType);
                    pdef.EventOffset = PetDefinition.Parse(fields[3], out pdef.IgnoreEventOffset);
                    // The source type is stored as decimal text, for example 0x1F is stored as
                    // "31". ToString parses this text back with uint.Parse.
                    pdef.EventSourceType = PetDefinition.Parse(fields[4], out pdef.IgnoreEventSourceType).ToString();
                    pdef.EventSeverity = PetDefinition.Parse(fields[5], out pdef.IgnoreEventSeverity);
                    pdef.DeviceAddress = PetDefinition.Parse(fields[6], out pdef.IgnoreDeviceAddress);
                    pdef.SensorNumber = PetDefinition.Parse(fields[7], out pdef.IgnoreSensorNumber);
                    pdef.Entity = PetDefinition.Parse(fields[8], out pdef.IgnoreEntity);
                    pdef.EntityInstance = PetDefinition.Parse(fields[9], out pdef.IgnoreEntityInstance);
                    // Columns 10 to 14 fill the five EventData slots that the constructor
                    // allocates.
                    pdef.EventData[0] = PetDefinition.Parse(fields[10], out pdef.IgnoreEventData1);
                    pdef.EventData[1] = PetDefinition.Parse(fields[11], out pdef.IgnoreEventData2);
                    pdef.EventData[2] = PetDefinition.Parse(fields[12], out pdef.IgnoreEventData3);
                    pdef.EventData[3] = PetDefinition.Parse(fields[13], out pdef.IgnoreEventData4);
                    pdef.EventData[4] = PetDefinition.Parse(fields[14], out pdef.IgnoreEventData5);

                    petsList.Add(pdef);

                }
                tr.Close();

                // Copying keeps the row order, so an index returned by FindPetDefinition is the
                // row's position after the header.
                PetDefinition[] petDefinitions = new PetDefinition[petsList.Count];

                for (int i = 0; (i < petsList.Count); i++)
                {
                    petDefinitions[i] = ((PetDefinition)petsList[i]);
                }

                return (petDefinitions);
            }
        }



        //returns index of found pet. returns -1 otherwise
        public static int FindPetDefinition(PetDefinition[] petDefinitions, PETEventArgs pet)
        {
            // A null array gives -1, the same as finding no match.
            if (petDefinitions != null)
            {
                for (int i = 0; (i < petDefinitions.Length); i++)
                {
                    // The first match wins, and only the stored definition's Ignore flags act as
                    // wildcards. A definition that ignores all compared fields matches every
                    // event, so it hides any later rows.
                    if(petDefinitions[i].Matches(pet))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        //returns index of found pet. returns -1 otherwise
        public static int FindPetDefinition(PetDefinition[] petDefinitions, PetDefinition pet)
        {
            // Same search as above, but compared with another definition instead of a received
            // event. Only the stored entry's Ignore flags apply, not those of pet.
            if (petDefinitions != null)
            {
                for (int i = 0; (i < petDefinitions.Length); i++)
                {
                    if (petDefinitions[i].Matches(pet))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }


        /// <summary>
        /// Clears any existing subscriptions, then adds one subscription per local IP address, all
        /// with the same filter. It returns false only when no local address is found. Exceptions
        /// thrown by the AMT calls are not caught.
        /// </summary>
        public static bool SubscribeForPetAlerts(ref Utils.ResultsLog.IResultLogger logger, ConnectionInfoEX connectionInfoEx)
        {


            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(connectionInfoEx))
            {


                // ensure that no pre-existing subscriptions

                uint numSubscriptions = amtInstance.Events.PETEvents.GetNumOfSubscriptions();
                logger.LogActionAndResult("Number of Subscriptions", numSubscriptions.ToString());
                // Subscriptions left from earlier runs would otherwise stay next to the new ones
                // and send duplicate alerts.
                if (numSubscriptions > 0)
                {
                    logger.LogAction("Unsubscribe all");
                    amtInstance.Events.PETEvents.UnSubscribeAll();
                    logger.LogResult("Done");
                }



                //------------------------------------------
                // get IP address(es) of computer running this test. TMS may have multiple NIC.

                logger.LogAction("Get test management system (TMS) IP address(es) ");

                ArrayList localIPs = Network.GetLocalIPs();
                StringBuilder localIPsStringBuilder = new StringBuilder();

                // Builds a readable list for the log, for example two addresses give "a, b".
                if (localIPs.Count > 0)
                {
                    localIPsStringBuilder.Append(localIPs[0].ToString());
                    for (int i = 1; i < localIPs.Count; i++)
                    {
                        localIPsStringBuilder.AppendFormat(", {0}", localIPs[i].ToString());
                    }
                }
                else
                {
                    logger.LogResult("Failed to obtain TMS IP address(es)");
                    // At this point the old subscriptions have already been removed, so this
                    // failure leaves the device with no PET subscriptions at all.
                    return false;
                }

                logger.LogResult(localIPsStringBuilder.ToString());


                //subscribe to host's IP addresses:
                {

                    foreach (object tmsIpAddress in localIPs)
                    {
                        // subscribe AMT to TMS IP address

                        logger.LogAction("Subscribe IP address of TMS, {0}, to AMT for alerts ", tmsIpAddress);

                        // The same fixed filter bytes are used for every address.
                        Filter filter = new Filter((byte)0xFF,           //SensorType
                                                   (byte)0xFF,           //EventType
                                                   (byte)0x0F,           //EventOffset
                                                   (byte)0xFF,           //SourceType
                                                   (byte)0x00,           //Severity
                                                   (byte)0xFF,           //SensorDevice
                                                   (byte)0x00,           //SensorNumber
                                                   (byte)0x00,           //Entity
                                                   (byte)0x1C,           //EntityInstance
                                                   (byte)0xFF);          //Data

                        // Each address object's ToString text is the alert destination.
                        PETSubscription petSubscription = new PETSubscription(tmsIpAddress.ToString(),
                                                                              filter,
                                                                              SenderIDType.BMCSystemSoftwareID);
                        amtInstance.Events.PETEvents.Subscribe(petSubscription);
                        logger.LogResult("Success;");
                    }
                }
            }

            // Reached only when every address was subscribed without an exception.
            return true;
        }
    }
}
