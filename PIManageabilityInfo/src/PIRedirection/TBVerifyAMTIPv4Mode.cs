/*
 * Checks that the engine's IPv4 configuration mode matches the ConfigMode property, reading it
 * through an AMT instance built from the configured MeBlock connection. Exec returns true on a
 * match and false on a mismatch. On any exception it logs the error and returns false.
 */
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.NetworkAdmin;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIRedirection
{
    [TestBlock(Name = "VerifyAMTIPv4Mode",
              Description = "Verify AMT IPv4 Configuration Mode")]
    class TBVerifyAMTIPv4Mode : StoppableTB, ITestBlock
    {
        #region Config Members

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        
        #endregion
        #region Properties

        public string ConfigMode { get; set; }

        #endregion
        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    IPv4Settings amtIPv4Settings = amt.Config.NetworkAdmin.GetIPv4Settings();
                    
                    string ipv4ConfigMode = amtIPv4Settings.IPv4ConfigMode.ToString();
                    // The enum name is compared with ConfigMode as an exact, case-sensitive
                    // string, so ConfigMode must be spelled exactly like the enum member name.
                    if (ipv4ConfigMode == ConfigMode)
                    {
                        logger.LogActionAndResult("Verifying AMT IPv4 configuration mode is {0}", "Succeeded", ConfigMode);
                        return true;
                    }
                    else
                    {
                        // The format arguments are shared: {0} in the action text takes
                        // ConfigMode, and {1} in the result text takes the actual mode.
                        logger.LogActionAndResult("Verifying AMT IPv4 configuration mode is {0}", "failed, current AMT IPv4 configuration mode is {1}", ConfigMode, ipv4ConfigMode);
                        return false;
                    }                    
                }
            }
            catch (System.Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        } 

        #endregion
    }
}
