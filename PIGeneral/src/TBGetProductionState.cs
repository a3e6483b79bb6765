/*
 * Test block that asks the GEN client through EasyHiManager for the image type and sets
 * IsProduction to the text "true" when the IsProduction node of the reply reads "1", otherwise
 * "false". It fails only if the invoke or the parsing throws. Both production and pre-production
 * results are logged and return true.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using EasyHiWrapper;
using Utils;

namespace PIGeneral
{
    [TestBlock(Name = "GetProductionState", Description = "Check if SUT is Production or Pre-Production")]

    class TBGetProductionState : StoppableTB, ITestBlock
    {
        #region Consts
        const string GEN_GET_IMAGE_TYPE_COMMAND = "GEN_GET_IMAGE_TYPE";
        #endregion

        #region Class Members
        public string IsProduction { get; set; }
        #endregion

        #region Public Methods
        public bool Exec(ref IResultLogger logger)
        {
            using (new EasyHiManager())
            {
                ParseString parser = new ParseString();
                logger.LogAction("Checking if SUT Production or Pre-Production");

                //Invoke
                try
                {
                    string result = EasyHiManager.XmlToString(EasyHiManager.Invoke(HiClient.GEN.ToString(), GEN_GET_IMAGE_TYPE_COMMAND, null /* no input data */));
                    // Any node value other than "1" gives "false". The flag is stored as text, so
                    // the check below converts it back.
                    IsProduction = ((ParseString.GetXMLNodeValue(result, "IsProduction", 0) == "1") ? "true" : "false");
                }
                catch (Exception e)
                {
                    logger.LogResult(e.Message);
                    // On failure IsProduction keeps whatever value it held before this call.
                    return false;
                }

                if (Convert.ToBoolean(IsProduction))
                    logger.LogResult("SUT is Production");                     
                else
                    logger.LogResult("SUT is Pre-Production");

                
                

                                                 
                // Success only means that the image type was read, not that the system is a
                // production system.
                return true;
            }

        }
        #endregion
    }
}
