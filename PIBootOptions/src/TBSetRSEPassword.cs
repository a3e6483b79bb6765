/*
 * Collects a Remote Secure Erase password from the user in a dialog shown through the main thread
 * and sets it on the platform through AMT. Any exception, from connecting, the dialog or the set
 * call, is logged and turns into a false result.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using Intel.Manageability;
using Amt;
using ConfigMe.DataStructure.Entiteis;


namespace PIBootOptions
{
    [TestBlock(Name = "SetRSEPassword", Description = "Set Remote Secure Erase Password via Intel AMT", Manual = true)]
    class TBSetRSEPassword: ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    // Starts empty and is replaced by whatever the dialog reports; the callback
                    // can return it only through this captured variable.
                    string password = "";

                    ThreadContextManager.RunFromMainThread(
                       (EventArgs args) =>
                       {
                           using (RSEPasswordUI RSEPasswordUI = new RSEPasswordUI())
                           {
                               RSEPasswordUI.ShowDialog();
                               password = RSEPasswordUI.RSEPassword;                               
                           }
                       }
                       ,
                       // Invocation parameters
                       new EventArgs<IResultLogger> { arg = logger }
                    );

                    // The value read from the dialog is sent as is.
                    amt.BootControl.SetRSEPassword(password);

                    logger.LogActionAndResult("Setting RSE Password", "Succeeded");
                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is not.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
