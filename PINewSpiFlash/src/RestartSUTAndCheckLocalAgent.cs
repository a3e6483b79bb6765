/*
 * Power-cycles the system under test through the PETS power provider and then waits for its local
 * agent to answer. It removes power, restores AC and presses the power button, pausing 5 seconds
 * after each of the first two. It then polls every 20 seconds by opening a service client and
 * reading the last boot time. It stops on the first successful call, on an abort, or when Timeout
 * milliseconds have passed since Exec began. A true result from Wait is treated as a user abort at
 * every pause.
 */
using ConfigCore.DataStructure.Entiteis;
using Power;
using PowerDataStructure;
using System;
using System.ServiceModel;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;
using RemoteUtils;
using Utils.OSUtilities;

namespace PINewSpiFlash
{
    [TestBlock(Name = "TBRestartSUTAndCheckLocalAgent", Description = "Restart SUT and check for Local Agent connection afterwards")]
    public class RestartSUTAndCheckLocalAgent : StoppableTB, ITestBlock
    {
        [StoppableTimeout]
        public double Timeout { get; set; }

        // You must define a ConfigMember for every ConfigCore queryable object.
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public RestartSUTAndCheckLocalAgent()
        {
        }

        public bool Exec(ref IResultLogger logger)
        {
            // A Timeout whose text is "0" (that is, zero) becomes 30000 ms.
            Timeout = Timeout.ToString() == 0.ToString() ? 30000 : Timeout;

            DateTime start = DateTime.Now;
            TimeSpan elapsed;

            logger.LogAction("Performing G3/NoPower (PETS power provider)");
            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.None);
            logger.LogResult("Success");

            if (Wait(5000))
            {
                const string abortedMessage = "The action was aborted by the user";
                logger.LogActionAndResult("Action aborted", abortedMessage);
                return false;
            }

            logger.LogAction("Performing AC (PETS power provider)");
            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.AC);
            logger.LogResult("Success");

            if (Wait(5000))
            {
                const string abortedMessage = "The action was aborted by the user";
                logger.LogActionAndResult("Action aborted", abortedMessage);
                return false;
            }

            logger.LogAction("Performing Power Button Pressing (PETS power provider)");
            PetsPowerProvider.CurrentProvider.ShortPowerButton();
            logger.LogResult("Success");

            do
            {
                if (Wait(20000))
                {
                    const string abortedMessage = "The action was aborted by the user";

                    // If an action line is still open, the abort message is logged as its result
                    // rather than as a new action.
                    if (logger.WaitingAction)
                    {
                        logger.LogResult(abortedMessage);
                    }
                    else
                    {
                        logger.LogActionAndResult("Action aborted", abortedMessage);
                    }
                    return false;
                }
                try
                {
                    PETSServicesClient client = new PETSServicesClient(ConfigSystemEntity, null, null);
                    DateTime lastBootTime = new DateTime();
                    // Any call that reaches the agent counts as a successful restart.
                    client.Using((IOSUtilities proxy) =>
                    {
                        lastBootTime = proxy.LastBootTime;
                    });
                    logger.LogActionAndResult("Restart", "Success");
                    return true;
                }
                catch (CommunicationException)
                {
                    // Only communication failures are retried; any other exception leaves the
                    // step.
                    elapsed = DateTime.Now - start;
                    continue;
                }
            }
            while (elapsed.TotalMilliseconds < Timeout && !AbortPending);
            logger.LogActionAndResult("Restart", "Fail, Waited Time = " + elapsed.TotalSeconds);
            return false;
        }
    }
}
