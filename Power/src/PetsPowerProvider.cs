/*
 * Holds the process-wide choice of power provider driver as static state: a selected driver type
 * and a lazily created instance of it. UpdatePowerProvider picks the type by matching registered
 * driver classes to a provider enum value. UpdateAndConfigPowerProvider tears down the old
 * instance, switches the type, then configures and initializes the new instance. CurrentProvider
 * hands that instance out. PowerProviderChanged listeners are notified as teardown begins, and
 * APSInitialized together with CurrentPlatformType record the outcome.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;

using APSCommon;
using APSCommon.Drivers;
using APSCommon.General;

using ConfigCore.DataStructure.DevicesData;

using APSCommonUtils.Interfaces;

using AMT_SW_GUI;

using PowerDataStructure;

using Utils.Exceptions;

namespace Power
{
    public static class PetsPowerProvider 
    {
        public delegate void PowerProviderChangeEventHandler (IAPSDriver aps, bool isInitialized, PlatformType platform);
        public static event PowerProviderChangeEventHandler PowerProviderChanged;

        public const string TitleMessage = "PETS Power Provider";
        public const string InitializationErrorMessage = "Configuring PETS power provider failed. Please check the connection between the console and the selected power provider device.";
        public const string ConfigureMessage = "Configuring PETS power provider";
        public const string PowerDownMessage = "PETS power provider unconditional power down";
        public const string ClearCMOS = "PETS power provider Clear CMOS";

        /// <summary>
        /// Null until UpdatePowerProvider finds a match; while it is null, CurrentProvider throws
        /// and IsPowerProviderExists is false.
        /// </summary>
        private static Type _currentType = null;
        private static ILog _logger = LogManager.GetLogger(typeof(PetsPowerProvider));
        /// <summary>
        /// Cleared whenever the type changes, so the next CurrentProvider read builds an instance
        /// of the new type.
        /// </summary>
        private static IAPSDriver _singleton;
        private static object _lock = new object();

        /// <summary>
        /// The APS3 box's driver is this assembly's own; the program registers the others.
        /// </summary>
        static PetsPowerProvider()
        {
            // Registering in the static constructor puts this driver into the factory before any
            // member of this class can enumerate the registered drivers.
            APSDriverFactory.RegisterDriver(typeof(ApsPowerProvider.ApsPowerProvider));
        }

        public static bool APSInitialized { get; set; }

        public static PlatformType CurrentPlatformType { get; set; }

        /// <summary>
        /// Current instance of the selected power provider. 
        /// </summary>
        public static IAPSDriver CurrentProvider
        {
            get
            {
                // Double-checked locking: the unlocked test skips the lock once an instance
                // exists, and the second test inside the lock stops two threads that both saw null
                // from each creating a driver.
                if (_singleton == null)
                {
                    lock (_lock)
                    {
                        if (_singleton == null)
                        {
                            if (_currentType != null)
                                _singleton = APSDriverFactory.GetDriver(_currentType);
                            else
                                throw new Exception("Power provider type is not valid, please check your power settings");
                        }
                    }
                }
                return _singleton;
            }
        }

        public static bool UpdateForPowerProviderRequired(PetsPowerDataStructure.PowerProviderType powerProviderType)
        {
            // Returns true when nothing is initialized or selected, or when the selected class
            // name differs from the enum name ignoring case; e.g. a class GuiPowerProvider and the
            // value GUIPowerProvider both lower-case to guipowerprovider, so once initialized the
            // result is false.
            if (!APSInitialized || _currentType == null) return true;
            if (_currentType != null && !_currentType.Name.ToLower().Equals(powerProviderType.ToString().ToLower())) return true;
            return false;
        }

        public static DialogResult ShowErrorMessage(string text, string caption)
        {
            return MessageManager.ShowErrorMessage(text, caption);
        }

        /// <summary>
        /// Update the PetsPowerProvider to component provider
        /// </summary>
        /// <param name="apsDevice"></param>
        /// <param name="showMessageOnFail">Set to true if a message box has to be shown when failure occurs</param>
        public static void UpdateAndConfigPowerProvider(ApsDevice apsDevice, bool showMessageOnFail = true)
        {
            APSInitialized = false;

            if (PowerProviderChanged != null)
            {
                try
                {
                    // Listeners get a null driver and PlatformType.Empty before the old provider
                    // is closed. A handler exception is logged, and the multicast invocation stops
                    // at the throwing handler, so handlers after it are not called.
                    PowerProviderChanged(null, APSInitialized, PlatformType.Empty);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.ToString());
                }
            }

            if (IsPowerProviderExists)
            {
                try
                {
                    // For the N568001_GLORIA type, the USB switch is put back to Out1 before
                    // closing, reversing the Out2 setting applied after initialization below. A
                    // failure here is logged and closing still proceeds.
                    if (_currentType.Name.ToLower().Equals(PetsPowerDataStructure.PowerProviderType.N568001_GLORIA.ToString().ToLower()))
                    {
                        try
                        {
                            _logger.Info("Deacticvating TTK workaround");
                            CurrentProvider.SetActiveUsbSwitchOut(UsbSwitchOut.Out1);
                            _logger.Info("Done Deacticvating TTK workaround");
                        }
                        catch (Exception exx)
                        {
                            _logger.Error("UpdateAndConfigPowerProvider-- > SetActiveUsbSwitchOut to Out1 fail: " + exx.ToString());
                        }

                    }
                    // Close failures are logged through ReportToDebugLog and swallowed, so the
                    // switch to the new provider continues.
                    CurrentProvider.CloseComponent();
                }
                catch (Exception ex)
                {
                    Exception ex2 = ex.ReportToDebugLog(_logger);
                }
            }
            // If no registered driver matches, the previous type and instance stay selected, so
            // the configure and initialize calls below go to that same instance; if nothing was
            // ever selected, CurrentProvider throws here.
            UpdatePowerProvider(apsDevice.ProviderType);
            var configuration = apsDevice.ApsConfiguration;
            // Configuration is applied before InitializeComponent; CurrentPlatformType is copied
            // from it at the end whether or not initialization succeeded.
            CurrentProvider.ConfigureAPS(configuration);
            if (CurrentProvider.InitializeComponent())
            {
                APSInitialized = true;
                if (apsDevice.ProviderType == PetsPowerDataStructure.PowerProviderType.N568001_GLORIA)
                {
                    try
                    {
                        _logger.Info("Applying the TTK workaround  CurrentProvider.SetActiveUsbSwitchOut(UsbSwitchOut.Out2);");
                        CurrentProvider.SetActiveUsbSwitchOut(UsbSwitchOut.Out2);
                        _logger.Info("Dione Applying the TTK workaround");
                    }
                    catch (Exception exx)
                    {
                        _logger.Error("UpdateAndConfigPowerProvider-- > SetActiveUsbSwitchOut to Out2 fail: " + exx.ToString());
                    }
                }
            }
            else
            {
                // No exception is thrown on failure, so callers must read APSInitialized to learn
                // the outcome.
                APSInitialized = false;
                if (showMessageOnFail)
                    ShowErrorMessage(InitializationErrorMessage, TitleMessage);
            }
            CurrentPlatformType = configuration.PlatformType;
        }

        /// <summary>
        /// update chosen provider - if no match, the current provider is kept.
        /// </summary>
        /// <param name="type"></param>
        public static void UpdatePowerProvider(PetsPowerDataStructure.PowerProviderType type)
        {
            // Manual is served by the BMCServerviaME driver.
            if (type == PetsPowerDataStructure.PowerProviderType.Manual)
                type = PetsPowerDataStructure.PowerProviderType.BMCServerviaME;

            IEnumerable<Type> drivers = APSDriverFactory.EnumerateRegisteredDrivers();

            // The first match in the factory's enumeration order wins and the loop returns at
            // once, so later matching types are never considered.
            foreach (Type candidateType in drivers)
            {
                // Driver class names are matched to the enum name ignoring case, for example a
                // class named n568001_gloria matches N568001_GLORIA.
                // An APS3 box is driven by the driver that derives from APS3Driver.
                if (candidateType.Name.ToLower().Equals(type.ToString().ToLower()) ||
                    (type == PetsPowerDataStructure.PowerProviderType.APS3 && typeof(APS3Driver).IsAssignableFrom(candidateType)))
                {
                    _currentType = candidateType;
                    _singleton = null;
                    return;
                }
            }
        }

        public static bool IsPowerProviderExists
        {
            get
            {
                return (_currentType != null);
            }
        }
    }
}
