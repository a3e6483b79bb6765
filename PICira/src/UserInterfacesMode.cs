/*
 * Enumerates user interface modes as fixed hexadecimal values.
 */
using Intel.Manageability;

namespace PICira
{
    public enum UserInterfacesMode
    {
        DisableBiosAndOs = 0x8000,
        EnableBios = 0x8001,
        EnableOs = 0x8002,
        EnableBiosAndOs = 0x8003
    }
}
