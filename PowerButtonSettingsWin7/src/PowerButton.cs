/*
 * Changes the power button action in the active Windows power scheme through powrprof.dll.
 * SetPowerAction parses an action name into PowerAction and passes it to SetPowerButtonAction.
 * That method reads the active scheme GUID, copies the two setting GUIDs into unmanaged memory,
 * writes the value for AC or DC power, then re-applies the scheme. Any nonzero native result
 * becomes a Win32Exception, and the finally block releases every unmanaged buffer.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PowerButtonSettings_Win7
{
    public static class PowerButton
    {
        [DllImport("powrprof.dll")]
        private static extern int PowerGetActiveScheme(IntPtr userRootPowerKey, ref IntPtr activePolicyGuid);

        [DllImport("powrprof.dll")]
        private static extern int PowerSetActiveScheme(IntPtr userRootPowerKey, IntPtr pSchemeGuid);

        [DllImport("powrprof.dll")]
        private static extern int PowerWriteACValueIndex(
            IntPtr rootPowerKey,
            IntPtr pSchemeGuid,
            IntPtr subGroupOfPowerSettingsGuid,
            IntPtr powerSettingGuid,
            uint acValueIndex);

        [DllImport("powrprof.dll")]
        private static extern int PowerWriteDCValueIndex(
            IntPtr rootPowerKey,
            IntPtr pSchemeGuid,
            IntPtr subGroupOfPowerSettingsGuid,
            IntPtr powerSettingGuid,
            uint dcValueIndex);

        /// <summary>
        /// Passed as the subgroup GUID; PowerButtonActionGuid below is the setting written within
        /// it.
        /// </summary>
        private static readonly Guid PowerButtonsAndLidGuid = new Guid("{4f971e89-eebd-4455-a8de-9e59040e7347}");
        private static readonly Guid PowerButtonActionGuid = new Guid("{7648EFA3-DD9C-4E3E-B566-50F929386280}");

        /// <summary>
        /// The written index is each member's declaration position: S0 is 0, S3 is 1, S4 is 2 and
        /// S5 is 3, so reordering members changes what gets stored.
        /// </summary>
        private enum PowerAction
        {
            S0,
            S3,
            S4,
            S5
        }

        private static void SetPowerButtonAction(bool ac, PowerAction powerAction)
        {
            var activePolicyGuidPtr = IntPtr.Zero;
            var subGroupOfPowerSettingsGuidPtr = IntPtr.Zero;
            var powerSettingGuidPtr = IntPtr.Zero;

            // Used for both the AC and the DC write, despite its name.
            var acValueIndex = (uint)powerAction;

            try
            {
                // Read the active power scheme
                int result;
                // Zero means success; any other value is a Win32 error code.
                if ((result = PowerGetActiveScheme(IntPtr.Zero, ref activePolicyGuidPtr)) != 0)
                {
                    throw new Win32Exception(result);
                }

                // Marshal the GUIDs into unmanaged memory
                subGroupOfPowerSettingsGuidPtr = Marshal.AllocHGlobal(PowerButtonsAndLidGuid.ToByteArray().Length);
                Marshal.Copy(PowerButtonsAndLidGuid.ToByteArray(), 0, subGroupOfPowerSettingsGuidPtr, PowerButtonsAndLidGuid.ToByteArray().Length);

                powerSettingGuidPtr = Marshal.AllocHGlobal(PowerButtonActionGuid.ToByteArray().Length);
                Marshal.Copy(PowerButtonActionGuid.ToByteArray(), 0, powerSettingGuidPtr, PowerButtonActionGuid.ToByteArray().Length);

                // Write to the power scheme
                result = ac
                    ? PowerWriteACValueIndex(IntPtr.Zero, activePolicyGuidPtr, subGroupOfPowerSettingsGuidPtr, powerSettingGuidPtr, acValueIndex)
                    : PowerWriteDCValueIndex(IntPtr.Zero, activePolicyGuidPtr, subGroupOfPowerSettingsGuidPtr, powerSettingGuidPtr, acValueIndex);

                if (result != 0)
                {
                    throw new Win32Exception(result);
                }

                // Activate the power scheme (to reflect the change)
                if ((result = PowerSetActiveScheme(IntPtr.Zero, activePolicyGuidPtr)) != 0)
                {
                    throw new Win32Exception(result);
                }
            }
            finally
            {
                // Deallocate memory
                if (subGroupOfPowerSettingsGuidPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(subGroupOfPowerSettingsGuidPtr);
                }
                if (powerSettingGuidPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(powerSettingGuidPtr);
                }
                // This pointer is set by PowerGetActiveScheme, not allocated here, but it is still
                // freed here.
                if (activePolicyGuidPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(activePolicyGuidPtr);
                }
            }
        }

        /// <summary>
        /// powerAction must match a member name exactly, with case. For example, "S4" writes index
        /// 2. An unknown name or null throws, the message is printed to the console, and the
        /// exception is rethrown unchanged.
        /// </summary>
        public static void SetPowerAction(bool ac, string powerAction)
        {
            try
            {
                var powerActionName = (PowerAction)Enum.Parse(typeof(PowerAction), powerAction);
                SetPowerButtonAction(ac, powerActionName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
