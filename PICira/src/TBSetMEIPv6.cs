/*
 * Asks the operator, through a ChangeSUTIP dialog run on the main thread, for the ME IPv6 address
 * and stores it in MEIPv6 once a ping to it succeeds. A failed ping or an exception shows a
 * message and reopens the dialog, so the prompt repeats until a reachable address is entered or
 * the dialog result is false. Exec reports success only if MEIPv6 is then non-empty, and wraps it
 * in square brackets.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using log4net;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Amt;
using System.Windows.Forms;
using Utils;
using Intel.Management.Wsman;
using PICira.AMTForms;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace PICira
{
	[TestBlock(Name = "SetMEIPv6", Description = "Set ME IPv6 address", Manual = true)]
	class TBSetMEIPv6 : ITestBlock
	{
		private static readonly ILog _logger = LogManager.GetLogger(typeof(TBSetMEIPv6));

		public string MEIPv6 { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			logger.LogAction("Set the ME IPv6 address");
			ChangeIPAddress();
			if (!string.IsNullOrEmpty(MEIPv6))
			{
				logger.LogResult("Set ME IPv6 successfully to " + MEIPv6);
				// Brackets give the form used for IPv6 hosts in URLs, e.g. fe80::1 becomes
				// [fe80::1].
				MEIPv6 = String.Format("[{0}]", MEIPv6);
				return true;
			}
			else
			{
				logger.LogResult("Setting the ME IPv6 Failed");
				return false;
			}

		}

		private void ChangeIPAddress()
		{
			ThreadContextManager.RunFromMainThread(() =>
			{
				using (ChangeSUTIP RequestForm = new ChangeSUTIP(isIPv6: true))
				{
					RequestForm.ChangeMEAddress = true;
					RequestForm.ShowDialog();
					// A false dialog result leaves MEIPv6 unchanged, so a value set before Exec
					// still counts as success.
					if (RequestForm.DialogRsult)
					{
						try
						{
							//check ping
							if (Pinger.SendPing(RequestForm.MEIP))
							{
								MEIPv6 = RequestForm.MEIP;
							}
							else
							{
								UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OKSimpleDialog, "The ME connection is not available, recheck the ME IPv6 address and make sure ME is configured");
								ChangeIPAddress();
							}
						}
						catch (Exception ex)
						{
							_logger.Error(ex);
							UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OKSimpleDialog, ex.Message);
							ChangeIPAddress();
						}
					}
				}
			});
		}
	}
}
