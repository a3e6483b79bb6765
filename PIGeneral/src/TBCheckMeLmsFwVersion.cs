/*
 * Refreshes the ME data on the SUT into the configured entity, logs the LMS, MEI driver and
 * firmware version strings read from it, and passes only when their major.minor values match. On a
 * mismatch it compares the MEI and firmware values to decide which side the log tells the user to
 * update. Any exception, from a missing entity to an unparsable version, is written to the log4net
 * logger and the block returns false.
 */
using Intel.PeTS.TDK;
using System;
using System.Text;
using log4net;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using Amt; 

namespace PIGeneral

{
    [TestBlockAttribute(
	Name = "CheckMELMSFwVersion",
	Description = "Check LMS, MEI Driver, and FW versions to see if they're compatible")]

    class TBCheckMeLmsFwVersion: ITestBlock
    {
        /// <summary>
        /// Exec hands this field to UpdateMeInformation and then reads through the property, which
        /// returns the same reference, so the versions read afterwards come from whatever that call
        /// left in this object.
        /// </summary>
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

                RemoteSutInformation.UpdateMeInformation(_configMeEntity);

                sb = new StringBuilder();
                lmsVersion = ConfigMeEntity.MeBlock.MeInfo.LmsVersion;
                meiVersion = ConfigMeEntity.MeBlock.MeInfo.MeiVersion;
                fwVersion = ConfigMeEntity.MeBlock.MeInfo.FirmwareVersion;

                sb.AppendLine("MEI driver version is :" + meiVersion);
                sb.AppendLine("LMS version is : " + lmsVersion);
                sb.AppendLine("Firmware version is :" + fwVersion);                

                logger.LogResult(sb.ToString());

                // Only the major.minor parts are parsed, e.g. "12.0.45.1234" becomes 12.0 and
                // "11.10" stays apart from "11.1"; a string without a minor part throws and is
                // caught below, returning false.
                Version lms = parseMajorMinor(lmsVersion);
                Version mei = parseMajorMinor(meiVersion);
                Version fw = parseMajorMinor(fwVersion);

                logger.LogAction("Checking if MEI driver LMS and Firmware versions are matched");

                // The three major.minor values must be equal.
                isSuccess = checkVerisonsValidity(lms, mei, fw);

                if (!(isSuccess))
                {
                    // Only MEI and firmware are compared to pick the message; Version compares
                    // major then minor, so 12.0 is greater than 11.8.
                    if (mei > fw)
                    {
                        // A two-part Version prints as "12.0", so the advice reads "12.0.X".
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
                // Logged to log4net, not to the result logger; the parse and lookup failures above
                // happen before isSuccess is set, so those paths return false.
                _logger.Error(e.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// True only when all three major.minor versions are equal.
        /// </summary>
        private bool checkVerisonsValidity(Version versionOfLms, Version versionOfMei, Version versionOfFW)
        {
            // Version's == compares values, so two separately built 12.0 instances are equal.
            return (versionOfLms == versionOfMei && versionOfMei == versionOfFW);
        }

        private static Version parseMajorMinor(string version)
        {
            // "12" has no parts[1] and throws IndexOutOfRangeException, "12.a" throws
            // FormatException, a negative part makes the Version constructor throw, and null input
            // throws on Split.
            string[] parts = version.Split('.');
            return new Version(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        private static ILog _logger = LogManager.GetLogger(typeof(TBCheckMeLmsFwVersion));
    }
}
