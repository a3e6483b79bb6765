/*
 * Holds the CIM class names and instance selectors for AMT WS-Man queries. GetQueryString joins a
 * class name and an optional selector into a "SELECT * FROM ... WHERE ..." query that callers pass
 * to a WS-Man connection's NewReference or ExecQuery. Classes that have no key constant, such as
 * AMT_PublicKeyCertificate and AMT_TLSCredentialContext, are queried without a WHERE clause, which
 * enumerates every instance.
 */
using System;
using System.Linq;
using Intel.Manageability.WSManagement;
using Intel.Management.Wsman;

namespace Amt
{
    /// <summary>
    /// This class is specific for CIM classes, and is helping in creating MEInfo &amp; in the event logs service
    /// </summary>
    public static class CimClassesUtils
    {
        //AMT General Settings
        //AMT_GeneralSettings
        public const string AMT_GENERAL_SETTINGS_NAME = "AMT_GeneralSettings";
        /// <summary>
        /// Each _KEY constant is a complete WHERE fragment in the form Property='value'. The quoted
        /// text goes into the query unchanged, so its spelling, spacing and the "(r)" mark decide
        /// which instance is selected.
        /// </summary>
        public const string AMT_GENERAL_SETTINGS_KEY = "InstanceID='Intel(r) AMT: General Settings'";

        //IPS_HostBasedSetupService
        public const string IPS_HOST_BASED_SETUP_SERVICE_NAME = "IPS_HostBasedSetupService";
        /// <summary>
        /// Service classes here are selected by Name and setting-data classes by InstanceID. The
        /// property is fixed in each constant, and GetQueryString does not choose it.
        /// </summary>
        public const string IPS_HOST_BASED_SETUP_SERVICE_KEY = "Name='Intel(r) AMT Host Based Setup Service'";

        //AMT_TimeSynchronizationService
        public const string AMT_TIME_SYNCHRONIZATION_SERVICE_NAME = "AMT_TimeSynchronizationService";
        public const string AMT_TIME_SYNCHRONIZATION_SERVICE_KEY = "Name='Intel(r) AMT Time Synchronization Service'";

        //IPS_HostBootReason
        public const string IPS_HOST_BOOT_REASON_NAME = "IPS_HostBootReason";
        public const string IPS_HOST_BOOT_REASON_KEY = "InstanceID='Intel(r) AMT:Host Boot Reason'";

        //AMT_TLSSettingData:802.3 TLS Settings
        public const string AMT_TLS_SETTING_DATA_NAME = "AMT_TLSSettingData";
        /// <summary>
        /// TLSEnablement.SetTlsSettingsData uses this selector to pick the wired 802.3 TLS settings
        /// instance of AMT_TLSSettingData.
        /// </summary>
        public const string AMT_TLS_SETTING_DATA_802_3_KEY = " InstanceID='Intel(r) AMT 802.3 TLS Settings'";

        //AMT_SetupAndConfigurationService
        public const string AMT_SETUP_AND_CONFIGURATION_SERVICE_NAME = "AMT_SetupAndConfigurationService";
        /// <summary>
        /// TLSEnablement.CommitChanges invokes the CommitChanges method on the instance this
        /// selector picks.
        /// </summary>
        public const string AMT_SETUP_AND_CONFIGURATION_SERVICE_KEY = "Name='Intel(r) AMT Setup and Configuration Service'";

        //AMT_PublicKeyCertificate
        public const string AMT_PUBLIC_KEY_CERTIFICATE_NAME = "AMT_PublicKeyCertificate";

        // AMT_TLSProtocolEndpointCollection
        public const string AMT_TLS_PROTOCOL_ENDPOINT_COLLECTION_NAME = "AMT_TLSProtocolEndpointCollection";
        /// <summary>
        /// TLSEnablement uses this single collection instance as the ElementProvidingContext of a
        /// new TLS credential context.
        /// </summary>
        public const string AMT_TLS_PROTOCOL_ENDPOINT_COLLECTION_KEY = "ElementName='TLSProtocolEndpoint Instances Collection'";

