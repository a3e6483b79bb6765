/*
 * Reads the AMT firmware version as "major.minor" by opening a high-level API session built from
 * an ME block's connection settings, either on its configured address or on an explicit one.
 */
using ConfigMe.DataStructure;
using ConfigMe.DataStructure.Entiteis;

namespace Amt
{
    /// <summary>
    /// IGeneralInfo implementation
    /// </summary>
    public class GeneralInfo : IGeneralInfo
    {

        #region IGeneralInfo members



        /// <summary>
        /// The session comes from MEBlockExtension.GetConnectionEx with no address and no forced
        /// TLS, so the default network address is used. For example, major 11 and minor 8 give
        /// "11.8". The method returns true whenever it returns, because connection failures
        /// propagate as exceptions.
        /// </summary>
        public bool GetCoreVersion(ConfigMe.DataStructure.Blocks.MeBlock meBlock, out string version)
        {

            using (Intel.Manageability.IAMTInstance amt = Intel.Manageability.AMTInstanceFactory.CreateEX(meBlock.GetConnectionEx()))
            {
                version = amt.MajorVersion.ToString() + "." + amt.MinorVersion.ToString();
                return true;
            }
        }

        // In case of reset power gating - device reset
        public bool GetCoreVersion(ConfigMe.DataStructure.Blocks.MeBlock meBlock, out string version, string address)
        {
            // A null or empty address falls back to the overload above, which uses the default
            // network address.
            if (string.IsNullOrEmpty(address))
            {
                return GetCoreVersion(meBlock, out version);
            }
            else
            {
                // A non-empty address replaces the ME block's address. Credentials,
                // authentication, TLS and timeout are still taken from the block.
                using (Intel.Manageability.IAMTInstance amt = Intel.Manageability.AMTInstanceFactory.CreateEX(meBlock.GetConnectionEx(address)))
                {
                    version = amt.MajorVersion.ToString() + "." + amt.MinorVersion.ToString();
                    return true;
                }
            }
        }

        #endregion
    }
}
