/*
 * Runs a TXEManuf executable on a remote system and judges the result.
 * FindTheCorrectPathForTxeManufOnSut picks the folder by platform and OS bitness, and for 64-bit
 * systems also the executable name. RunTxeManufTestOnSut runs that command through an ICMD proxy
 * and stores output, error output, exit code and the run result in fields that CheckIfTestPassed
 * reads, so the calls go path, run, check. Without the path call, the run uses the default folder
 * under the local application base directory and TXEManufWin.exe.
 */
using APSCommon.General;
using ConfigCore.DataStructure.Entiteis;
using ConfigTxe.DataStructures.Entities;
using System;
using Utils;
using Utils.TxeInfo;
using System.IO;
using Utils.Exceptions;

namespace RemoteUtils
{
    public class RemoteTxeManuf
    {
        private TxeEntity _txeEntity;
        private const string VER_BYT = "BYT";
        private const string VER_BSW = "BSW";
        private const string VER_APL = "APL";
        private const string VER_GLK = "GLK";
        public int ExitCode;
        private string COMMONAD = "TXEManufWin.exe";
        private string _txeManufPath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\Bin\TXEManuf\";

        public string TxeManufOutput = "";
        public string TxeManufErrOutput = "";


        public string Arguments = "";
        /// <summary>
        /// Passed unchanged to RunCommandLine, as is Arguments; -1 is only the default given here.
        /// </summary>
        public int Timeout = -1;
        private bool _lastRunResult;
        public RemoteTxeManuf(TxeEntity txeEntity, string args = "", int timeout = -1)
        {
            this.Arguments = args;
            this.Timeout = timeout;
            _txeEntity = txeEntity;
        }

        /// <summary>
        /// Uses the entity passed in, not the one from the constructor. It resets the path to a
        /// form that no longer starts with the application base directory. A platform other than
        /// BYT, BSW, APL or GLK throws, but only after the OS bits query has already run.
        /// </summary>
        public void FindTheCorrectPathForTxeManufOnSut(TxeEntity ConfigTxeEntity)
        {
            string osType = String.Empty;
            // The assignment inside the call keeps the OS bits in osType for the bitness choice
            // below. GetAndUpdateTxeOsBits also stores them on the entity.
            PETSServicesClient clientTxe = new PETSServicesClient(ConfigTxeEntity);
            clientTxe.Using(delegate (ITxeInfo proxy)
            { proxy.UpdateOsBits(osType = RemoteSutInformation.GetAndUpdateTxeOsBits(ConfigTxeEntity)); });

            _txeManufPath = @"\Extensions\Bin\TXEManuf\";

            string txeManufVer;
            switch (ConfigTxeEntity.SystemBlock.PlatformData.Platform)
            {
                case PlatformVersion.BYT:
                    {
                        txeManufVer = VER_BYT;
                        break;
                    }
                case PlatformVersion.BSW:
                    {
                        txeManufVer = VER_BSW;
                        break;
                    }
                case PlatformVersion.APL:
                    {
                        txeManufVer = VER_APL;
                        break;
                    }

                case PlatformVersion.GLK:
                    {
                        txeManufVer = VER_GLK;
                        break;
                    }
                
                default:
                    {
                        throw new Exception("Invalid Platform verion. " + ConfigTxeEntity.SystemBlock.PlatformData.Platform.ToString());
                    }
            }

            _txeManufPath = Path.Combine(_txeManufPath, txeManufVer);
            // Any OS bits text containing "64" selects win64 and the 64-bit executable, e.g.
            // "\Extensions\Bin\TXEManuf\APL\win64". Anything else, including an empty string,
            // selects win and keeps the current executable name.
            if (osType.Contains("64"))
            {
                _txeManufPath = Path.Combine(_txeManufPath, "win64");
                COMMONAD = "TXEManufWin64.exe";
            }
            else
            {
                _txeManufPath = Path.Combine(_txeManufPath, "win");
            }

            // The folder name is replaced only when it appears in the path and PROGRAMFILES(X86)
            // is not set in this process.
            if (!string.IsNullOrEmpty(_txeManufPath) && _txeManufPath.Contains("Program Files (x86)") && Environment.GetEnvironmentVariable("PROGRAMFILES(X86)") == null)
            {
                _txeManufPath = _txeManufPath.Replace("Program Files (x86)", "Program Files");
            }
        }

        /// <summary>
        /// Runs with the constructor's entity. The out arguments write directly into the public
        /// output fields, and the result is kept for CheckIfTestPassed.
        /// </summary>
        public bool RunTxeManufTestOnSut()
        {
            bool result = false;
            PETSServicesClient client = new PETSServicesClient(_txeEntity);
            client.Using(delegate(ICMD proxy)
            {
                result = proxy.RunCommandLine(_txeManufPath, COMMONAD, this.Arguments, this.Timeout, out this.TxeManufOutput, out TxeManufErrOutput);
                // Read in the same session, right after the command completes.
                this.ExitCode = proxy.ExitCode;
            });
            _lastRunResult = result;
            return result;
        }

        public bool CheckIfTestPassed()
        {
            // Pass requires a successful run, a zero exit code, non-empty standard output and the
            // absence of "failed" in standard output, ignoring case.
            return _lastRunResult && ExitCode == 0 && !string.IsNullOrEmpty(TxeManufOutput) && !TxeManufOutput.ToLower().Contains("failed");
        }
    }
}
