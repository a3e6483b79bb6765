/*
 * Clears the boot options held by the management engine named by ConfigMeEntity. It returns true
 * once the connection is made, the clear call returns and the instance is disposed; any exception
 * from connecting or clearing is logged with its message and gives false.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using Amt;
using System;
using System.ComponentModel;
using Utils.ResultsLog;

namespace PIBootOptions
{
    [TestBlock(Name = "ClearBootOptions", Description = "Clear Boot Options via AMT")]
    class TBClearBootOptions : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        // Main execution
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMT = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                     logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    AMT.BootControl.ClearBootOptions();
                    logger.LogActionAndResult("Clearing boot Options", "Succeeded");
                }
                // Reached only after the using block has disposed the connection.
                return true;
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}
