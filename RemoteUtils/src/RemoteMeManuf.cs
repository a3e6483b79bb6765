/*
 * Runs memanufwin.exe on a remote system through a PETSServicesClient ICMD proxy and judges an NFC
 * test from the text it prints. The constructor fixes the arguments, the timeout and the list of
 * NFC error phrases. The folder can be switched to a version-specific one before the run. A run
 * stores stdout, stderr and the exit code in public fields. CheckIfNFCTestPassed reads only the
 * stored stdout, so it means something only after RunMeManufTestOnSut.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using System.Collections.Generic;
using ConfigCore;
using ConfigMe;
using ConfigMe.DataStructure.Entiteis;
using System.Threading;
using Utils;
using Utils.Exceptions;
using ConfigMe.DataStructure;
using Microsoft.Win32;

namespace RemoteUtils
{
    public class RemoteMeManuf
    {
        #region Members
        /// <summary>
        /// Default folder under the local application base directory, used unless
        /// FindTheCurrectPathForMeManufOnSut replaces it.
        /// </summary>
        private string _meManufPath = @AppDomain.CurrentDomain.BaseDirectory + "Extensions" + @"\Bin\MEManuf\";
        private const string COMMONAD = "memanufwin.exe";
        public string MeManufOutput = "";
        public string MeManufErrOutput = "";
        public string Arguments = "";
        public int Timeout = -1;
        private MeEntity _meEntity;
        private List<string> NFCErrors;
        public int ExitCode;
        #endregion

        #region C'tors
        public RemoteMeManuf(MeEntity meEntity, bool ignoreRFErrors, string args = "", int timeout = -1)
        {
            Arguments = args;
            Timeout = timeout;
            _meEntity = meEntity;
            NFCErrors = new List<string>
            {
                {"I2C address or alert pin is not configured correctly"},
                {"Internal error - alert pin"},
                {"I2C communications failed"},
                {"Alert pin failed"},
                {"Cannot communicate with NFC module"},
                {"Internal error – self-test"},
                {"NFC reset pin failure"},
                {"NFC RF - module is in the wrong state"},                             
                {"NFC RF - timed out"}
            };
            // The antenna phrase counts as a failure only when RF errors are not ignored.
            if (!ignoreRFErrors)
                NFCErrors.Add("NFC RF - antenna not present or blocked");
        }

        #endregion

        #region Methods
        public void FindTheCurrectPathForMeManufOnSut(Version majorVersion)
        {
            // Discards the default and restarts from a root-relative folder before adding the
            // version suffix. For example, 9.5 gives "\Extensions\Bin\MEManuf\9.5.x" and 11.8
            // gives "\Extensions\Bin\MEManuf\11.x".
            _meManufPath = @_meManufPath = @"\Extensions" + @"\Bin\MEManuf\";
            if (majorVersion?.Major == 9 && majorVersion?.Minor == 5)
                _meManufPath += "9.5.x";
            else
                _meManufPath = _meManufPath + majorVersion?.Major + ".x";
            
            // On machines without the PROGRAMFILES(X86) variable, a "Program Files (x86)" path
            // segment is rewritten to "Program Files".
            if (!String.IsNullOrEmpty(_meManufPath) && _meManufPath.Contains("Program Files (x86)") && (Environment.GetEnvironmentVariable("PROGRAMFILES(X86)") == null))
                _meManufPath = _meManufPath.Replace("Program Files (x86)", "Program Files");
        }

        public bool RunMeManufTestOnSut()
        {
            PETSServicesClient client = new PETSServicesClient(_meEntity);
            bool result = false;
            client.Using<ICMD>(proxy =>
            {
                // The out arguments write straight into the public output fields, and the return
                // value is the proxy's own success flag.
                result = proxy.RunCommandLine(_meManufPath, COMMONAD, Arguments, Timeout, out MeManufOutput, out MeManufErrOutput); 
                ExitCode = proxy.ExitCode;
            });
            return result;
        }

        public bool CheckIfNFCTestPassed()
        {
            if (String.IsNullOrEmpty(MeManufOutput))
                return false;
            // Both sides are lowercased, so matching ignores case. Splitting on CR and LF
            // separately leaves empty entries, which match nothing.
            var messageArray = MeManufOutput.ToLower().Split(new char[] { '\r', '\n' });
            foreach (var msg in messageArray)
            {
                // The test fails on the first line that contains any listed phrase as a substring.
                // Empty output also counts as a failure.
                foreach (var err in NFCErrors)
                {
                    if (msg.Contains(err.ToLower()))
                        return false;
                }
            }
            return true;
        }
        #endregion
    }
}
