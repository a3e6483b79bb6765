/*
 * Bit flags stored in one byte; each member takes its own bit, so several can be combined and
 * tested with bitwise operations.
 */
namespace PelteRex.CommonResources.PNRHelpers
{
    using System;

    [Flags]
    public enum LUIDFlags : byte
    {
        None = 0x0,
        Calibrated = 0x1, //_luid_is_calibrated_
        Physical = 0x2, //_luid_is_physical_
        Ms_ext = 0x4, //_luid_is_ms_ext_
        Android_ext = 0x8,
        Synthetic = 0x10, //_luid_is_synthetic_
        Reserved = 0x20, //_luid_is_reserved_
        Not_exposed = 0x40, //_luid_is_not_exposed_
        Custom = 0x80
    }
}
