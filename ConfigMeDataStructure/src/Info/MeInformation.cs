/*
 * Plain data holder for ME version and provisioning details, with no logic of its own; strings and
 * JEDECList stay null until assigned.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using ConfigUtils;

namespace ConfigMe.DataStructure.Info
{
    [Serializable]
    public class MeInformation
    {
        public string FirmwareVersion { get; set; }
        public UInt32 Sku { get; set; }
        public string MEBxVersion { get; set; }
        public string ProvisioningMode { get; set; }
        public string ProvisioningState { get; set; }
        public string Fqdn { get; set; }
        public string LmsVersion { get; set; }
        public string UnsVersion { get; set; }
        public string MeiVersion { get; set; }
        public string NFTPFirmwareVersion { get; set; }
        public string FITCFirmwareVersion { get; set; }
        /// <summary>
        /// The class never creates this list, so readers must handle null before adding entries.
        /// </summary>
        public List<uint> JEDECList { get; set; }
    }
}
