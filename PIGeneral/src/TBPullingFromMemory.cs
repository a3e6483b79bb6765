/*
 * Polls a 32-bit physical memory register through the NalwinWrapper and KernelMemorySpace helpers
 * until a selected bit field equals ExpectedValue, the Timeout passes or an abort is requested.
 * Each pass can first recompute the register address by running a TBCMD command whose hex output
 * gives the address. It then reads four bytes, extracts the field with Utility.GetBitField and
 * compares it. NalwinWrapper is initialized once before the loop and exited before each return.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using Utils;

namespace PIGeneral
{
    [TestBlock(Name = "PullingFromMemory", Description = "Polling and Waiting a bit to obtain a value")]
    class TBPullingFromMemory : StoppableTB, ITestBlock
    {
        public byte BitLength { get; set; }
        public byte StartBit { get; set; }
        /// <summary>
        /// RegisterValue is reused: it holds the address on input, then the raw register contents,
        /// then the extracted field, which is what callers see afterwards.
        /// </summary>
        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }
        public ulong ExpectedValue { get; set; }
        public uint RegisterSize { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }

        public string AddressSource { get; set; }
        public string Command { get; set; }
        public string Path { get; set; }
        public string Arguments { get; set; }
        public bool Verbose { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        /// Constructor for the test block
        /// </summary>
        public TBPullingFromMemory()
        {

        }

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;
            DateTime startTime =  DateTime.Now;
            logger.LogActionAndResult("Time out", Timeout / 1000 + " seconds");
            TimeSpan diff = new TimeSpan();
            int retryCounter = 0;
            // Captured before RegisterValue is overwritten, so later passes without a base address
            // keep reading the original address.
            uint registerAddress = RegisterValue;

            NalwinWrapper.Initialize();

            while (!retVal && !AbortPending)
            {
                IntPtr address = IntPtr.Zero;

                try
                {
                    if (!string.IsNullOrEmpty(AddressSource) && AddressSource.Equals("BaseAddress"))
                    {
                        logger.LogActionAndResult("Checking the Address", "The Address is a BaseAddress with offset");
                        using (var tb = new TBCMD())
                        {
                            tb.Arguments = Arguments;
                            tb.Command = Command;
                            tb.Path = Path;
                            tb.Verbose = Verbose;
                            tb.Exec(ref logger);
                            logger.LogActionAndResult("Calculation result", tb.StdOutput);
                            // Drops the first two characters of the output, for example a "0x"
                            // prefix, before parsing the rest as hex; parsing into int means
                            // output above 7FFFFFFF throws, and the block returns false.
                            tb.StdOutput = tb.StdOutput.Remove(0, 2);
                            RegisterValue = (uint) int.Parse(tb.StdOutput, NumberStyles.HexNumber);
                            registerAddress = RegisterValue;
                        }
                    }
                    else
                    {
                        logger.LogActionAndResult("Checking the Address", "The Address does not contain a Base Address");
                    }

                }
                catch (Exception ex)
                {
                    NalwinWrapper.Exit();
                    logger.LogActionAndResult("Error while calculating the base address", ex.Message);
                    return false;
                }

                retryCounter++;

                // Only the first pass reads at once; later passes pause 5 ms between reads.
                if (retryCounter != 1)
                {
                    Thread.Sleep(5);
                }

                logger.LogActionAndResult("Retry number", retryCounter.ToString());

                try
                {
                    logger.LogAction("Reading register value ");
                    // An 8-byte buffer receives a 4-byte read; the finally block frees it on every
                    // pass, including continue and break.
                    address = Marshal.AllocHGlobal(8);
                    KernelMemorySpace.ReadProtectedPhysicalMemory(address, registerAddress, 4);
                    RegisterValue = PointerStructureManager.GetValueFromPointer<uint>(address);
                    logger.LogResult("Register {0} has a value {1:X}.", RegisterName, RegisterValue);

                    logger.LogAction("Reading bitField");
                    RegisterValue = (uint)Utility.GetBitField(RegisterValue,StartBit, BitLength, RegisterSize);
                    logger.LogResult("bit {0} has a value {1:X}.", StartBit.ToString(), RegisterValue);

                    // int.MaxValue works as the no-comparison value: retVal then stays false, and
                    // the loop runs until the timeout or an abort.
                    if (ExpectedValue != int.MaxValue)
                    {
                        logger.LogAction("Expected Value of {0} is {1:X}.", RegisterName, ExpectedValue);
                        logger.LogResult("The Bit has a value {1:X}", StartBit.ToString(), RegisterValue);
                        retVal = (ExpectedValue == RegisterValue);
                    }


                    diff = DateTime.Now - startTime;

                    // A Timeout of 0, compared by its string form, means no deadline, so the loop
                    // stops only on a match or an abort; a negative Timeout also never expires.
                    if (Timeout.ToString() != 0.ToString())
                    {
                        // The deadline is checked before the match, so with Timeout 5000 a read at
                        // 5003 ms ends with false even if it matched.
                        if (Timeout >= 0 && diff.TotalMilliseconds >= Timeout)
                        {
                            retVal = false;
                            break;
                        }

                        if (retVal)
                        {
                            break;
                        }
                        continue;
                    }

                    if (retVal)
                    {
                        break;
                    }

                }
                catch (Exception ex)
                {
                    var sb = new StringBuilder();
                    // Any read or parse failure in this try ends polling with false instead of
                    // retrying; braces in the message become parentheses.
                    sb.AppendFormat("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                    // WaitingAction decides whether the open read action receives this result or a
                    // new action and result pair is written.
                    if (logger.WaitingAction)
                    {
                        logger.LogResult(sb.ToString());
                    }
                    else
                    {
                        logger.LogActionAndResult("Error has been found while running the Test Step", sb.ToString());
                    }
                    retVal = false;
                    break;
                }
                finally
                {
                    Marshal.FreeHGlobal(address);
                }
            }


            NalwinWrapper.Exit();
            return retVal;
        }
    }
}
