// Stand-in for the AMT High Level API (HLAPI): one open AMT and its feature interfaces.
using System;

namespace Intel.Manageability
{
    public interface IAMTInstance : IDisposable
    {
        uint MajorVersion { get; }
        uint MinorVersion { get; }
        GeneralInfo.IGeneralInfo GeneralInfo { get; }
        PowerPackages.IPowerPackages PowerPackages { get; }
        IAMTConfig Config { get; }
        Events.IEvents Events { get; }
        HardwareAssets.IHardwareAsset HardwareAsset { get; }
        KVM.IKVMSetup KVMSetup { get; }
        UserConsent.IUserConsent UserConsent { get; }
        BootControl.IBootControl BootControl { get; }
        Power.IPower Power { get; }
        RemoteAccess.IRemoteAccess RemoteAccess { get; }
        Redirection.IRedirectionSOL RedirectionSOL { get; }
        Redirection.IRedirectionIDER RedirectionIDER { get; }
        AlarmClock.IAlarmClock AlarmClock { get; }
        TimeSynchronization.ITimeSynchronization TimeSynchronization { get; }
        System.Collections.Generic.List<AMTFeatures> SupportedFeatures { get; }
    }
}
