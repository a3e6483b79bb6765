/*
 * Host OS version and UBRRegKey value, inherited by the scanner interfaces that extend it.
 */
using System;

namespace FactorCheckLibrary.Scanner
{
    public interface Scannable
    {
        Version HostOSVersion { get; }

        int? UBRRegKey { get; }
    }
}
