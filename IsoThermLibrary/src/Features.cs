using System;

namespace IsoThermLibrary
{
    /// <summary>
    /// GetTAUFPGAVersion: 1110100011000000
    /// 
    /// bit
    ///         0-1 -- Temparture --> 0..3 Range
    ///         2-3 -- Tcase Offset Range
    ///         4      -- For Safty
    ///         5      -- fix for TcaseOffset bug
    ///         6      -- TAU will do RESET
    ///         7      -- If BJT model is included
    ///         8      -- TwoTJSupport
    ///         9      -- TwoTCunstionSupport
    ///         10    -- TAU
    ///         11    -- reserved
    ///         12    -- reserved fw3 access point
    ///         13    -- reserved for leakage
    /// </summary>
    public enum Features
    {
        /// <summary>
        /// Values are bit positions in the version word; two-bit range fields use Lsb and Msb
        /// names.
        /// </summary>
        TempRangeLsb,
        TempRangeMsb = 2,
        Safety = 4,
        TcOffsetBug,
        SWReset,
        BJTModel,
        TwoTJs,
        TwoTCs,
        TAUDetected,
        /// <summary>
        /// Bits 11 to 13 are reserved, so HeatPipe is pinned to 14 and Control follows at 15.
        /// </summary>
        HeatPipe = 14,
        Control
    }
}
