/*
 * Decides whether the face factor can be used on this machine and records the verdict on the
 * factor. CheckFactor first validates the factor and the scanner and requires both configured OS
 * support and a 64-bit OS. It then asks the FaceScanner for a face device. For the 32-bit and then
 * the 64-bit factor DLL, it checks that a path resolves, that the file exists and that it is
 * signed by one of the configured issuers. The first failed step adds a reason, and error text if
 * any, then stops; passing every step sets ReadyForUse.
 */
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Configuration.Face;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;
using AuthenticateCheck.Common;
using System.IO;

namespace FactorCheckLibrary.Checker.Face
{
     public class FaceCheck : FactorCheckerBase
     {
          /// <summary>
          /// Casts the shared Scanner to the face interface and throws AuthenticateCheckException
          /// when it is another type; CheckFactor tests Scanner for null before its first use of
          /// this property.
          /// </summary>
          private FaceScannable FaceScanner
          {
               get
               {
                    if (!(this.Scanner is FaceScannable))
                    {
                         throw new AuthenticateCheckException("Wrong Scannable Type: " + this.Scanner.GetType().Name);
                    }
                    return this.Scanner as FaceScannable;
               }
          }

          /// <summary>
          /// Returns false only when the factor is rejected or the OS is unsupported; otherwise it
          /// returns true and the outcome is in factor.status. A missing face device gives
          /// NotSupported. Any failure in the DLL path, presence or signature checks gives
          /// Supported, which separates present hardware from a fully ready factor.
          /// </summary>
          public override bool CheckFactor(Factor factor)
          {
               // A null factor gets no message or status, since there is nothing to attach them
               // to; a factor of another type is marked NotSupported.
               if (factor == null || !(factor is FaceFactor))
               {
                    FactorOutputMessage badFactor = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, "Bad Factor Provided");
                    if (factor != null)
                    {
                         factor.AddError(badFactor);
                         factor.status = Factor.FactorStatus.NotSupported;
                    }
                    return false;
               }
               if (this.Scanner == null)
               {
                    throw new AuthenticateCheckException("Missing FaceScanner...");
               }

               // A 32-bit OS fails here with the same FaceSupportedOS reason as an OS that
               // CheckOSSupport rejects.
               bool osShopport = CheckOSSupport(factor);
               if (!osShopport || !OperatingSystemUtils.Is64BitOperatingSystem)
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceSupportedOS));
                    factor.status = Factor.FactorStatus.NotSupported;
                    return false;
               }

               // Requires the exact FaceFactor type, so a subclass that passes the is-test above
               // throws here instead of being checked.
               if(factor.GetType() != typeof(FaceFactor))
               {
                    throw new AuthenticateCheckException(ErrorStrings.FaceInvalidFactorTypeMessage);
               }

               FaceFactor faceFactor = factor as FaceFactor;

               // Reused as the out parameter of each scanner call below; C# requires each call to
               // assign it, so only the text from the failing call is reported.
               string error;
               // device
               if (!FaceScanner.HasGoodFaceDevice(out error))
               {
                    // Scanner error text is optional, but the Low-verbosity reason is always
                    // added, so the output names a cause even when the scanner gives none.
                    if(!string.IsNullOrEmpty(error))
                    {
                         factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                    }
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceSensorNotDetected));
                    factor.status = Factor.FactorStatus.NotSupported;
                    return true;
               }
               
               // 32-bit dll
               string factorDllPath = FaceScanner.GetFactorDllPath(faceFactor.FactorDll, out error);
               if (string.IsNullOrEmpty(factorDllPath))
               {
                    if (!string.IsNullOrEmpty(error))
                    {
                         factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                    }
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceMissingRegistryKey));
                    factor.status = Factor.FactorStatus.Supported;
                    return true;
               }

               // The '|' markers in the resource string are replaced with
               // FactorOutputManager.INDENT before the file name line is stored as info.
               factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(FaceMessages.IPTSecureFPFilename, Path.GetFileName(factorDllPath)).Replace("|", FactorOutputManager.INDENT)));
               if (!FaceScanner.DoesDllExist(factorDllPath, faceFactor.FactorDll, out error))
               {
                    if (!string.IsNullOrEmpty(error))
                    {
                         factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                    }
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceFactorDllMissing));
                    factor.status = Factor.FactorStatus.Supported;
                    return true;
               }
               // A signature failure stores the scanner text as info rather than as an error,
               // unlike the path and existence steps.
               if (!FaceScanner.IsDllSigned(factorDllPath, faceFactor.Issuers, out error))
               {
                    if (!string.IsNullOrEmpty(error))
                    {
                         factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                    }
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceFactorDllNotSigned));
                    factor.status = Factor.FactorStatus.Supported;
                    return true;
               }

               // 64-bit dll
               if (OperatingSystemUtils.Is64BitOperatingSystem)
               {
                    // Repeats the path, existence and signature sequence for the 64-bit DLL, using
                    // the same FactorDll entry and issuer list but the 64-bit reason strings.
                    string factorDllPath64 = FaceScanner.GetFactorDllPath64(faceFactor.FactorDll, out error);
                    if (string.IsNullOrEmpty(factorDllPath64))
                    {
                         if (!string.IsNullOrEmpty(error))
                         {
                              factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                         }
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceMissingRegistryKey64));
                         factor.status = Factor.FactorStatus.Supported;
                         return true;
                    }

                    factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(FaceMessages.IPTSecureFPFilename64, Path.GetFileName(factorDllPath64)).Replace("|", FactorOutputManager.INDENT)));
                    if (!FaceScanner.DoesDllExist(factorDllPath64, faceFactor.FactorDll, out error))
                    {
                         if (!string.IsNullOrEmpty(error))
                         {
                              factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                         }
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceFactorDllMissing64));
                         factor.status = Factor.FactorStatus.Supported;
                         return true;
                    }
                    if (!FaceScanner.IsDllSigned(factorDllPath64, faceFactor.Issuers, out error))
                    {
                         if (!string.IsNullOrEmpty(error))
                         {
                              factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, error));
                         }
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, FaceMessages.FaceFactorDllNotSigned64));
                         factor.status = Factor.FactorStatus.Supported;
                         return true;
                    }
               }

               // Reached only after the device and every DLL step have passed.
               factor.status = Factor.FactorStatus.ReadyForUse;
               return true;
          }
     }
}
