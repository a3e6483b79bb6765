using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using AMT_SW_GUI;
using log4net;
using Utils;
using ConfigCore.DataStructure.Entiteis;
using static Utils.Network;
using Utils.MeInfo;
using RemoteUtils;

namespace ConfigGuiUtils
{
	public static class GuiNetwork
	{
		private const string CHECK_CONNECTIVITY = "Connecting to the Platform and retrieving information...";
		private const string NO_ME_INFO = "Unable to retrieve SUT Information";

		private static readonly ILog _debugLog = LogManager.GetLogger(typeof(GuiNetwork)); 
		private static readonly BackgroundWorker BackgroundWorkerConnecting = new BackgroundWorker();
		private delegate void RunBackgroundWorkerDelegate(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
		private delegate DialogResult RefreshFormCallback(object obj, UserDialogEventArgs args);
		private static Form _form;

		/// <summary>
		/// Retrieve the remote MAC address using the IP.
		/// </summary>
		/// <param name="ip">Remote IP</param>
        /// <param name="macAddr">If fails will return Empty</param>
        /// <param name="remoteInterface">Remote interface to test</param>
		/// <returns>true if succeed, false otherwise.</returns>
		public static bool RetrieveMac(string ip, ref string macAddr, NetworkInterface remoteInterface)
		{
            // Cleared first so every false return leaves macAddr empty.
            macAddr = String.Empty;
            if (IPUtility.IsInvalidIPAddress(ip))
            {
                MessageManager.ShowMessage("Missing Data: IP address is invalid!", "Retrieving MAC Address");
                return false;
            }

			try
			{
                ip = ResolveIp(ip);
				macAddr = MacAddress.GetMacFromIP(IPAddress.Parse(ip)).ToString();
			}
            catch(Exception ex)
            {
                macAddr = String.Empty;
				MessageManager.ShowMessage("Retrieving " + remoteInterface.ToString() + " MAC Address: " + ex.Message + "\n", "Retrieving MAC Address Failure");
                return false;
            }
            return true;
		}

        /// <summary>
        /// Checks the passed ip to see if it is a loopback address
        /// Loopback not recognized by ui functions so resolve
        /// to the IP4 address of the local host.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns>Resolved address (IPString)</returns>
        private static string ResolveIp(string ip)
        {
            // IPAddress.Parse throws on a malformed string; RetrieveMac validates first and
            // catches any exception from here.
            if (IPAddress.IsLoopback(IPAddress.Parse(ip)))
            {
                IPHostEntry ipHostEntry = Dns.GetHostEntry(ip);
                if (ipHostEntry.AddressList.Length > 0)
                {
                    // If it is IPv6, just return the loop back address
                    IPAddress matchIp4Address = Array.Find(ipHostEntry.AddressList,
                        delegate (IPAddress address) { return address.AddressFamily == AddressFamily.InterNetwork; }
                       );

                    if (matchIp4Address != null)
                    {
                        ip = matchIp4Address.ToString();
                    }
                }
            }
            return ip;
        }

		/// <summary>
		/// Static constructor. This is where we initialize the BackgroundWorker.
		/// </summary>
		static GuiNetwork()
		{
			BackgroundWorkerConnecting.WorkerSupportsCancellation = true;
			BackgroundWorkerConnecting.DoWork += BackgroundWorkerConnectingDoWork;
			BackgroundWorkerConnecting.RunWorkerCompleted += BackgroundWorkerConnectingRunWorkerCompleted;
		}

		/// <summary>
		/// This function calls the backgroundworker which will make the appropriate request(s).
		/// </summary>
		/// <param name="entity">Entity that needs to be checked for connectivity.</param>
		/// <param name="form">The calling Form</param>
		/// <param name="type">The kind of connectivity test to run</param>
		/// <returns>true if the test passed or was not run, false otherwise</returns>
		public static bool TestConnectivity(GenericEntity entity, Form form, TestConnectivityType type)
		{
			if (form == null)
				throw new ArgumentNullException("form");

			// Stored statically so the completion handler, which runs with no reference to the
			// caller, can marshal back to this form.
			_form = form;

			if (entity == null)
			{
				MessageManager.ShowWarningMessage("No available SUT is existing for this item", "Warning", MessageBoxButtons.OK, _form);
				_form.Refresh();				
				return false;
			}
			//create BackgroundWorker
			RunBackgroundWorkerDelegate runBackgroundWorkerDelegate = RunBackgroundWorker;
			var connectingWork = new ConnectingWork
			{
				Sut = entity,
				LocalAgentRes = new LocalAgentRes()
			};
            
			var handleArg = new object[] { connectingWork, type };
			using (var progressWindow = new ProgressWindow(runBackgroundWorkerDelegate, handleArg, "Checking OS connectivity", CHECK_CONNECTIVITY, true, false))
			{
				progressWindow.Owner = form;
				progressWindow.ShowDialog();
			}
            bool result = false;
            // A canceled run skips the results dialog and falls to the else branch, so canceling
            // returns true, the same as an unknown type.
            if (type == TestConnectivityType.LocalAgent && connectingWork.Result != ConnectingResult.Cancel)
            {
                using (var ConnTest = new LocalConnectivityRes())
                {
                    ConnTest.SetData(connectingWork.LocalAgentRes.PingLANHostRes, 
								connectingWork.LocalAgentRes.PingWLANHostRes,
                                connectingWork.LocalAgentRes.ShowPingLANHostRes,
                                connectingWork.LocalAgentRes.ShowPingWLANHostRes,
                                connectingWork.LocalAgentRes.AgentMeConnectivity,
                                connectingWork.LocalAgentRes.VersionMatch,
                                true);
                    ConnTest.ShowDialog();
					// Passes only when at least one interface answered the ping and the agent both
					// replied and reported the same version as this tool.
					result = (connectingWork.LocalAgentRes.PingLANHostRes || connectingWork.LocalAgentRes.PingWLANHostRes) 
						&& connectingWork.LocalAgentRes.AgentMeConnectivity 
						&& connectingWork.LocalAgentRes.VersionMatch;
                } 
            }
            else if (type == TestConnectivityType.Android && connectingWork.Result != ConnectingResult.Cancel)
            {
                using (var ConnTest = new LocalConnectivityRes())
                {
                    // For Android the ping results are passed again in place of the show flags, so
                    // both interface rows are shown whether or not an address was found.
                    ConnTest.SetData(connectingWork.LocalAgentRes.PingLANHostRes, 
								connectingWork.LocalAgentRes.PingWLANHostRes, 
								connectingWork.LocalAgentRes.PingLANHostRes, 
								connectingWork.LocalAgentRes.PingWLANHostRes, 
                                connectingWork.LocalAgentRes.AgentMeConnectivity,
                                connectingWork.LocalAgentRes.VersionMatch,
                                false);
                    ConnTest.ShowDialog();
					result = (connectingWork.LocalAgentRes.PingLANHostRes || connectingWork.LocalAgentRes.PingWLANHostRes)
						&& connectingWork.LocalAgentRes.AgentMeConnectivity
						&& connectingWork.LocalAgentRes.VersionMatch;
                }

            }
            else
            {
                return true;
            }
            return result;
		}

		/// <summary>
		/// This method is where we'll call BackgroundWorkerConnecting, which will make a request to the Platform through the LocalAgent.
		/// </summary>
		/// <param name="worker">BackgroundWorker object.</param>
		/// <param name="e">DoWorkEventArgs</param>
		/// <param name="obj">Arguments passed to BackgroundWorkerConnecting.</param>
		private static void RunBackgroundWorker(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
		{
			// The worker is a single static instance shared by all calls, so a new run waits for
			// the previous one to finish before starting.
			while (BackgroundWorkerConnecting.IsBusy)
			{
				Thread.Sleep(1000);
			}

			//start the background worker
			BackgroundWorkerConnecting.RunWorkerAsync(obj);

			//cancellation loop
			while (true)
			{
				if (worker.CancellationPending)
				{
					//cancel the background worker
					e.Cancel = true;
					// CancelAsync only sets CancellationPending; the test code polls it between
					// steps, so a ping or agent call already under way still runs to its end.
					BackgroundWorkerConnecting.CancelAsync();
					// The worker is disposed here yet stays static, so later runs reuse this same
					// instance.
					BackgroundWorkerConnecting.Dispose();
					break;
				}
				// Polls every 700 ms, so the progress window may stay open up to that long after
				// the work completes.
				if (!BackgroundWorkerConnecting.IsBusy)
				{
					break;
				}
				Thread.Sleep(700);
			}
			return;
		}

		private static void TestLocalAgentConnectivity(object obj, DoWorkEventArgs e, BackgroundWorker worker)
		{
			var connectingWork = (ConnectingWork)obj;
			// Starts as Cancel so an early return, such as a missing SUT, leaves Cancel; only a
			// run that reaches the end sets Pass or Fail.
			connectingWork.Result = ConnectingResult.Cancel;
			var sut = connectingWork.Sut;

			if (sut == null)
			{
				MessageManager.ShowWarningMessage("No available SUT is existing for this item", "Warning", MessageBoxButtons.OK);
				return;
			}
			NetworkDetails lanInterface = null;
			NetworkDetails wlanInterface = null;
			try
			{
				var systemBlock = sut.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
				if (systemBlock != null)
				{
					lanInterface = systemBlock.OsData.HostNetworks.Find(NetworkInterface.LAN);
					wlanInterface = systemBlock.OsData.HostNetworks.Find(NetworkInterface.WLAN);
				}

				if (lanInterface != null)
				{				
					connectingWork.LocalAgentRes.PingLANHostRes = Pinger.SendPing(lanInterface.Address);
					connectingWork.LocalAgentRes.ShowPingLANHostRes = true;
				}

				if (wlanInterface != null)
				{					
					connectingWork.LocalAgentRes.PingWLANHostRes = Pinger.SendPing(wlanInterface.Address);
					connectingWork.LocalAgentRes.ShowPingWLANHostRes = true;
				}
			}
			catch (Exception)
			{
				// An exception while pinging clears only the agent flags and marks Fail; ping
				// results already written are kept.
				ResetValues(connectingWork);
			}

			

			// cancel request
			if (worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}

			try
			{
				// The agent is queried only when a ping succeeded; otherwise VersionMatch and
				// AgentMeConnectivity keep their defaults of false.
				if (connectingWork.LocalAgentRes.PingLANHostRes || connectingWork.LocalAgentRes.PingWLANHostRes)
				{
					 
					// get remote MEInfo
					var host = string.Empty;
					// Prefers the LAN address when its ping passed; otherwise falls back to the
					// WLAN address even if only LAN exists, in which case host stays empty.
					if (connectingWork.LocalAgentRes.PingLANHostRes && lanInterface != null)
					{
						host =  lanInterface.Address;
					}
					else if (wlanInterface != null)
					{
						host =  wlanInterface.Address;
					}
                
					PETSServicesClient proxy = new PETSServicesClient(sut, null, host);
					string agentVersion = string.Empty;
					proxy.Using<IMeInfo>(delegate(IMeInfo proxy2)
					{
						agentVersion = proxy2.AgentVersion;
					});
				
					// compare the agent version with the local version
					string tmpAgentVer = AssemblyVersionAndPath.GetVersion();
					// Compares the agent's version string with this assembly's version exactly, so
					// a formatting difference counts as a mismatch.
					connectingWork.LocalAgentRes.VersionMatch = tmpAgentVer.Equals(agentVersion);
					// An empty or null version from the agent means no usable reply, so
					// connectivity is reported as failed.
					connectingWork.LocalAgentRes.AgentMeConnectivity =
						!string.IsNullOrEmpty(agentVersion);
				}
			}
			catch (Exception)
			{
				ResetValues(connectingWork);
			}

			// cancel request
			if (worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}
			// Fail covers both an unreachable host and a reachable host whose agent is silent or
			// has another version.
			if (connectingWork.LocalAgentRes.PingLANHostRes || connectingWork.LocalAgentRes.PingWLANHostRes)
				if (connectingWork.LocalAgentRes.AgentMeConnectivity && connectingWork.LocalAgentRes.VersionMatch)
					connectingWork.Result = ConnectingResult.Pass;
				else
					connectingWork.Result = ConnectingResult.Fail;
			else
				connectingWork.Result = ConnectingResult.Fail;
		}
		private static void ResetValues(ConnectingWork workObj)
		{
			workObj.LocalAgentRes.VersionMatch = false;
			workObj.LocalAgentRes.AgentMeConnectivity = false;
			workObj.Result = ConnectingResult.Fail;
		}


		
		/// <summary>
		/// This method runs on the background worker and performs the requested
		/// connectivity test against the Platform.
		/// </summary>
		private static void BackgroundWorkerConnectingDoWork(object sender, DoWorkEventArgs e)
		{        
			#region DoWork
			// evaluate arguments and create needed objects
			var connectingWork = (ConnectingWork)((object[])e.Argument)[0];
			var type = (TestConnectivityType)((object[])e.Argument)[1];

			// cancel request
			if (BackgroundWorkerConnecting.CancellationPending)
			{
				e.Cancel = true;
				return;
			}

			try
			{ 
				// cancel request
				if (BackgroundWorkerConnecting.CancellationPending)
				{
					e.Cancel = true;
					return;
				}

				// get platform info
				switch (type)
				{
				case TestConnectivityType.LocalAgent:
					TestLocalAgentConnectivity(connectingWork, e, BackgroundWorkerConnecting);
					break;
				// No test runs for Android, so all results keep their defaults and the dialog
				// shows every check as failed.
				case TestConnectivityType.Android:
                    break;
				}
				// cancel request
				if (BackgroundWorkerConnecting.CancellationPending)
				{
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				if (_debugLog.IsErrorEnabled)
				{
					_debugLog.ErrorFormat("Unable to get MeInfo: {0}, {1}", ex.Message, ex.Source);
					_debugLog.ErrorFormat("StackTrace: {0}", ex.StackTrace);
				}
				// Any exception from the test lands here; the results are still returned through
				// e.Result in the finally block.
				connectingWork.MeInfo = NO_ME_INFO;
			}
			finally
			{
				// Set in finally so the caller's ConnectingWork gets its result on every path,
				// including cancellation.
				e.Result = new object[] { connectingWork, type };
				// cancel request
				if (BackgroundWorkerConnecting.CancellationPending)
				{
					e.Cancel = true;
				}
			}
			#endregion
		}

		/// <summary>
		/// This method is called when the background worker finished processing the Network task as 
		/// described in the method BackgroundWorkerConnectingDoWork. This means either the Connectivity test
		/// successfully finished, the test failed or the user cancelled the request. This method is
		/// responsible for evaluating the results of the Connectivity test and determine the specific
		/// response to the user.
		/// </summary>
		private static void BackgroundWorkerConnectingRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (_form != null)
			{
				// RunWorkerCompleted can be raised off the UI thread since the worker is started
				// from the progress window's worker thread, so it re-enters itself on the form's
				// thread.
				if (_form.InvokeRequired)
				{
					_form.Invoke((MethodInvoker)delegate
					{
						BackgroundWorkerConnectingRunWorkerCompleted(sender, e);
					});
					return;

				}
				// cancel request
				if ((e.Cancelled) || (BackgroundWorkerConnecting.CancellationPending))
				{
					return;
				}

				// response to error
				if (e.Error != null)
				{
					MessageManager.ShowErrorMessage("An error ocuured during the check connectivity operation", "Error", _form);
					_form.Refresh();
					return;
				}
                _form.Cursor = Cursors.Default;
                _form.Refresh();
			} 
		}
	}

	public class ConnectingWork
	{
		public string Fqdn;
		public string MeInfo;
		public ConnectingResult Result;
		public LocalAgentRes LocalAgentRes;
		public GenericEntity Sut;


	}

	public class LocalAgentRes
	{
		public bool PingLANHostRes;
		public bool PingWLANHostRes;
		public bool ShowPingLANHostRes;
		public bool ShowPingWLANHostRes;
		public bool AgentMeConnectivity;
		public bool VersionMatch;

	}

	/// <summary>
	/// TestConnectivity reads only Cancel; Pass and Fail are set but the boolean result is computed
	/// from the flags.
	/// </summary>
	public enum ConnectingResult
	{
		Pass,
		Fail,
		DiagestFail,
		Cancel
	}
	public enum TestConnectivityType
	{
		LocalAgent,
		Android,
        None,

		// The names the OS credential pages (004) pass for the same tests.
		Service = LocalAgent,
		WebServiceKwgAgent = LocalAgent,
		AndroidService = Android,
		Http = Android
	}
}
