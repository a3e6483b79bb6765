// Stand-in for the AMT High Level API (HLAPI): user consent settings kept in the device's
// IPS_ScreenSettingData (SpriteLanguage, SpriteFallback). The local settings are reached only
// through the local (loopback) address, as the host itself.
using System;
using System.Net;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.UserConsent
{
    internal class UserConsentAdmin : IUserConsent, ILocalUserConsent
    {
        private const string Settings = "IPS_ScreenSettingData";
        private readonly AmtDevice _device;

        public UserConsentAdmin(AmtDevice device)
        {
            _device = device;
        }

        public ILocalUserConsent Local
        {
            get
            {
                if (!(IPAddress.TryParse(_device.Address, out var ip) && IPAddress.IsLoopback(ip))
                    && !string.Equals(_device.Address, "localhost", StringComparison.OrdinalIgnoreCase))
                    throw new ManageabilityException("Local user consent settings are available only on the host itself");
                return this;
            }
        }

        public SpriteLanguageSettings GetSpriteLanguage()
        {
            Enum.TryParse(_device.Get(Settings, "SpriteLanguage"), out SpriteLanguage language);
            Enum.TryParse(_device.Get(Settings, "SpriteFallback"), out Fallback fallback);
            return new SpriteLanguageSettings(language, fallback);
        }

        public void SetSpriteLanguage(SpriteLanguage language, Fallback fallback)
        {
            if (!Enum.IsDefined(typeof(SpriteLanguage), language))
                throw new ManageabilityException("Unknown language " + language);
            _device.Set(Settings, "SpriteLanguage", language);
            _device.Set(Settings, "SpriteFallback", fallback);
        }
    }
}
