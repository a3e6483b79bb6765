/*
 * Loads a certificate file and adds it to the AMT certificate store through an AMT instance
 * created from the ME block's connection. Any exception is caught, logged with its message and
 * turned into a false result, whether it comes from connecting, reading the file or adding the
 * certificate.
 */
using Amt;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using System;
using System.Security.Cryptography.X509Certificates;
using Utils.ResultsLog;

namespace PIConfiguration
{
  /// <summary>
  /// TB to Add a certificate file 
  /// </summary>
  [TestBlock(Name = "AddCertificateToAMTStore", Description = "Add certificate to AMT store")]
    class TBAddCertificateToAMTStore : StoppableTB, ITestBlock
    {

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public string CertificateFilePath { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {

                using ( var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    // The X509Certificate2 is built straight from the file path and disposed once
                    // AddCertificate returns.
                    using (var cert = new X509Certificate2(CertificateFilePath))
                    {
                        amt.Config.CertificateManagement.AddCertificate(cert);
                        logger.LogActionAndResult("Adding Certificate", "Succeeded");
                    }

                    // Returning inside the using blocks still disposes both the certificate and
                    // the AMT instance.
                    return true;
                }
                
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", new object[] { ex.Message });
                return false;
            }
        }

    }
}
