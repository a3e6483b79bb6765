/*
 * Checks that the platform's boot options read back through AMT include the NoBoot flag and
 * reports the check as passed or failed. Errors while connecting or reading are logged and give
 * false instead of propagating.
 */
using System; 
using Intel.PeTS.TDK; 
using System.Linq;
using Intel.Manageability;
using Utils;
using Utils.ResultsLog;
using Amt;
using Amt.PETEvents;
using Intel.Manageability.Exceptions;
using Intel.Manageability.BootControl;
using ConfigMe.DataStructure.Entiteis;


namespace PIBootOptions
{
    [TestBlock(Name = "VerifyBootOptionsCleared", Description = "Verify boot options are cleared via AMT")]
    class TBVerifyBootOptionsCleared : Intel.PeTS.TDK.StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {

            // Starts at the enum default and is filled by GetCurrentSettings through the ref
            // argument.
            BootOptionsFlags bootOptionsRead = default(BootOptionsFlags);

            try
            {

                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                    amt.BootControl.GetCurrentSettings(ref bootOptionsRead);
                   
                }

                // The test compares names as text: the flags value is turned into a string and
                // searched for the NoBoot name, so a combined value whose text lists NoBoot among
                // other flags also passes.
                if (bootOptionsRead.ToString().Contains(BootOptionsFlags.NoBoot.ToString()))
                {
                    logger.LogActionAndResult("Verifying boot options have been cleared", "Succeeded");
                    return true;

                }
                else
                {
                    logger.LogActionAndResult("Verifying boot options have been cleared", "Failed, boot options are not cleared as expected, Current Boot Options are: {0}", bootOptionsRead);
                    return false;

                }
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;

            }
        }
    }
}
