/*
 * Tests connectivity by opening a read stream to Url with WebClient. If the stream opens, the
 * block logs success and returns true. A WebException, such as a name-resolution failure, a
 * refused connection or an HTTP error status, is logged as the connection being down. Any other
 * exception logs its message, and in both failure cases the block returns false.
 */
using System.ComponentModel;
using System;
using Intel.PeTS.TDK;
using TestCasesLib;
using Utils;
using Utils.ResultsLog;
using PIGeneral.DataStruct;
using System.Management;
using PIGeneral;
using System.Net;

namespace PIGeneral.PIGeneral
{
    [TestBlock(Name = "VerifyInternetConnection", Description = "Verifying internet connection is up")]
    public class TBVerifyInternetConnection : StoppableTB, ITestBlock
    {
        public Uri Url { get; set; } = new Uri("https://www.connectivity-check.example");

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (var client = new WebClient())
                {
                    // The stream is only opened and then disposed. Nothing is read from it, so
                    // reaching this body is the whole test.
                    using (client.OpenRead(Url))
                    {
                        logger.LogActionAndResult("Verifying internet cnnection is up", "Internet is up");
                        return true;
                    }
                }
            }
            catch (WebException)
            {
                logger.LogActionAndResult("Verifying internet cnnection is up", "Internet is down, either the address you have entered is not correct, or unreachable");
                return false;
            }
            catch (Exception ex) 
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
