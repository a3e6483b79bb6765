using Intel.PeTS.TDK;
using System;
using System.Text;
using log4net;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using Amt; 

namespace PIGeneral

{
    /// <summary>
    /// Reads the MEI driver, LMS and firmware versions of the SUT and passes only when their
    /// major.minor parts agree.
    /// </summary>
    [TestBlockAttribute(
	Name = "CheckMELMSFwVersion",
	Description = "Check LMS, MEI Driver, and FW versions to see if they're compatible")]

    class TBCheckMeLmsFwVersion: ITestBlock
    {
        private MeEntity _configMeEntity;
        private string lmsVersion, meiVersion, fwVersion;
        private StringBuilder sb;

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }

        bool ITestBlock.Exec(ref Utils.ResultsLog.IResultLogger logger)
        {

            bool isSuccess = false;
            try
            {
                logger.LogAction("Getting MEI driver, LMS and Firmware versions from the SUT... ");

                // Refreshes the entity's ME info from the SUT; the version strings below are read
                // after this call.
                RemoteSutInformation.UpdateMeInformation(_configMeEntity);

                sb = new StringBuilder();
                lmsVersion = ConfigMeEntity.MeBlock.MeInfo.LmsVersion;
                meiVersion = ConfigMeEntity.MeBlock.MeInfo.MeiVersion;
                fwVersion = ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion;

                sb.AppendLine("MEI driver version is :" + meiVersion);
                sb.AppendLine("LMS version is : " + lmsVersion);
                sb.AppendLine("Firmware version is :" + fwVersion);                

                logger.LogResult(sb.ToString());

                // Only the first four characters are parsed, e.g. "12.0.45.1234" becomes 12.0; a
                // shorter string throws and is caught below, returning false.
                double lms = double.Parse(lmsVersion.Substring(0, 4));
                double mei = double.Parse(meiVersion.Substring(0, 4));
                double fw = double.Parse(fwVersion.Substring(0, 4));

                logger.LogAction("Checking if MEI driver LMS and Firmware versions are matched");

                // The three values are compared as formatted strings, so 12.0 and 12 both format
                // as "12" and count as equal.
                isSuccess = checkVerisonsValidity(lms, mei, fw);

                if (!(isSuccess))
                {
                    // Only the MEI and firmware values pick the message; when those two agree but
                    // LMS differs, no FAIL line is logged, though the block still fails.
                    if (mei > fw)
                    {
                        logger.LogResult("FAIL: " + "Versions are not compatible,  " + String.Format("MEi driver and LMS versions are newer than the firmware version, Please update the Firmware to the version:{0}", mei + ".X"));

                    }

                    else if (fw > mei)
                    {
                        logger.LogResult("FAIL: " + "Versions are not compatible,  " + String.Format("MEI driver and LMS versions are older than the Firmware version, Please update them to the version:{0}", fw + ".X"));

                    }

                    isSuccess = false;
                    return isSuccess;

                }
                else
                {
                    logger.LogResult("PASS: " + "MEI driver, LMS and Firwmare versions are compatible.");
                }
                isSuccess = true;
                return isSuccess;
            }


            catch (Exception e)
            {
                // Exceptions are logged to the class logger, not the result logger, and Exec
                // returns false.
                _logger.Error(e.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// True only when all three versions format to the same string.
        /// </summary>
        private bool checkVerisonsValidity(double versionOfLms, double versionOfMei, double versionOfFW)
        {
            return (versionOfLms.ToString() == versionOfMei.ToString() && versionOfMei.ToString() == versionOfFW.ToString());
        }

        private static ILog _logger = LogManager.GetLogger(typeof(TBCheckMeLmsFwVersion));
    }
}
