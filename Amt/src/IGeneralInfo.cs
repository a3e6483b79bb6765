/*
 * Contract for reading a core version string from a MeBlock, with or without an address.
 */
using ConfigMe.DataStructure.Blocks;

namespace Amt
{
    public interface IGeneralInfo
    {
        bool GetCoreVersion(MeBlock sut, out string version);
        bool GetCoreVersion(MeBlock sut, out string version, string address);
    }
}
