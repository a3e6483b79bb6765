/*
 * Hardware and soft fingerprint device flags, regular, soft and UWP factor DLL paths in 32-bit and
 * 64-bit forms, DLL existence and signing checks, and driver version details.
 */
namespace FactorCheckLibrary.Scanner
{
     public interface FingerprintScannable : Scannable
     {
          bool HasGoodFingerprintDevice { get; }

          bool HasGoodSoftFingerprintDevice { get; }

          string FactorDllPath { get; }

          string FactorDllPath64 { get; }

          /// <summary>
          /// silent defaults to false; SecureFPCheck passes true only when probing the UWP DLL
          /// paths.
          /// </summary>
          bool DoesDllExist(string dllFullPath, bool silent = false);

          bool IsDllSigned(string dllFullPath);


          bool DoesDriverDllExists { get; }

          bool IsDriverDllSigned { get; }

          string DriverDLLName { get; }

          System.Version DriverVersion { get; }

          bool IsGoodDriverVersion { get; }

          System.Version MinDriverVersion { get; }


          string SoftFactorDllPath { get; }

          string SoftFactorDllPath64 { get; }


          bool DoesSoftDllExist(string dllFullPath);

          bool IsSoftDllSigned(string dllFullPath);


          string UWPFactorDllPath { get; }

          string UWPFactorDllPath64 { get; }
     }
}
