/*
 * Decides whether the fingerprint factor can be used and records the verdict on the factor. After
 * the base check, CheckFactor takes the soft-fingerprint route when no hardware sensor is found.
 * Otherwise it requires the driver DLL and picks the UWP or the regular factor DLL. It checks that
 * this DLL exists and is signed, and on a 64-bit OS does the same for its 64-bit counterpart, then
 * compares the driver version with the minimum. Each failure adds a reason and goes through
 * HandleSoftFPNoteStatus, which adds the soft-fingerprint note and sets NotSupported; passing
 * every step sets ReadyForUse.
 */
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;
using System.IO;

namespace FactorCheckLibrary.Checker.SecureFP
{
     public class SecureFPCheck : FactorCheckerBase
     {
          /// <summary>
          /// Casts the shared Scanner to the fingerprint interface and throws
          /// AuthenticateCheckException when it is another type.
          /// </summary>
          private FingerprintScannable FingerprintScanner
          {
               get
               {
                    if (!(this.Scanner is FingerprintScannable))
                    {
                         throw new AuthenticateCheckException("Wrong Scannable Type: " + this.Scanner.GetType().Name);
                    }
                    return this.Scanner as FingerprintScannable;
               }
          }

          /// <summary>
          /// Returns false only when the base check fails; every later outcome returns true with
          /// the verdict in factor.status. Unlike the face check, a failed DLL or driver step here
          /// gives NotSupported rather than Supported.
          /// </summary>
          public override bool CheckFactor(Factor factor)
          {
               if (!base.CheckFactor(factor))
               {
                    return false;
               }

               // Read once up front so every failure path below can pass it to
               // HandleSoftFPNoteStatus.
               bool hasSoftFP = FingerprintScanner.HasGoodSoftFingerprintDevice;
               // With no hardware sensor, a good soft device hands the decision to
               // SoftFPScanner.CheckSoftFingerprintFactor, and its returned status is stored
               // unchanged; with neither device, the factor is NotSupported and no reason is
               // added.
               if (!FingerprintScanner.HasGoodFingerprintDevice)
               {
                    if (hasSoftFP)
                    {
                         factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFingerprintType.Replace("|", FactorOutputManager.INDENT)));
                         factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensor.Replace("|", FactorOutputManager.INDENT)));
                         Factor.FactorStatus softFPStatus = SoftFPScanner.CheckSoftFingerprintFactor(this.FingerprintScanner, factor);
                         factor.status = softFPStatus;
                         return true;
                    }
                    else
                    {
                         factor.status = Factor.FactorStatus.NotSupported;
                         return true;
                    }
               }

               if (!FingerprintScanner.DoesDriverDllExists)
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.DriverNotInstalled));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }

               factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensor.Replace("|", FactorOutputManager.INDENT)));

               string factorDllPath = "";
               // The UWP probe passes true for the silent parameter, because a missing UWP DLL
               // only selects the regular path; the later existence check on the chosen path uses
               // the default.
               bool uwpDllExists = FingerprintScanner.DoesDllExist(FingerprintScanner.UWPFactorDllPath, true);
               if (!OperatingSystemUtils.Is64BitOperatingSystem)
               {
                    factorDllPath = uwpDllExists ? FingerprintScanner.UWPFactorDllPath : FingerprintScanner.FactorDllPath;
               }
               else
               {
                    bool uwp64DllExists = FingerprintScanner.DoesDllExist(FingerprintScanner.UWPFactorDllPath64, true);
                    // On a 64-bit OS the UWP DLLs must come as a pair. For example, with the
                    // 32-bit UWP DLL present and the 64-bit one absent, the present file name goes
                    // to info, an error names the 64-bit path, and the status is NotSupported.
                    // With both present the UWP path is used; with neither, the regular
                    // FactorDllPath is used.
                    if ((uwpDllExists && !uwp64DllExists) || (uwp64DllExists && !uwpDllExists))
                    {
                         factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.IPTSecureFPFilename, Path.GetFileName(uwpDllExists ? FingerprintScanner.UWPFactorDllPath : FingerprintScanner.UWPFactorDllPath64)).Replace("|", FactorOutputManager.INDENT)));
                         factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Dll not found in path: " + (uwpDllExists ? FingerprintScanner.UWPFactorDllPath64 : FingerprintScanner.UWPFactorDllPath)));
                         HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                         return true;
                    }
                    factorDllPath = uwpDllExists ? FingerprintScanner.UWPFactorDllPath : FingerprintScanner.FactorDllPath;
               }

               // Empty when no UWP DLL was chosen and the regular FactorDllPath is unset.
               if (string.IsNullOrEmpty(factorDllPath))
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.MissingDriverDLL));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }

               factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.IPTSecureFPFilename, Path.GetFileName(factorDllPath)).Replace("|", FactorOutputManager.INDENT)));
               if (!FingerprintScanner.DoesDllExist(factorDllPath))
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FactorDllMissing));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }
               if (!FingerprintScanner.IsDllSigned(factorDllPath))
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FactorDllNotSigned));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }

               // The 64-bit path follows the choice made above: the UWP 64-bit DLL when the UWP
               // 32-bit path was chosen, otherwise FactorDllPath64.
               if(OperatingSystemUtils.Is64BitOperatingSystem)
               {
                    string factorDllPath64 = FingerprintScanner.FactorDllPath64;
                    if(factorDllPath.Equals(FingerprintScanner.UWPFactorDllPath))
                    {
                         factorDllPath64 = FingerprintScanner.UWPFactorDllPath64;
                    }
                    if (string.IsNullOrEmpty(factorDllPath64))
                    {
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.MissingDriverDLL64));
                         HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                         return true;
                    }

                    factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.IPTSecureFPFilename64, Path.GetFileName(factorDllPath64)).Replace("|", FactorOutputManager.INDENT)));
                    if (!FingerprintScanner.DoesDllExist(factorDllPath64))
                    {
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FactorDllMissing64));
                         HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                         return true;
                    }
                    if (!FingerprintScanner.IsDllSigned(factorDllPath64))
                    {
                         factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FactorDllNotSigned64));
                         HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                         return true;
                    }
               }

               // A null driver version fails like a too-old one: the minimum version is given as
               // the reason, plus an info line for the unknown version.
               if (FingerprintScanner.DriverVersion == null)
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.MinimumDriverVersion, FingerprintScanner.MinDriverVersion)));
                    factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.UnknownDriverVersion.Replace("|", FactorOutputManager.INDENT)));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }

               factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.DriverVersion, FingerprintScanner.DriverDLLName, FingerprintScanner.DriverVersion).Replace("|", FactorOutputManager.INDENT)));
               // The comparison with MinDriverVersion is made by the scanner; this method only
               // reports the result.
               if (!FingerprintScanner.IsGoodDriverVersion)
               {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(SecureFPMessages.MinimumDriverVersion, FingerprintScanner.MinDriverVersion)));
                    HandleSoftFPNoteStatus(factor, hasSoftFP, Factor.FactorStatus.NotSupported);
                    return true;
               }

               factor.status = Factor.FactorStatus.ReadyForUse;
               return true;
          }

          /// <summary>
          /// Shared tail of every failure after the hardware sensor is found: it passes the
          /// soft-device flag to SoftFPScanner.AddSoftFPNote, then sets the given status, which
          /// every caller passes as NotSupported.
          /// </summary>
          private void HandleSoftFPNoteStatus(Factor factor, bool hasGoodSoftFingerprintDevice, Factor.FactorStatus status)
          {
               SoftFPScanner.AddSoftFPNote(factor, hasGoodSoftFingerprintDevice);
               factor.status = status;
          }
     }
}
