/*
 * Checks that serial-over-LAN and IDE redirection can be enabled on the machine, then puts each
 * interface back in the state it found. Exec records both interface states before opening the
 * listeners. It then switches off only the interfaces that were off at the start. Any exception is
 * logged with its message and makes Exec return false.
 */
using System;
using System.Windows.Forms;

using TDK = Intel.PeTS.TDK;
using log4net;

using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;
using Amt;

namespace PIRedirection
{
    [TDK.TestBlock(Name = "VerifySolIderEnabled", Description = "")]
    internal class TBVerifySolIderEnabled : TDK.ITestBlock
	{
        [TDK.ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			try
			{
                using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
				{
					// current state
                    var currentSOLEnabledState = ((Intel.Manageability.Redirection.IRedirectionAdmin)amtInstance.RedirectionSOL).GetInterfaceState();
                    // Both states must be read before OpenListeners, because after it they would
                    // no longer show the starting state.
                    var currentIDEREnabledState = ((Intel.Manageability.Redirection.IRedirectionAdmin)amtInstance.RedirectionIDER).GetInterfaceState();

					// Opening the listeners enables both interfaces; failure throws and fails the
					// check.
					RedirectionTerminal.OpenListeners(amtInstance);

					logger.LogActionAndResult("Verifying SOL and IDER are enabled by trying to enable their interface state", "Success");

					// revert back to original state
					logger.LogAction("Return interfaces to their initial state");
                    // Only interfaces that were off before are switched back off. Ones that were
                    // already on stay on.
                    if (!currentSOLEnabledState)
                        ((Intel.Manageability.Redirection.IRedirectionAdmin)amtInstance.RedirectionSOL).SetInterfaceState(false);
                    if (!currentIDEREnabledState)
                        ((Intel.Manageability.Redirection.IRedirectionAdmin)amtInstance.RedirectionIDER).SetInterfaceState(false);

					logger.LogResult("Success");
				}
			}
			catch (Exception exception)
			{
				// An exception while restoring the states also lands here, so the interfaces can
				// stay enabled while the check reports failure.
				logger.LogActionAndResult("Failed", "error details: {0}", exception.Message);
				return false;
			}

			return true;
		}
	}
}
