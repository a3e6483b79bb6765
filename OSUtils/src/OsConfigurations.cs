/*
 * Holds the OS versions and language names a configuration supports, and checks that each language
 * name is accepted by CultureInfo.
 */
using static ConfigCore.DataStructure.Info.OsInfo;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace OSUtils
{
    public struct OsConfigurations
    {
        public List<OsVersionName> SupportedOsVersions;
        public List<string> SupportedOsLanguages;

        /// <summary>
        /// An empty list passes; the first name CultureInfo rejects, or a null list, ends the check
        /// with an Exception carrying the original message.
        /// </summary>
        public static void ValidateSupportedOsLanguages(OsConfigurations osConfigurations)
        {
            try
            {
                foreach (string supportedLanguage in osConfigurations.SupportedOsLanguages)
                {
                    var dummy = new CultureInfo(supportedLanguage);
                }
            }
            catch (Exception e)
            {
                throw new Exception("SupportedOsLanguages contains a bad formatted element. " + e.Message);
            }
        }
    }
}