        //CIM_PowerManagementCapabilities
        public const string CIM_POWER_MANAGEMENT_CAPABILITIES_NAME = "CIM_PowerManagementCapabilities";
        /// <summary>
        /// The trailing " 0" is part of the instance identifier text, so it must stay in the
        /// selector for the query to match.
        /// </summary>
        public const string CIM_POWER_MANAGEMENT_CAPABILITIES_KEY = "InstanceID='Intel(r) AMT:PowerManagementCapabilities 0'";

        //AMT_TLSCredentialContext
        public const string AMT_TLS_CREDENTIAL_CONTEXT_NAME = "AMT_TLSCredentialContext";

        //AMT_PublicKeyManagementService
        public const string AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_NAME = "AMT_PublicKeyManagementService";
        /// <summary>
        /// Both AddKey and AddCertificate in TLSEnablement call methods on the service instance
        /// this selector picks.
        /// </summary>
        public const string AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_KEY = "Name='Intel(r) AMT Public Key Management Service'";

        //AMT_WiFiPortConfigurationService
        public const string AMT_WIFI_PORT_CONFIGURATION_SERVICE_NAME = "AMT_WiFiPortConfigurationService";
        public const string AMT_WIFI_PORT_CONFIGURATION_SERVICE_KEY = "Name='Intel(r) AMT WiFi Port Configuration Service'";

        //CIM_SoftwareIdentity
        public const string CIM_SOFTWARE_IDENTITY_NAME = "CIM_SoftwareIdentity";
        /// <summary>
        /// This alias holds the same string as CIM_SOFTWARE_IDENTITY_NAME, so either name yields
        /// the same query.
        /// </summary>
        public const string CIM_SoftwareIdentity = CIM_SOFTWARE_IDENTITY_NAME;
        /// <summary>
        /// Selects only the firmware core version instance of CIM_SoftwareIdentity.
        /// </summary>
        public const string CIM_SOFTWARE_IDENTITY_CORE_VERSION_KEY = "InstanceID='AMT FW Core Version'";
        /// <summary>
        /// The != comparison inverts the core version selector, so it matches every
        /// CIM_SoftwareIdentity instance except the core version.
        /// </summary>
        public const string CIM_SOFTWARE_IDENTITY_NOT_CORE_VERSION_KEY = "InstanceID!='AMT FW Core Version'";

        //CIM_ComputerSystem
        public const string CIM_COMPUTER_SYSTEM_NAME = "CIM_ComputerSystem";
        /// <summary>
        /// Selects the computer system instance whose Name is ManagedSystem, not any other
        /// CIM_ComputerSystem instance.
        /// </summary>
        public const string CIM_COMPUTER_SYSTEM_KEY = "Name='ManagedSystem'";

        //AMT_ProvisioningCertificateHash
        public const string AMT_PROVISIONING_CERTIFICATE_HASH_NAME = "AMT_ProvisioningCertificateHash";

        //AMT_8021XProfile
        public const string AMT_8021_X_PROFILE_NAME = "AMT_8021XProfile";
        /// <summary>
        /// This alias has the same value as AMT_8021_X_PROFILE_NAME.
        /// </summary>
        public const string AMT_8021XProfile = AMT_8021_X_PROFILE_NAME;
        /// <summary>
        /// Selects only the profile with index 0 by its full InstanceID.
        /// </summary>
        public const string AMT_8021_X_PROFILE_KEY = "InstanceID='Intel(r) AMT 802.1x Profile 0'";

        //CIM_BIOSElement
        public const string CIM_BIOS_ELEMENT_NAME = "CIM_BIOSElement";
        /// <summary>
        /// This alias has the same value as CIM_BIOS_ELEMENT_NAME, and the class has no key
        /// constant, so its queries list all instances.
        /// </summary>
        public const string CIM_BIOSElement = CIM_BIOS_ELEMENT_NAME;

