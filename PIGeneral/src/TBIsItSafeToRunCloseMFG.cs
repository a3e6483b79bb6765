/*
 * Decides whether "FPT -closemnf" may run and records the decision in the global parameter
 * "RunFPT": "1" allows it, "0" does not. It reads ME info labels through TBGetMEInfoValue, using
 * the configured MeEntity. If "End of Manufacturing Enable" is "No" and "HW Binding" is
 * "Disabled", RunFPT becomes "1" and the check passes. If End of Manufacturing is "Yes", the check
 * passes without setting the flag. Every other outcome, including exceptions, fails.
 */
using System;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils;
using Utils.GlobalParameter;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "IsItSafeToRunCloseMFG", Description = "Check If It Safe To Continue Running Close MFG")]
    class TBIsItSafeToRunCloseMFG : ITestBlock
    {
        private MeEntity _configMeEntity;
        /// <summary>
        /// This entity is handed to TBGetMEInfoValue for every label lookup below.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get
            {
                return _configMeEntity;
            }

            set
            {
                _configMeEntity = value;

            }
        }
        #region ITestBlock Members
        public bool Exec(ref IResultLogger logger)
        {
            // RunFPT is reset to "0" first, so the already-fused path, every failure path and the
            // exception path all leave it at "0".
            GlobalParameterManager.Instance.SetGlobalParameter("RunFPT", "0");
            try
            {
                using (TBGetMEInfoValue tbGetMEInfoValue = new TBGetMEInfoValue())
                {
                    tbGetMEInfoValue.ConfigMeEntity = ConfigMeEntity;
                    tbGetMEInfoValue.Label = "End of Manufacturing Enable";
                    // The return value of Exec is ignored; only LabelValue decides the outcome. A
                    // null LabelValue makes the Equals call throw, and the catch turns that into
                    // false.
                    tbGetMEInfoValue.Exec(ref logger);
                    // The comparisons are exact and case-sensitive, so a value such as "no" falls
                    // through to the parse failure below.
                    if (tbGetMEInfoValue.LabelValue.Equals("No"))
                    {
                        logger.LogActionAndResult("End of Manufacturing Enable Value is NO", "Need to run FPT -closemnf", new string[] { });
                        // The same block instance is reused: Label is changed before the second
                        // Exec, so LabelValue now holds the HW Binding value.
                        tbGetMEInfoValue.Label = "HW Binding";
                        tbGetMEInfoValue.Exec(ref logger);
                        if (tbGetMEInfoValue.LabelValue.Equals("Disabled"))
                        {
                            GlobalParameterManager.Instance.SetGlobalParameter("RunFPT", "1");
                            logger.LogActionAndResult("HW Binding:", "Disabled, continue to run FPT -closemnf ", new string[] { });
                            return true;
                        }
                        else
                        {
                            const string stErrorMessage = "FPT -closemnf is a dangerous process - it will burn the machine fuses with no recovery. Please run Compliance_MeBios_ManufacturingMode package to test ManufacturingMode  ";
                            logger.LogActionAndResult("Failed", stErrorMessage, new string[] { });
                            return false;
                        }                        
                    }
                    else if (tbGetMEInfoValue.LabelValue.Equals("Yes"))
                    {
                        logger.LogActionAndResult("Passed", "No action required, the DUT is already fused.", new string[] { });
                        return true;
                    }
                    // This is reached when End of Manufacturing is neither "No" nor "Yes".
                    logger.LogActionAndResult("Failed", "Failed to Parse End of Manufacturing Enable Value.", new string[] { });
                    return false;
                }
            }
            catch (Exception e)
            {

                logger.LogActionAndResult("Error occured ", e.Message, new string[] { });
                return false;
            }

        }
        #endregion
    }
}
