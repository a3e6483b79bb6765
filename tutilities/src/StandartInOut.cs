using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace tutilities
{
    /// <summary>
    /// A class that allows to access info message from within the code
    /// </summary>
    public class StandartInOut
    {
        private Process p;

        /// <summary>
        /// Constructor - creates a process and allows
        /// to set a property RedirectStandardError to true
        /// so that the error message is being sent into a standard stream
        /// </summary>
        public StandartInOut()
        {
            p = Process.GetCurrentProcess();
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
        }

        /// <summary>
        ///  A method that gets an error message from a standard stream
        /// </summary>
        /// <returns></returns>
        public String GetRedirectStandardErrorMessage()
        {
            try
            {
                return p.StandardError.ReadToEnd();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public String GetRedirectStandardOutputMessage()
        {
            try
            {
                return p.StandardOutput.ReadToEnd();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
