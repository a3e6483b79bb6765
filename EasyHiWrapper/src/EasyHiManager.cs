/*
 * Loads a native EasyHI library from a fixed file under the application's base directory and runs
 * commands through it. Each construction loads the library into a static handle shared by all
 * instances and records its firmware version numbers in static fields. The static Invoke and
 * GetCommandDetails methods use that shared handle, so they depend on a loaded handle that no
 * Dispose has released. Before a HiCommand is invoked, its details are looked up to get the
 * friendly name that the API call takes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using EasyHI;

namespace EasyHiWrapper
{
    /// <summary>
    /// The native handle is static, so every instance shares one library load, which the last
    /// instance disposed releases.
    /// </summary>
    public class EasyHiManager : IDisposable
    {
        private static EasyHIapi hapi;
        private static int liveInstances;
        private bool disposed;
        public static uint MajorVersion;
        public static uint MinorVersion;
        
        public EasyHiManager()
        {
            // The path is relative to the application base directory, so a base of C:\App\ gives
            // C:\App\Extensions\Bin\EasyHi.
            string directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Extensions\Bin\EasyHi");
            if (Directory.Exists(directory))
            {
                string file = Path.Combine(directory, "default.bin");
                try
                {
                    // An existing handle is disposed before the load, so each construction reloads
                    // the shared library.
                    if (hapi != null)
                    {
                        hapi.Dispose();
                        hapi = null;
                    }
                    hapi = new EasyHIapi(file);
                    Interlocked.Increment(ref liveInstances);
                    // These fields are static, so they hold the versions from the most recent
                    // successful load.
                    MajorVersion = hapi.FwMajorVersion;
                    MinorVersion = hapi.FwMinorVersion;
                }
                catch (Exception ex)
                {
                    // Any load failure is rethrown as a plain Exception that carries only the
                    // inner message.
                    throw new Exception("Cannot initialize EasyHIapi, " + ex.Message);
                }
            }
            else
            {
                throw new IOException(string.Format("Directory {0} not found", directory));
            }
        }

        /// <summary>
        /// Resolves the command to its friendly name, then calls the overload without arguments
        /// when Parameters is null.
        /// </summary>
        public XmlNode invoke(HiCommand Command)
        {
            try
            {
                uint intCommand = Convert.ToUInt32(Command.CommandID.Substring(2), 16);
                CommandDetails cmdDetails = GetCommandDetails(Command);
                XmlNode output = null;
                if (Command.Parameters != null)
                {
                    output = hapi.Invoke(Command.Client, cmdDetails.FriendlyName, Command.Parameters);
                }
                else {
                    output = hapi.Invoke(Command.Client, cmdDetails.FriendlyName);
                }
                return output;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The command name goes straight to the API without any lookup of command details.
        /// </summary>
        public static XmlNode Invoke(string client, string Command, Dictionary<string, object> args = null)
        {
            try
            {
                return hapi.Invoke(client, Command, args);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// IntCommandID parses the hex digits after a two-character prefix, so "0x1A" becomes 26,
        /// which is then cast to CmdId.
        /// </summary>
        public static CommandDetails GetCommandDetails(HiCommand command)
        {
            return hapi.GetCommandDetails(command.Client, (CmdId)command.IntCommandID);
        }

        /// <summary>
        /// Commands run in list order, and each reply is keyed by its CommandID string, so a
        /// repeated ID keeps only the last reply. An exception from any command propagates, and the
        /// replies already collected are lost.
        /// </summary>
        public static Dictionary<string,XmlNode> Invoke(List<HiCommand> Commands)
        {
            try
            {
                Dictionary<string, XmlNode> replies = new Dictionary<string, XmlNode>();
                foreach (HiCommand command in Commands) {
                    CommandDetails cmdDetails = GetCommandDetails(command);
                    XmlNode output = null;
                    if (command.Parameters != null)
                    {
                        output = hapi.Invoke(command.Client, cmdDetails.FriendlyName, command.Parameters);
                    }
                    else
                    {
                        output = hapi.Invoke(command.Client, cmdDetails.FriendlyName);
                    }
                    replies[command.CommandID] = output;
                }
                return replies;
            }
            catch
            {
                throw;
            }
        }
        
        public static string XmlToString(XmlNode xmlNode)
        {
            using (StringWriter sw = new StringWriter())
            {
                // The writer is disposed, which flushes it, before the StringWriter is read.
                using (XmlTextWriter xtw = new XmlTextWriter(sw) { Formatting = Formatting.Indented })
                    xmlNode.WriteTo(xtw);
                return sw.ToString();
            }
        }

        public void Dispose()
        {
            // The flag ensures that calling Dispose more than once on the same instance decrements
            // the shared count only once.
            if (disposed)
                return;
            disposed = true;
            // The handle is released only when the last live instance is disposed.
            if (Interlocked.Decrement(ref liveInstances) > 0)
                return;
            if (hapi != null)
            {
                hapi.Dispose();
            }
            hapi = null;
        }
    }
}
