/*
 * FaceCheck calls these in order: device presence, then 32-bit and 64-bit DLL path lookup,
 * existence and signing against issuers, with failure text returned through errorMessage.
 */
using FactorCheckLibrary.Configuration;
using System.Collections.Generic;

namespace FactorCheckLibrary.Scanner
{
     public interface FaceScannable : Scannable
     {
          bool HasGoodFaceDevice(out string errorMessage);

          string GetFactorDllPath(FactorDll factorDll, out string errorMessage);

          string GetFactorDllPath64(FactorDll factorDll, out string errorMessage);

          bool DoesDllExist(string dllFullPath, FactorDll factorDll, out string errorMessage);

          bool IsDllSigned(string dllFullPath, List<string> issuers, out string errorMessage);
     }
}
