/*
 * Base for scanners, supplying the host OS version and the UBR value read through
 * OperatingSystemUtils.
 */
using Microsoft.Win32;
using System;
using System.Management;
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.ResourceStrings;

namespace FactorCheckLibrary.Scanner
{
    public abstract class ScannerBase
    {
        public Version HostOSVersion
        {
            get { return Environment.OSVersion.Version; }
        }

        public int? UBRRegKey {
            get {
                try {
                    return OperatingSystemUtils.Win10OSUBRValue;
                } catch (Exception ex) {
                    // Any lookup error is rethrown as AuthenticateCheckException, keeping the
                    // original as the inner exception.
                    throw new AuthenticateCheckException("UBRRegKey lookup failure " + ex.Message, ex);
                }
            }
        }
    }
}