        //AMT_WebUIService
        public const string AMT_WEB_UI_SERVICE_NAME = "AMT_WebUIService";
        public const string AMT_WEB_UI_SERVICE_KEY = "Name='Intel(r) AMT Web Browser UI Service'";

        //AMT_EnvironmentDetectionSettingData
        public const string AMT_ENVIRONMENT_DETECTION_SETTING_DATA_NAME = "AMT_EnvironmentDetectionSettingData";
        public const string AMT_ENVIRONMENT_DETECTION_SETTING_DATA_KEY = "InstanceID='Intel(r) AMT Environment Detection Settings'";

        //AMT_RedirectionService
        public const string AMT_REDIRECTION_SERVICE_NAME = "AMT_RedirectionService";
        public const string AMT_REDIRECTION_SERVICE_KEY = "Name='Intel(r) AMT Redirection Service'";

        //AMT_UserInitiatedConnectionServices
        public const string AMT_USER_INITIATED_CONNECTION_SERVICES_NAME = "AMT_UserInitiatedConnectionService";
        public const string AMT_USER_INITIATED_CONNECTION_SERVICES_KEY = "Name='Intel(r) AMT User Initiated Connection Service'";

        //AMT_CryptographicCapabilities
        public const string AMT_CRYPTOGRAPHIC_CAPABILITIES_NAME = "AMT_CryptographicCapabilities";
        public const string AMT_CRYPTOGRAPHIC_CAPABILITIES_KEY = "InstanceID='Intel(r) AMT: Cryptographic Capabilities 0'";

        //AMT_EthernetPortSettings
        public const string AMT_ETHERNET_PORT_SETTINGS_NAME = "AMT_EthernetPortSettings";
        /// <summary>
        /// The " 0" suffix names one specific Ethernet port settings instance. Other port instances
        /// need their own selector.
        /// </summary>
        public const string AMT_ETHERNET_PORT_SETTINGS_KEY = "InstanceID='Intel(r) AMT Ethernet Port Settings 0'";

        //CIM_KVMRedirectionSAP
        public const string CIM_KVM_REDIRECTION_SAP_NAME = "CIM_KVMRedirectionSAP";
        public const string CIM_KVM_REDIRECTION_SAP_KEY = "Name='KVM Redirection Service Access Point'";

        //IPS_KVMRedirectionSettingData
        public const string IPS_KVM_REDIRECTION_SETTING_DATA_NAME = "IPS_KVMRedirectionSettingData";
        /// <summary>
        /// The KVM class pair uses different key properties: the SAP is matched by Name and the
        /// setting data by InstanceID.
        /// </summary>
        public const string IPS_KVM_REDIRECTION_SETTING_DATA_KEY = "InstanceID='Intel(r) KVM Redirection Settings'";

        //CIM_PowerManagementService
        public const string CIM_POWER_MANAGEMENT_SERVICE_NAME = "CIM_PowerManagementService";
        public const string CIM_POWER_MANAGEMENT_SERVICE_KEY = "Name='Intel(r) AMT Power Management Service'";

        /// <summary>
        /// return query string according to WSMan scripting API, for example: "select * from ClassName where Key"
        /// </summary>
        /// <returns>query string</returns>
        public static string GetQueryString(string className, string key = null)
        {
            // A null or empty key produces a query with no WHERE clause, which returns every
            // instance of the class.
            if (string.IsNullOrEmpty(key))
            {
                // Example: GetQueryString("AMT_TLSCredentialContext") gives "SELECT * FROM
                // AMT_TLSCredentialContext".
                return string.Format("SELECT * FROM {0}", className);
            }
            else
            {
                // Example: GetQueryString(AMT_GENERAL_SETTINGS_NAME, AMT_GENERAL_SETTINGS_KEY)
                // gives "SELECT * FROM AMT_GeneralSettings WHERE InstanceID='Intel(r) AMT: General
                // Settings'".
                return string.Format("SELECT * FROM {0} WHERE {1}", className, key);
            }
        }
    }
}
