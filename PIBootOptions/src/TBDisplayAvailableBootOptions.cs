/*
 * Reads the SUT's boot capabilities over AMT and shows them in a dialog on the main thread, where
 * the user picks a boot source, boot option flags and firmware verbosity. The choices are stored
 * as text in the three string properties. These are cleared first, so a dialog closed without a
 * choice leaves them empty and makes Exec return false.
 */
using System;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;


namespace PIBootOptions
{
	/// <summary>
	/// Display available boot options to the user
	/// </summary>
	[TestBlock(Name = "DisplayAvailableBootOptions", Description = "Display available boot options to the user", Manual = true)]
	internal class TBDisplayAvailableBootOptions : ITestBlock
	{
		private string _testBlockTitle = "Available Boot Options Supported By The SUT";

		[ConfigMember]
		public MeEntity ConfigMeEntity { get; set; }

		[ConfigMember]
		public SystemEntity ConfigSystemEntity { get; set; }

		public string BootOptionFlags { get; set; }

		public string BootSource { get; set; }

		public string FWVerbosity { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			BootCapabilities bootCapabilities;
			// The capabilities are read once, and the AMT instance is disposed before the dialog
			// opens.
			using (var amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
			{
				logger.LogActionAndResult("Creating AMT instance", "Succeeded");
				bootCapabilities = amt.BootControl.BootCapabilities;
			}

			BootSource = String.Empty;
			BootOptionFlags = String.Empty;
			FWVerbosity = String.Empty;
            var platform = ConfigSystemEntity.SystemBlock.PlatformData.Platform;
            var dialog_res = false;
			ThreadContextManager.RunFromMainThread(() =>
					{
							using (var uiDlg = new BootOptionsUI(_testBlockTitle, bootCapabilities, true))
							{
								uiDlg.ShowDialog();
								// Values are copied only when DialogRes is true, and dialog_res
								// carries that outcome out of the lambda.
								if (uiDlg.DialogRes)
								{
									BootSource = uiDlg.GetDesiredootSource().ToString();
									BootOptionFlags = uiDlg.GetDesiredBootOptionFlags().ToString();
									FWVerbosity = uiDlg.GetDesiredFWVerbosity().ToString();
									dialog_res = true;
								}
							}
                    }
				);

			if (!dialog_res)
			{
				logger.LogActionAndResult("Displaying Boot Option to the user", "Failure - user closed the window");
				return false;
			}
			return true;
		}
	}
}
