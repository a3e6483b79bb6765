using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Utils
{
    /// <summary>
    /// The checks the SUT configuration pages run on what the user types. Each returns true for a
    /// valid value; the forms with a ref msg put the reason for a bad value in msg. Delays are
    /// typed in seconds and their limits are given in milliseconds.
    /// </summary>
    public static class Validator
    {
        private const int MaxDigestUserLength = 32;
        private const int MinDigestPwdLength = 8;
        private const int MaxDigestPwdLength = 32;
        private static readonly char[] DigestForbidden = { ':', ',', '<', '>', '&', '"' };
        private static readonly Regex HostNameRegex = new Regex(
            @"^(?=.{1,253}$)([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?)(\.([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?))*\.?$");
        private static readonly Regex MacRegex = new Regex(@"^([0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}$|^[0-9A-Fa-f]{12}$");

        public static bool ValidateApsCmosDelay(string seconds, int maxMilliseconds)
        {
            string msg = string.Empty;
            return ValidateApsCmosDelay(seconds, maxMilliseconds, ref msg);
        }

        public static bool ValidateApsCmosDelay(string seconds, int maxMilliseconds, ref string msg)
        {
            return ValidateDelay(seconds, 0, maxMilliseconds, ref msg);
        }

        public static bool ValidateApsPBODelay(string seconds, int maxMilliseconds, int minMilliseconds)
        {
            string msg = string.Empty;
            return ValidateApsPBODelay(seconds, maxMilliseconds, minMilliseconds, ref msg);
        }

        public static bool ValidateApsPBODelay(string seconds, int maxMilliseconds, int minMilliseconds, ref string msg)
        {
            return ValidateDelay(seconds, minMilliseconds, maxMilliseconds, ref msg);
        }

        /// <summary>The refresh rate is typed in seconds and may not be below APSInfoLogger.LowestRefreshFrequency.</summary>
        public static bool ValidateAPSRefreshrate(string seconds)
        {
            double value;
            return TryParseNumber(seconds, out value) && value * 1000 >= APSInfoLogger.LowestRefreshFrequency;
        }

        public static bool ValidateDigestUser(string user, ref string msg)
        {
            if (string.IsNullOrEmpty(user))
            {
                msg = "User name is required";
                return false;
            }
            if (user.Length > MaxDigestUserLength)
            {
                msg = "User name may have at most " + MaxDigestUserLength + " characters";
                return false;
            }
            if (user.IndexOfAny(DigestForbidden) >= 0 || user.Any(char.IsWhiteSpace))
            {
                msg = "User name may not hold spaces or any of " + new string(DigestForbidden);
                return false;
            }
            return true;
        }

        /// <summary>A digest password: 8 to 32 characters, with a digit, a lower case and an upper case letter and a symbol.</summary>
        public static bool ValidateDigestPwd(string password, ref string msg)
        {
            if (string.IsNullOrEmpty(password) || password.Length < MinDigestPwdLength || password.Length > MaxDigestPwdLength)
            {
                msg = "Password must have " + MinDigestPwdLength + " to " + MaxDigestPwdLength + " characters";
                return false;
            }
            if (password.IndexOfAny(new[] { ':', ',', '"' }) >= 0)
            {
                msg = "Password may not hold ':', ',' or '\"'";
                return false;
            }
            if (!password.Any(char.IsDigit) || !password.Any(char.IsLower) || !password.Any(char.IsUpper) ||
                password.All(char.IsLetterOrDigit))
            {
                msg = "Password must hold a digit, a lower case letter, an upper case letter and a symbol";
                return false;
            }
            return true;
        }

        /// <summary>An IPv4 or IPv6 address, or a host name.</summary>
        public static bool ValidateHostName(string host, ref string msg)
        {
            IPAddress address;
            if (!string.IsNullOrEmpty(host) &&
                ((host.Contains(":") && IPAddress.TryParse(host, out address)) ||
                 (Regex.IsMatch(host, @"^[0-9.]+$") ? IsIPv4(host) : HostNameRegex.IsMatch(host))))
            {
                return true;
            }
            msg = "Invalid address: enter an IP address or a host name";
            return false;
        }

        /// <summary>Six hex pairs, separated by ':' or '-' or not at all; empty when not known yet.</summary>
        public static bool validateMACAddress(string mac, ref string msg)
        {
            if (string.IsNullOrEmpty(mac) || MacRegex.IsMatch(mac))
            {
                return true;
            }
            msg = "Invalid MAC address: enter six hex pairs, e.g. 00-1A-2B-3C-4D-5E";
            return false;
        }

        public static bool validatePort(string port, ref string msg)
        {
            int value;
            if (int.TryParse(port, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value >= 1 && value <= 65535)
            {
                return true;
            }
            msg = "Invalid port: enter a number from 1 to 65535";
            return false;
        }

        /// <summary>The TCP data retransmission count: a whole number, 0 or more.</summary>
        public static bool validateTCPData(string count, ref string msg)
        {
            int value;
            if (int.TryParse(count, NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }
            msg = "Invalid TCP data retransmission: enter a whole number, 0 or more";
            return false;
        }

        private static bool ValidateDelay(string seconds, int minMilliseconds, int maxMilliseconds, ref string msg)
        {
            double value;
            if (TryParseNumber(seconds, out value) && value * 1000 >= minMilliseconds && value * 1000 <= maxMilliseconds)
            {
                return true;
            }
            msg = string.Format(CultureInfo.InvariantCulture, "Invalid value: enter a number of seconds from {0} to {1}",
                minMilliseconds / 1000d, maxMilliseconds / 1000d);
            return false;
        }

        private static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && !double.IsNaN(value) && !double.IsInfinity(value);
        }

        private static bool IsIPv4(string text)
        {
            string[] parts = text.Split('.');
            byte b;
            return parts.Length == 4 && parts.All(p => p.Length > 0 && p.Length <= 3 && byte.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out b));
        }
    }
}
