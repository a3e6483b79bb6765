/*
 * Sets what the power button does, on AC or on battery, for the active power scheme through
 * powrprof.dll. SetPowerAction parses an action name and calls SetPowerButtonAction. That method
 * checks write permission, gets the active scheme id, reads the global power policy into an
 * unmanaged buffer, changes one action field and applies the buffer. If any step fails it returns
 * false, and SetPowerAction turns that into a Win32Exception built from the last error code.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PowerButtonSettings_XP
{
    public static class PowerButton
    {
        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool ReadGlobalPwrPolicy(IntPtr pGlobalPowerPolicy);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool CanUserWritePwrScheme();

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool GetActivePwrScheme(out uint puiId);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetActivePwrScheme(uint puiId, IntPtr policy, IntPtr pp);

        private static bool SetPowerButtonAction(bool ac, PowerAction action)
        {
            IntPtr policyPtr = IntPtr.Zero;
            try
            {
                if (! CanUserWritePwrScheme()) {
                    return false;
                }

                uint activeSchemeId;
                if (! GetActivePwrScheme(out activeSchemeId)) {
                    return false;
                }
                // The buffer is allocated only after both checks pass, and the finally block frees
                // it on every path, early returns included.
                policyPtr = Marshal.AllocHGlobal(192);

                if (! ReadGlobalPwrPolicy(policyPtr)) {
                    return false;
                }

                // Per the inline names, byte offset 4 holds the AC button action and offset 16 the
                // battery one; the rest of the policy that was read goes back unchanged.
                Marshal.WriteInt32(
                    policyPtr,
                    ac ? /* user.PowerButtonAc.Action */ 4 : /* user.PowerButtonDc.Action */ 16,
                    (int) action
                );

                if (! SetActivePwrScheme(activeSchemeId, policyPtr, IntPtr.Zero)) {
                    return false;
                }
            }
            finally
            {
                if (policyPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(policyPtr);
                }
            }
            return true;
        }

        public static void SetPowerAction(bool ac, string powerAction)
        {
            try
            {
                // An unknown name makes Enum.Parse throw ArgumentException, which is printed and
                // rethrown below.
                var action = (PowerAction) Enum.Parse(typeof(PowerAction), powerAction);
                if (! SetPowerButtonAction(ac, action))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }

        enum PowerAction
        {
            S0 = 0,
            S3 = 2,
            S4 = 3,
            S5 = 4
        }
    }
}
