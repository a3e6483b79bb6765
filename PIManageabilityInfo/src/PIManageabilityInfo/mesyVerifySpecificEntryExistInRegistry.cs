/*
 * Checks on a remote machine that a registry value exists under one of two alternative entry
 * names. Exec builds a service client from the configured MeEntity and runs
 * VerifyEntryExistUnderDeviceId through an IRegistry proxy. It then logs either the found
 * attribute or the error text that the helper built. Each path joins RegistryPath, the entry
 * option, DeviceParametersEntryName and ValueNameUnderDeviceParametersEntry with Path.Combine.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using System.IO;
using System.Linq;
using Utils.RegistryHandler;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "VerifySpecificEntryExistInRegistry", Description = "Verifying ACPI tables registration")]
    class mesyVerifySpecificEntryExistInRegistry : ITestBlock
    {
        #region Members
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public string RegistryPath { get; set; }

        /// <summary>
        /// This name is tried first, and EntryNameOption2 is tried only when the path built from
        /// this one is not found.
        /// </summary>
        public string EntryNameOption1 { get; set; }

        public string EntryNameOption2 { get; set; }

        public string DeviceParametersEntryName { get; set; }

        public string ValueNameUnderDeviceParametersEntry { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Creating remote service in order to read from registry");
            
            RemoteUtils.PETSServicesClient serviceClient = new RemoteUtils.PETSServicesClient(ConfigMeEntity);
            string errorMessage = string.Empty;

            // Stays false unless the callback sets it, so the test fails by default.
            bool res = false;

            serviceClient.Using<IRegistry>(proxy =>
                 {
                     res = VerifyEntryExistUnderDeviceId(ref proxy, out errorMessage);
                 }
                );

            if (res)
            {
                logger.LogActionAndResult("Registry test passed successful", string.Format("The attribute {0} found under the entry {1}", ValueNameUnderDeviceParametersEntry,DeviceParametersEntryName));
            }
            else
            {
                logger.LogActionAndResult("Registry test failed", errorMessage);
            }

            return res;
        }

        private bool VerifyEntryExistUnderDeviceId(ref IRegistry remoteRegistry, out string errorMessage)
        {
            // Path.Combine adds the platform directory separator between segments, so "X", "Y",
            // "Z" and "V" give X\Y\Z\V on Windows. A rooted later segment discards every earlier
            // one.
            bool returnedResult = remoteRegistry.CheckIfEntryExistAtRegistry(Path.Combine(RegistryPath, EntryNameOption1, DeviceParametersEntryName, ValueNameUnderDeviceParametersEntry));
            if (!returnedResult)
            {
                returnedResult = remoteRegistry.CheckIfEntryExistAtRegistry(Path.Combine(RegistryPath, EntryNameOption2, DeviceParametersEntryName, ValueNameUnderDeviceParametersEntry));
            }

            if (!returnedResult)
            {
                // Rebuilds both paths so the message names exactly what was checked.
                errorMessage = "Both Pathes does not exist at registry:\n1) " + Path.Combine(RegistryPath,EntryNameOption1, DeviceParametersEntryName, ValueNameUnderDeviceParametersEntry) + "\n2) " +
                    Path.Combine(RegistryPath, EntryNameOption2, DeviceParametersEntryName, ValueNameUnderDeviceParametersEntry);
                return false;
            }

            // The out parameter has to be assigned on every return, but this null is never logged
            // because Exec logs errorMessage only on failure.
            errorMessage = null;
            return true;
        }
    }
}
