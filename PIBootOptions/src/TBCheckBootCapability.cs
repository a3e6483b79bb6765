/*
 * Reads the boot capabilities of the management engine named by ConfigMeEntity and reports whether
 * the one named in BootCapability is true, which is also the return value. When it is false and
 * Message is non-empty, Message is either logged or shown in a user dialog, depending on
 * SkipPopup. Any exception is logged and gives false.
 */
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using System;
using System.ComponentModel;
using Utils;
using Utils.ResultsLog;

namespace PIBootOptions
{
    [TestBlock(Name = "CheckBootCapability", Description = "Check boot capability")]
    class TBCheckBootCapability : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public string BootCapability { get; set; }
        public string Message { get; set; }

        public bool SkipPopup { get; set; }

        // Main execution
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                bool result = false;
                using (IAMTInstance AMT = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    BootCapabilities bootCapabilities = new BootCapabilities();
                    bootCapabilities = AMT.BootControl.BootCapabilities;
                    // Reflection picks the public property whose name equals BootCapability
                    // exactly. An unknown name makes GetProperty return null, and a property that
                    // is not bool fails the cast; both end in the catch with false.
                    bool capability = (bool)bootCapabilities.GetType().GetProperty(BootCapability).GetValue(bootCapabilities, null);

                    string capabilityStatus = capability ? "supported" : "not supported";

                    logger.LogActionAndResult("Checking {0} boot capability", "{0} is {1}", BootCapability, capabilityStatus);

                    result = capability ? true : false;
                }
                // This is reached only after a clean read, so a failure that lands in the catch
                // never shows Message.
                if (!result && !string.IsNullOrEmpty(Message))
                {
                    if (SkipPopup)
                    {
                        logger.LogActionAndResult(Message, "Done");
                    } else
                    {
                        UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, Message);
                    }

                }

                return result;
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}
