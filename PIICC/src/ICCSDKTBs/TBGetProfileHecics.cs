/*
 * Reads the active ICC profile over the HECI host interface and publishes its base and name
 * through output properties. The response status is checked first. On success, the reported active
 * index selects one entry of the profile descriptor table, and that entry's byte fields are
 * decoded to strings. Any exception raised on the way is logged and turned into a false result.
 */
using System;
using System.Text;
using lanmeNia;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIICC.ICCSDKTBs
{
    /// <summary>
    /// Get the Icc Profile Active
    /// </summary>
    [TestBlock(Name = "GetProfileHecics", Description = "Returns the name of the active ICC profile")]
    public class TBGetProfileHecics : ITestBlock
    {
        #region Properties
        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// test output - Profile active
        /// </summary>
        public string ActiveProfileName { set; get; }

        public string ActiveProfileBase { set; get; }

        public string TestApplicableProfile { set; get; }

        #endregion Properties

        /// <summary>
        /// Returns false when the reported status is not success; in that case the status is
        /// logged and the output properties keep their earlier values.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            UtilsICC.ICC.ICCUtils iccUtils = new UtilsICC.ICC.ICCUtils();

            try
            {
                lanmeNia.ICCClientMessages.GET_Profile_RESPONSE goodMessage = HeciHostIF.ICC_Get_Profile();
                uint Length = goodMessage.GetMessageLength();

                if (goodMessage.Header.Status == ICCClientMessages.ICC_STATUS.SUCCESS)
                {
                    // An index outside the descriptor table throws, and the catch block below
                    // turns that into a false result.
                    int entro = goodMessage.CurrentlyActiveProfileIndex.IccProfileId;
                    // TrimEnd removes trailing NUL characters left from the byte field, so bytes
                    // 'A','B',0,0 give "AB".
                    ActiveProfileBase = Encoding.Default.GetString(goodMessage.IccProfileDesc[entro].IccProfileBase).TrimEnd('\0');
                    ActiveProfileName = Encoding.Default.GetString(goodMessage.IccProfileDesc[entro].IccProfileName).TrimEnd('\0');

                    // Placeholder {0} is the index, {1} is the base (labelled as type) and {2} is
                    // the name.
                    logger.LogActionAndResult("Running get active profile", "Status is success. \nProfile Index= {0}, Profile Type= {1},Profile Name= {2}", new object[] { entro, ActiveProfileBase, ActiveProfileName });
                }
                else
                {
                    logger.LogActionAndResult("Running get active profile", "Status is not success: " + goodMessage.Header.Status);
                    return false;
                }
            }
            catch (Exception exc)
            {
                string m_errorMessage = exc.Message;
                // If an action is already pending in the logger, only the result is added to it;
                // otherwise the error is written with its own action line.
                if (logger.WaitingAction)
                {
                    logger.LogResult(m_errorMessage);
                }
                else
                {
                    logger.LogActionAndResult("Error while getting the active ICC profile", m_errorMessage);
                }
                return false;
            }

            return true;
        }
    }
}
