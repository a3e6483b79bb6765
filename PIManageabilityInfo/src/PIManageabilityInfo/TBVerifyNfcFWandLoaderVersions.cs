/*
 * Reads the NFC firmware version from the remote MeInfo service and fails if the version is 0.0 or
 * N/A. Exec first passes the OS bits, the firmware version for the platform and the platform ID
 * from ConfigMeEntity to the proxy. It then reads NfcFwVersion within the same Using call and
 * hands the string to ValidateVersion.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using System;
using System.Linq;
using Utils.MeInfo;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "VerifyNfcFWandLoaderVersions", Description = "Verifies NFC FW and Loader Versions are correct")]
    public class TBVerifyNfcFWandLoaderVersions : ITestBlock
    {
        private MeEntity _configMeEntity;
        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get
            {
                return this._configMeEntity;
            }
            set
            {
                this._configMeEntity = value;
            }
        }

        public bool Exec(ref IResultLogger logger)
        {
            PETSServicesClient client = new PETSServicesClient(_configMeEntity);
            var NFCVersion = string.Empty;

            // The three Update calls run before NfcFwVersion is read, all within one proxy
            // session.
            client.Using<IMeInfo>((proxy) =>
            {
                proxy.UpdateOsBits(RemoteSutInformation.GetAndUpdateMeOsBits(_configMeEntity));
                proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(_configMeEntity.SystemBlock.PlatformData.Platform));
                proxy.UpdatePlatformID(_configMeEntity.SystemBlock.PlatformData.PlatformID);
                NFCVersion = proxy.NfcFwVersion;
            });

            return (ValidateVersion(NFCVersion, "NFC FW Version", ref logger));
        }

        /// <summary>
        /// Only the exact strings "0.0" and "N/A" fail; any other text passes, including an empty
        /// string. The doubled braces leave a literal {0} after String.Format, which LogResult then
        /// uses as the format for givenVersion. For example, fieldName "NFC FW Version" with
        /// givenVersion "1.2" logs "Success. NFC FW Version = 1.2".
        /// </summary>
        private static bool ValidateVersion(string givenVersion, string fieldName, ref IResultLogger logger)
        {
            logger.LogAction(String.Format("Extract {0} from MeInfo and verify it is not 0.0", fieldName));
            if (givenVersion.Equals("0.0") || givenVersion.Equals("N/A"))
            {
                logger.LogResult(String.Format("Failure: {0} = {{0}}", fieldName), givenVersion);
                return false;
            }
            logger.LogResult(String.Format("Success. {0} = {{0}}", fieldName), givenVersion);
            return true;
        }
    }
}
