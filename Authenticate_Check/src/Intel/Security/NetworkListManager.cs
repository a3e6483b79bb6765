/*
 * Decides whether the internet is reachable by resolving a known host name and requiring its first
 * address to equal an expected value. It then downloads a known file and requires its body to
 * match expected text exactly. The verdict is cached in the single shared instance for sixty
 * seconds after each probe, so repeated queries within that window return the stored result
 * without network traffic. The name lookup runs through a delegate with a five second wait.
 */
using System;
using System.IO;
using System.Net;

namespace Intel.Security
{
    /* A synchronous call to Dns.GetHostEntry(MSFT_DNS) can hang for the period
     * of the default timeout, therefore the lookup is done with a timeout.
     */

    internal class NetworkListManager
    {
        /// <summary>
        /// Last verdict and the time that probe started; MinValue forces a probe on the first
        /// query.
        /// </summary>
        private bool _lastResult;
        private DateTime _lastChecked = DateTime.MinValue;

        private NetworkListManager()
        {
        }

        public static NetworkListManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        if (_instance == null)
                            _instance = new NetworkListManager();
                    }
                }

                return _instance;
            }
        }

        public bool IsConnectedToInternet
        {
            get
            {
                //
                // If the call was valid for less than 60 seconds, it's fresh
                // and we can return it. The connectivity check is fairly heavy
                // and we shouldn't spam it. The value will be updated after
                // 60 seconds.
                //
                if (DateTime.Now < _lastChecked.AddSeconds(ValidIntervalSeconds))
                    return _lastResult;
                // The time is taken before the probe, and the finally block stores it on every
                // exit, including exceptions, so a failed probe is cached too; a probe starting at
                // t=0 that takes 8 s is reused until t=60 s.
                var toCache = DateTime.Now;
                try
                {
                    // fires false if Msft DNS can't be resolved
                    var entry = GetHostEntryAsync(MsftDns);
                    // An empty address list also covers the lookup timing out or throwing, since
                    // the helper returns an empty entry in those cases.
                    if (entry.AddressList.Length == 0)
                    {
                        _lastResult = false;
                        return _lastResult;
                    }

                    if (!entry.AddressList[0].ToString().Equals(MsftIp))
                    {
                        _lastResult = false;
                        return _lastResult;
                    }

                    var request = (HttpWebRequest)WebRequest.Create(MsftFile);
                    // Ten second limit on the HTTP request, in milliseconds.
                    request.Timeout = 10 * 1000;
                    var result = (HttpWebResponse)request.GetResponse();

                    // fires if response code is not OK
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        _lastResult = false;
                        return _lastResult;
                    }

                    using (var reader = new StreamReader(result.GetResponseStream()))
                    {
                        // Exact, case-sensitive match of the whole body.
                        _lastResult = reader.ReadToEnd().Equals(MsftContents, StringComparison.InvariantCulture);
                        return _lastResult;
                    }
                }
                catch (Exception)
                {
                    _lastResult = false;
                    return _lastResult;
                }
                finally
                {
                    _lastChecked = toCache;
                }
            }
        }

        private static IPHostEntry GetHostEntryAsync(string hostNameOrAddress)
        {
            try
            {
                var getHostEntryAsync = new GetHostEntryHandler(Dns.GetHostEntry);

                var result = getHostEntryAsync.BeginInvoke(hostNameOrAddress, null, null);

                // Waits up to 5000 ms; on timeout the pending lookup is left running and an empty
                // entry is returned, which the caller treats as offline.
                if (result.AsyncWaitHandle.WaitOne(5000, false))
                    return getHostEntryAsync.EndInvoke(result);

                return new IPHostEntry();
            }
            catch (Exception)
            {
                return new IPHostEntry();
            }
        }

        private const string MsftDns = "dns.msftncsi.com";
        private const string MsftIp = "131.107.255.255";
        private const string MsftFile = "http://www.msftncsi.com/ncsi.txt";
        private const string MsftContents = "Microsoft NCSI";
        private const int ValidIntervalSeconds = 60;

        private delegate IPHostEntry GetHostEntryHandler(string hostNameOrAddress);

        private static volatile NetworkListManager _instance = null;
        private static readonly object SyncObject = new object();
    }
}
