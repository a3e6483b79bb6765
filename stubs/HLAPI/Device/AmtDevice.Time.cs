// Stand-in for the Intel AMT firmware: its clock, kept as AMT_TimeSynchronizationService Offset
// (seconds the AMT runs ahead of this machine's UTC clock), read and set over WS-Man in seconds
// since 1970 (GetLowAccuracyTimeSynch gives Ta0; SetHighAccuracyTimeSynch takes the new time Tm1).
using System;
using System.Globalization;

namespace HLAPI.Device
{
    internal partial class AmtDevice
    {
        private static long UnixNow => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        private string GetLowAccuracyTimeSynch(CimInstance service, CimInstance output)
        {
            long.TryParse(service["Offset"], NumberStyles.Integer, CultureInfo.InvariantCulture, out long offset);
            output["Ta0"] = Text(UnixNow + offset);
            return Success;
        }

        private string SetHighAccuracyTimeSynch(CimInstance service, CimInstance input)
        {
            if (!long.TryParse(input["Ta0"], out _) || !long.TryParse(input["Tm1"], out long tm1))
                return InvalidParameter;
            service["Offset"] = Text(tm1 - UnixNow);
            return Success;
        }
    }
}
