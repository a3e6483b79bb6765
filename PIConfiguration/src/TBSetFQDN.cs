/*
 * Writes HostName and DomainName into the AMT general settings over WS-Management. It opens a
 * connection from ConfigMeBlock, fetches the AMT_GeneralSettings instance, changes the two
 * properties and writes the instance back with Put. Any exception is logged with its message and
 * the step returns false. Once a connection has been opened, it is closed on every path.
 */
using System;
using Intel.PeTS.TDK;
using Intel.Management.Wsman;
using ConfigMe.DataStructure.Blocks;
using Amt;
using Utils.ResultsLog;

namespace PIConfiguration
{
    [TestBlock(Name = "SetFQDN", Description = "Set FQDN for AMT")]
    class TBSetFQDN : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public string HostName { get; set; }

        public string DomainName { get; set; }

        /// <summary>
        /// Write the host and domain name into the AMT general settings.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            IWsmanConnection connection = null;
            try
            {
                connection = MEBlockExtension.GetWsmanConnection(ConfigMeBlock, null, false);

                // The selector picks the instance by its fixed InstanceID. Get returns its current
                // values, and Put sends the same object back with only DomainName and HostName
                // changed.
                IManagedReference settingsRef = connection.NewReference(
                    CimClassesUtils.GetQueryString("AMT_GeneralSettings", "InstanceID='Intel(r) AMT: General Settings'"));
                IManagedInstance settings = settingsRef.Get();

                settings.SetProperty("DomainName", DomainName);
                settings.SetProperty("HostName", HostName);
                settingsRef.Put(settings);

                logger.LogActionAndResult("Setting FQDN to {0}.{1}", "Succeeded", HostName, DomainName);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
            finally
            {
                // connection is still null when GetWsmanConnection throws, so there is nothing to
                // close in that case.
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }
    }
}
