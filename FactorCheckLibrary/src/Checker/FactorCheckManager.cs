/*
 * Runs a chosen set of factor checks against a Factors configuration and combines the failures
 * into one FactorCheckFlags value. PerformFactorCheck loads the configuration from an XML string,
 * a file or the embedded FactorConfig.xml resource. It runs the ProtectedPIN check first, then
 * walks the requested factor types and hands each factor object to a checker for that type. Each
 * checker uses the injected Scanner when one is set and otherwise builds its own default scanner.
 * The ProtectedPIN result is passed into both Bluetooth checks, and Init or a non-null list
 * argument must supply factorTypes before a check runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Management;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Web;
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Scanner;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Checker.Bluetooth;
using FactorCheckLibrary.Configuration.Bluetooth;
using FactorCheckLibrary.Checker.AMT;
using FactorCheckLibrary.Configuration.AMT;
using FactorCheckLibrary.Checker.SecureFP;
using FactorCheckLibrary.Checker.ProtectedPIN;
using FactorCheckLibrary.Checker.PhysicalSmartcard;
using FactorCheckLibrary.Checker.Face;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.Configuration.Face;
using FactorCheckLibrary.ResourceStrings;

namespace FactorCheckLibrary.Checker
{
    /// <summary>
    /// The Manager class that performs the checks of all the factors
    /// 
    /// </summary>
    public class FactorCheckManager
    {
        /// <summary>
        /// Filename of xml config file.
        /// </summary>
        private string configFileName;

        /// <summary>
        /// Xml string
        /// </summary>
        private string configFileXml;

        /// <summary>
        /// Shared scanner override: when it is null, each Check method constructs its own default
        /// scanner for its type; when it is set, every checker uses this one instance.
        /// </summary>
        private Scannable scanner;

        /// <summary>
        /// Object storage of file.
        /// </summary>
        public Factors factors;
        //Factor types to check
        public List<Factor.FactorType> factorTypes;

        /// <summary>
        /// Get/Set config filname
        /// </summary>
        public string ConfigFileName { get { return configFileName; } set { configFileName = value; } }

        /// <summary>
        /// Get/Set the config filename xml
        /// </summary>
        public string ConfigFileXml { get { return configFileXml; } set { configFileXml = value; } }

        /// <summary>
        /// Set the scanner used
        /// </summary>
        public Scannable Scanner { set { scanner = value; } }

        /// <summary>
        /// Sets the default factor type list, which leaves out PhysicalSmartcard, and prepares a
        /// logging DLL for the process. The registry value read first is used only as a path whose
        /// directory is searched for that DLL.
        /// </summary>
        internal void Init()
        {
            string PinUIProvider_dll = OperatingSystemUtils.readRegistryString("SOFTWARE\\Intel\\Intel Authenticate\\Engine\\Factors\\PtdFactor", "PinUiProvider", true);
            //Default factor types to check
            factorTypes = new List<Factor.FactorType>()
            {         
                Factor.FactorType.Bluetooth,
                Factor.FactorType.BluetoothLowEnergy,
                Factor.FactorType.AMTLocation,
                Factor.FactorType.SecureFP,
                Factor.FactorType.ProtectedPIN,
                Factor.FactorType.Face
              
            };
            // When the registry value is missing or empty, nothing is copied. Otherwise the DLL is
            // copied from the directory of that path into the current working directory, because
            // the relative name resolves there. An existing copy blocks the copy, and nothing is
            // overwritten.
            if (!String.IsNullOrEmpty(PinUIProvider_dll))
            {
                string parentdir = Path.GetDirectoryName(PinUIProvider_dll);
                string IntelPinUiDll_log = @"IsdpLog_32-vc120-md.dll";
                if(!File.Exists(IntelPinUiDll_log) && File.Exists(Path.Combine(parentdir, IntelPinUiDll_log)))
                {
                    File.Copy(Path.Combine(parentdir, IntelPinUiDll_log), IntelPinUiDll_log, false);
                }
            }
              
        }

        /// <summary>
        /// The public method that performs all the checking
        /// </summary>
        /// <returns>Flags of the factors that failed the check</returns>
        public FactorCheckLibary.FactorCheck.FactorCheckFlags PerformFactorCheck(List<Factor.FactorType> factorsToCheck, bool isSilent)
        {
            // A non-null list replaces factorTypes for this call and for later ones, while null
            // keeps the current list, so Init or an earlier list must already have set it before
            // the Contains call below.
            if (factorsToCheck != null)
            {
                factorTypes = factorsToCheck;
            }

            FactorCheckLibary.FactorCheck.FactorCheckFlags flag = FactorCheckLibary.FactorCheck.FactorCheckFlags.Pass;
            try
            {
                factors = null;
                // A non-empty XML string takes precedence even when a file name is also set. The
                // file is read only when the string is empty, and the embedded resource is used
                // only when both are empty.
                if (String.IsNullOrEmpty(configFileName) && String.IsNullOrEmpty(configFileXml))
                {
                    factors = LoadConfigFileFactorsFromResource();
                }
                else if (!String.IsNullOrEmpty(configFileXml))
                {
                    //Check config XML first
                    factors = LoadConfigFileFactorsXml(configFileXml);
                }
                else
                {
                    //Then try loading file
                    factors = LoadConfigFileFactors(configFileName);
                }
                
                // Starts as true, so the Bluetooth checks are not marked down when ProtectedPIN is
                // absent from factorTypes.
                bool isPtdCheckGood = true;
               
                // ProtectedPIN runs before the loop, wherever it sits in the list, because its
                // outcome feeds the Bluetooth checks; its case in the switch below does nothing.
                if (factorTypes.Contains(Factor.FactorType.ProtectedPIN))
                {
                    // A factor fails when its checker returns false or when its status ends as
                    // NotSupported, so a check that returns true but sets NotSupported still
                    // raises the flag.
                    if (!this.CheckProtectedPIN(factors.ProtectedPIN, isSilent) || factors.ProtectedPIN.status == Factor.FactorStatus.NotSupported)
                    {
                        flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.ProtectedPIN;
                        isPtdCheckGood = false;
                    }
                }

                // Each listed type ORs its own flag onto the result. A duplicate type reruns its
                // check and ORs the same flag again, and types without a case are skipped.
                // Example: with the list {ProtectedPIN, Bluetooth}, a failing PIN check and
                // passing Bluetooth hardware, ProtectedPIN is flagged and isPtdCheckGood becomes
                // false. CheckBluetooth then marks the factor NotSupported, so the result is Pass
                // | ProtectedPIN | Bluetooth.
                foreach (Factor.FactorType type in factorTypes)
                {                 
                    switch (type)
                    {
                        case Factor.FactorType.Bluetooth:
                            {
                                if (!this.CheckBluetooth(factors.BluetoothFactor, isPtdCheckGood) || factors.BluetoothFactor.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.Bluetooth;
                                }
                                break;
                            }
                        case Factor.FactorType.BluetoothLowEnergy:
                            {
                                if (!this.CheckBluetooth(factors.BluetoothLowEnergyFactor, isPtdCheckGood) || factors.BluetoothLowEnergyFactor.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.BluetoothLowEnergy;
                                }
                                break;
                            }
                        case Factor.FactorType.AMTLocation:
                            {
                                if (!this.CheckAMTLocation(factors.AmtLocation) || factors.AmtLocation.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.AMTLocation;
                                }
                                break;
                            }
                        case Factor.FactorType.SecureFP:
                            {
                                if (!this.CheckSecureFP(factors.SecureFP) || factors.SecureFP.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.SecureFP;
                                }
                                break;
                            }
                        case Factor.FactorType.Face:
                            {
                                if (!this.CheckFace(factors.Face) || factors.Face.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.Face;
                                }
                                break;
                            }
                        case Factor.FactorType.PhysicalSmartcard:
                            {
                                if (!this.CheckPhysicalSmartcard(factors.PhysicalSmartcard) || factors.PhysicalSmartcard.status == Factor.FactorStatus.NotSupported)
                                {
                                    flag = flag | FactorCheckLibary.FactorCheck.FactorCheckFlags.PhysicalSmartcard;
                                }
                                break;
                            }
                        case Factor.FactorType.ProtectedPIN:
                            {
                                //Handle above
                                break;
                            }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from loading or checking, including XML parse errors and a missing
                // file or resource, is rethrown as AuthenticateCheckException with the original as
                // the inner exception, so no partial flag value is returned.
                throw new AuthenticateCheckException("General failure " + e.Message, e);
            }

            return flag;
        }

        /// <summary>
        /// Check the bluetooth factor
        /// </summary>
        /// <param name="factor">The factor settings - obtained from the configuration file</param>
        /// <returns>True or False</returns>
        private bool CheckBluetooth(Factor factor, bool isPtdCheckGood)
        {
            // Serves both Bluetooth and BluetoothLowEnergy; the factor object passed in decides
            // which configuration is checked.
            SetupDiBluetoothCheck setupDiBTCheck = new SetupDiBluetoothCheck();

            if(scanner != null)
            {
                setupDiBTCheck.Scanner = scanner;
            }
            else
            {
                setupDiBTCheck.Scanner = new SetupDIFactorScanner();
            }            
            factor.ClearFactorStatus();

            //First check bluetooth hardware
            bool isGood = setupDiBTCheck.CheckFactor(factor);
            //If PTD is not good, then its definitely a problem.
            if (!isPtdCheckGood)
            {
                //Add output message of why this failed.
                FactorOutputMessage msg = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.PTDFactorProblem);
                // The reason and the NotSupported status are added after the hardware check, so
                // that check cannot clear them, and isGood is returned unchanged. The caller sees
                // this failure only through the status test in PerformFactorCheck.
                factor.AddReason(msg);
                factor.status = Factor.FactorStatus.NotSupported;
            }
            return isGood;
        }

        /// <summary>
        /// Check the AMT Location factor
        /// </summary>
        /// <param name="amtFactor"></param>
        /// <returns></returns>
        private bool CheckAMTLocation(Configuration.Factor amtFactor)
        {
            AMTCheck amtCheck = new AMTCheck();
            if(scanner != null)
            {
                amtCheck.Scanner = scanner;
            }
            else
            {
                amtCheck.Scanner = new AMTScanner();
            }
            return amtCheck.CheckFactor(amtFactor);
        }

        /// <summary>
        /// Check the protected fingerprint factor
        /// </summary>
        /// <param name="secureFPFactor"></param>
        /// <returns></returns>
        private bool CheckSecureFP(Configuration.Factor secureFPFactor)
        {
            SecureFPCheck fpCheck = new SecureFPCheck();

            if(scanner != null)
            {
                fpCheck.Scanner = scanner;
            }
            else
            {
                // Unlike the other default scanners, this one is built with the factor itself.
                fpCheck.Scanner = new SecureFPScanner(secureFPFactor);
            }

            //Disable WOW64
            OperatingSystemUtils.Wow64DisableWow64FsRedirection();
            // File system redirection is switched off only around this call, so file lookups that
            // a 32-bit process makes during the check reach the native system directories. It is
            // switched back before the result is returned.
            bool success = fpCheck.CheckFactor(secureFPFactor);
            OperatingSystemUtils.Wow64RevertWow64FsRedirection();

            return success;
        }

        /// <summary>
        /// Check the protected PIN factor
        /// </summary>
        /// <param name="protectedPINFactor"></param>
        /// <returns></returns>
        private bool CheckProtectedPIN(Configuration.Factor protectedPINFactor, bool isSilent)
        {
            ProtectedPINCheck protectedPINCheck = new ProtectedPINCheck();
            if(scanner != null)
            {
                protectedPINCheck.Scanner = scanner;
            }
            else
            {
                // isSilent reaches only this default scanner; an injected scanner never receives
                // it.
                protectedPINCheck.Scanner = new ProtectedPINScanner()
                {
                    isSilentScan = isSilent
                };
            }
            return protectedPINCheck.CheckFactor(protectedPINFactor);
        }

        /// <summary>
        /// Check the face factor
        /// </summary>
        /// <param name="faceFactor"></param>
        /// <returns></returns>
        private bool CheckFace(Configuration.Factor faceFactor)
        {
            FaceCheck faceCheck = new FaceCheck();

            if(scanner != null)
            {
                faceCheck.Scanner = scanner;
            }
            else
            {
                faceCheck.Scanner = new FaceScanner();
            }
            return faceCheck.CheckFactor(faceFactor);
        }

        /// <summary>
        /// Check the physical smartcard factor
        /// </summary>
        /// <param name="physicalSmartcardFactor"></param>
        /// <returns></returns>
        private bool CheckPhysicalSmartcard(Configuration.Factor physicalSmartcardFactor)
        {
            // Reached only when PhysicalSmartcard is passed in factorsToCheck, since the default
            // list from Init leaves it out.
            PhysicalSmartcardCheck physicalSmartcardCheck = new PhysicalSmartcardCheck();

            if(scanner != null)
            {
                physicalSmartcardCheck.Scanner = scanner;
            }
            else
            {
                physicalSmartcardCheck.Scanner = new PhysicalSmartcardScanner();
            }
            return physicalSmartcardCheck.CheckFactor(physicalSmartcardFactor);
        }


        /// <summary>
        /// Load the config file factors
        /// </summary>
        /// <returns></returns>
        public static Factors LoadConfigFileFactors(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Factors));
            FileStream readFileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            // DTD processing is prohibited and no resolver is set, so a document with a DOCTYPE
            // throws XmlException and no external resource is fetched while parsing.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            Factors readList = (Factors)serializer.Deserialize(XmlReader.Create(readFileStream, settings));
            readFileStream.Close();
            return readList;
        }

        /// <summary>
        /// Performs the same deserialization as LoadConfigFileFactors but from an in-memory XML
        /// string, and is used when ConfigFileXml is set; a null string makes the StringReader
        /// constructor throw.
        /// </summary>
        public static Factors LoadConfigFileFactorsXml(String xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Factors));
            using (StringReader reader = new StringReader(xml))
            {
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                Factors readList = (Factors)serializer.Deserialize(XmlReader.Create(reader, settings));
                reader.Close();
                return readList;
            }
        }

        /// <summary>
        /// Reads an embedded resource as text. The name is prefixed with the namespace, so
        /// "FactorConfig.xml" is looked up as "FactorCheckLibrary.FactorConfig.xml". An absent
        /// resource gives a null stream, which makes the StreamReader constructor throw.
        /// </summary>
        private string GetResourceTextFile(string filename)
        {
            string result = string.Empty;

            using (Stream stream = this.GetType().Assembly.
                       GetManifestResourceStream("FactorCheckLibrary." + filename))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }

        /// <summary>
        /// Holds the fallback configuration compiled into the assembly, used when neither
        /// ConfigFileXml nor ConfigFileName is set; the text is deserialized straight from a
        /// StringReader.
        /// </summary>
        private Factors LoadConfigFileFactorsFromResource()
        {

            string xml = GetResourceTextFile("FactorConfig.xml");

            Factors readList = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Factors));
            using (TextReader reader = new StringReader(xml))
            {
                readList = (Factors)serializer.Deserialize(reader);
                reader.Close();
            }
            
            return readList;
        }
    }
}
