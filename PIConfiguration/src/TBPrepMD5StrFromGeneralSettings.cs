/*
 * Joins the default ME user's name, the AMT digest realm and that user's password into one
 * colon-separated string and publishes it in StrForMD5. An earlier step must already have set
 * AMTDigestRealm. The credentials come from ConfigMeEntity and are held in the private properties
 * only during Exec.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;

namespace PIConfiguration
{
    [TestBlock(Name = "PrepMD5StrFromGeneralSettings", Description = "Prepare MD5 String From General Settings")]
    class TBPrepMD5StrFromGeneralSettings : ITestBlock
    {
        private string NetworkUser { get; set; }

        private string NetworkUserPassword { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public string AMTDigestRealm { get; set; }

        public string StrForMD5 { get; set; }

        /// <summary>
        /// Build the "user:realm:password" string from the digest realm and the default ME user.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Trying to extract DigestRealm.");
            // A missing realm means the steps ran in the wrong order, so it throws. Missing
            // credentials, checked below, only make the step return false.
            if (string.IsNullOrEmpty(AMTDigestRealm))
            {
                throw new Exception("GetAmtGeneralSettings Step must run before this Step.");
            }
            logger.LogResult("Success.");

            logger.LogAction("Trying to get username and password.");
            NetworkUser = ConfigMeEntity.MeBlock.MeUsers.DefaultUser.UserName;
            NetworkUserPassword = ConfigMeEntity.MeBlock.MeUsers.DefaultUser.Password;
            if (string.IsNullOrEmpty(NetworkUser) || string.IsNullOrEmpty(NetworkUserPassword))
            {
                logger.LogResult("Failed - username or password can't be null.");
                return false;
            }
            logger.LogResult("Success.");

            logger.LogAction("Creating string for MD5.");
            // Example: user u, realm R and password p give "u:R:p". Nothing is escaped, so a colon
            // inside any part stays in the result as it is.
            StrForMD5 = string.Concat(NetworkUser, ":", AMTDigestRealm, ":", NetworkUserPassword);
            logger.LogResult("Success.");
            return true;
        }
    }
}
