// Stand-in for the AMT High Level API (HLAPI): user consent settings kept in the device's
// IPS_ScreenSettingData (SpriteLanguage, SpriteFallback). The local settings are reached only
// through the local (loopback) address, as the host itself. The opt-in process is the device's
// IPS_OptInService: OptInRequired (0 none, 1 KVM, 4294967295 all redirection), OptInDisplayTimeout,
// SessionTimeout, OptInState (0 not requested .. 4 in session) and the code shown on the host's
// screen (OptInCode; the screen is the file named by AMT_SCREEN, else amt-screen.txt in the
// temporary folder); three wrong codes block the service.
using System;
using System.IO;
using System.Net;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.UserConsent
{
    internal class UserConsentAdmin : IUserConsent, ILocalUserConsent
    {
        private const string Settings = "IPS_ScreenSettingData";
        private const string OptIn = "IPS_OptInService";
        private const string AllRedirection = "4294967295";
        private static readonly Random Codes = new Random();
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

        public UserConsentSettings GetSettings()
        {
            string required = _device.Get(OptIn, "OptInRequired");
            uint.TryParse(_device.Get(OptIn, "OptInDisplayTimeout"), out uint display);
            uint.TryParse(_device.Get(OptIn, "SessionTimeout"), out uint session);
            return new UserConsentSettings
            {
                FeaturesRequiringConsent = required == AllRedirection ? FeaturesRequiringConsent.AllRedirection : required == "1" ? FeaturesRequiringConsent.KVM : FeaturesRequiringConsent.None,
                DisplayTimeout = display,
                SessionTimeout = session
            };
        }

        public void SetSettings(UserConsentSettings settings)
        {
            lock (_device.Sync)
            {
                _device.Set(OptIn, "OptInRequired", settings.FeaturesRequiringConsent == FeaturesRequiringConsent.AllRedirection ? AllRedirection : ((int)settings.FeaturesRequiringConsent).ToString());
                _device.Set(OptIn, "OptInDisplayTimeout", settings.DisplayTimeout);
                _device.Set(OptIn, "SessionTimeout", settings.SessionTimeout);
            }
        }

        public ConsentProcessState GetState()
        {
            int.TryParse(_device.Get(OptIn, "OptInState"), out int state);
            return (ConsentProcessState)state;
        }

        /// <summary>
        /// A new six-digit code is shown on the host's screen; the callback hears the outcome.
        /// </summary>
        public void DisplayConsentCode(Action<DisplayCodeRequestStatus> callback)
        {
            lock (_device.Sync)
            {
                if (_device.Get(OptIn, "FailedCodes") == "3")
                    throw new UserConsentManageabilityException(UserConsentFailure.OptInServiceBlocked, "The opt-in service is blocked after three wrong codes");
                if (GetState() != ConsentProcessState.NotRequested)
                    throw new UserConsentManageabilityException(UserConsentFailure.WrongState, "A consent process is already running");
                string code;
                lock (Codes)
                    code = Codes.Next(1000000).ToString("D6");
                _device.Set(OptIn, "OptInCode", code);
                _device.Set(OptIn, "OptInState", (int)ConsentProcessState.DisplayCodeRequested);
                File.WriteAllText(Environment.GetEnvironmentVariable("AMT_SCREEN") ?? Path.Combine(Path.GetTempPath(), "amt-screen.txt"),
                    _device.Address + ": user consent code " + code + Environment.NewLine);
            }
            callback?.Invoke(DisplayCodeRequestStatus.Succeeded);
        }

        public void SendCode(string code)
        {
            lock (_device.Sync)
            {
                if (GetState() != ConsentProcessState.DisplayCodeRequested)
                    throw new UserConsentManageabilityException(UserConsentFailure.WrongState, "No consent code is displayed");
                if (!uint.TryParse(code, out uint sent) || !uint.TryParse(_device.Get(OptIn, "OptInCode"), out uint shown) || sent != shown)
                {
                    int.TryParse(_device.Get(OptIn, "FailedCodes"), out int failed);
                    _device.Set(OptIn, "FailedCodes", failed + 1);
                    throw new UserConsentManageabilityException(UserConsentFailure.WrongCode, "The consent code is wrong");
                }
                _device.Set(OptIn, "FailedCodes", 0);
                _device.Set(OptIn, "OptInState", (int)ConsentProcessState.CodeReceived);
            }
        }

        public void CancelConsentProcess()
        {
            lock (_device.Sync)
            {
                if (GetState() == ConsentProcessState.InSession)
                    throw new UserConsentManageabilityException(UserConsentFailure.WrongState, "A consent session is active");
                _device.Set(OptIn, "OptInState", (int)ConsentProcessState.NotRequested);
                _device.Set(OptIn, "OptInCode", null);
            }
        }
    }
}
