/*
 * Runs an external executable and exchanges data with it through an XML file. Before launch,
 * PrepareArguments writes the parameters into allparams, clears messages, and resets done to "0"
 * and status to "PASS". StartExeExecution then starts the process and a background thread running
 * Run. That thread reloads the file, forwards each new msg element's str attribute to the message
 * handler, and stops once done reads "1". The handler and paths are fixed by a constructor or the
 * setters, while the process and thread fields are only filled by StartExeExecution, so
 * AbortCurrentExecution needs it to have run first.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ixvotec;

namespace ExeXml
{
    /// <summary>
    /// Holds the status text that Run compares against the lowercased status attribute of the test
    /// element.
    /// </summary>
    internal sealed class xml_exe_ConstNames
    {
        public const string FAIL = "fail";
    }

    public class Xml_exe_FileHandler
    {
        private string xmlPath;
        private string exePath;
        /// <summary>
        /// Passed as the thread argument to Run, which logs every message from the file through it.
        /// </summary>
        private ixvotec.ixvotec msgHandler;
        /// <summary>
        /// Set by StartProcess; null until StartExeExecution has run, which KillCurrentProcess
        /// checks for.
        /// </summary>
        private Process p;
        /// <summary>
        /// Null until a SetParameters overload runs; while null, PrepareArguments only resets
        /// messages, done and status, and leaves allparams untouched.
        /// </summary>
        private object[] parameters;
        /// <summary>
        /// Polling thread created by StartExeExecution; AbortCurrentExecution and IsAlive
        /// dereference it without a null check.
        /// </summary>
        private Thread t;

        #region ctor
        /// <summary>
        /// Leaves both paths null, so XmlPath and ExePath must be assigned before
        /// StartExeExecution.
        /// </summary>
        public Xml_exe_FileHandler()
        {

        }

        public Xml_exe_FileHandler(ixvotec.ixvotec _msgHandler, string _exePath, string _xmlPath)
        {
            try
            {
                // PathValidator needs the file to exist and the path to end with the extension,
                // compared case-sensitively, so a path ending in ".EXE" is rejected.
                if (!Xml_exe_Validator.PathValidator(_xmlPath, ".xml") || !Xml_exe_Validator.PathValidator(_exePath, ".exe"))
                {
                    throw new Exception("Bad xml Path or exe Path");
                }
                this.xmlPath = _xmlPath;
                this.exePath = _exePath;
                this.msgHandler = _msgHandler;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public Xml_exe_FileHandler(ixvotec.ixvotec _msgHandler, string _exePath)
        {
            try
            {
                if (!Xml_exe_Validator.PathValidator(_exePath, ".exe"))
                {
                    throw new Exception("Bad exe Path");
                }
                this.exePath = _exePath;
                this.msgHandler = _msgHandler;
                // Cutting three characters keeps the dot; for example "C:\t\run.exe" becomes
                // "C:\t\run.xml".
                this.xmlPath = _exePath.Substring(0, _exePath.Length - 3) + "xml";
                // Writes a new skeleton file, replacing any existing file at the derived path.
                InitXmlFile(this.xmlPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        public string XmlPath
        {
            set
            {
                // Unlike the constructors, this performs no existence or extension check.
                this.xmlPath = value;
            }
        }

        public string ExePath
        {
            set
            {
                // Unlike the constructors, this performs no existence or extension check.
                this.exePath = value;
            }
        }

        //overloads for parameters set
        public void SetParameters(object _parameter1)
        {
            this.parameters = new object[1];
            this.parameters[0] = _parameter1;
        }

        public void SetParameters(object _parameter1, object _parameter2)
        {
            this.parameters = new object[2];
            this.parameters[0] = _parameter1;
            this.parameters[1] = _parameter2;
        }

        public void SetParameters(object _parameter1, object _parameter2, object _parameter3)
        {
            this.parameters = new object[3];
            this.parameters[0] = _parameter1;
            this.parameters[1] = _parameter2;
            this.parameters[2] = _parameter3;
        }

        /// <summary>
        /// An empty list gives a zero-length, non-null array, so PrepareArguments still rewrites
        /// allparams and sets params to "0".
        /// </summary>
        public void SetParameters(ArrayList _parameters)
        {
            this.parameters = new object[_parameters.Count];
            for (int i = 0; i < _parameters.Count; i++)
            {
                this.parameters[i] = _parameters[i];
            }
        }

        public void StartExeExecution()
        {
            try
            {
                // The file must be prepared before the process starts so the executable reads the
                // new parameters and an empty message list.
                PrepareArguments(xmlPath, this.parameters);
                StartProcess(exePath);
                //start to file follow
                t = new Thread(new ParameterizedThreadStart(Run));
                // Run receives the handler as an object and casts it back to ixvotec.
                t.Start(msgHandler);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reports the polling thread, not the process; the thread ends after a pass that saw done
        /// as "1", or when an exception ends Run.
        /// </summary>
        public bool IsAlive()
        {
            return t.IsAlive;
        }

        public void AbortCurrentExecution()
        {
            try
            {
                // The thread is stopped before the process is killed, so no further messages are
                // forwarded while the process shuts down.
                t.Abort();
                if (!p.HasExited)
                {
                    p.Kill();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Run(object msgHandler)
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            xml.XmlResolver = null;
            ixvotec.ixvotec m = (ixvotec.ixvotec)msgHandler;
            String failMessage = String.Empty;
            try
            {
                int lastMessageHandled = 0;
                bool done = false;
                String message = "";
                while (true)
                {
                    try
                    {
                        // While the other program is writing, the file can be locked or missing.
                        // Those errors, and a partly written document, retry after 500 ms.
                        xml.Load(xmlPath);
                    }
                    catch (XmlException)
                    {
                        Thread.Sleep(500);
                        continue;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(500);
                        continue;
                    }

                    // done is read before this pass's messages are handled, so messages written
                    // together with done="1" are still logged before the loop exits.
                    done = IsDone(xml);
                    XmlNodeList messagesPerTime = xml.SelectNodes("//msg");
                    // lastMessageHandled counts messages already logged in earlier passes, so the
                    // loop starts at the first new message of the reloaded list.
                    int i = lastMessageHandled;
                    for (; i < messagesPerTime.Count; i++)
                    {
                        XmlNode node = messagesPerTime[i];
                        //If fail - add failMessage
                        if (xml["test"].Attributes["status"].Value.ToLower() == xml_exe_ConstNames.FAIL)
                        {
                            XmlNode failNode = messagesPerTime[messagesPerTime.Count - 1];
                            failMessage = failNode.Attributes["str"].Value;
                        }
                        message = node.Attributes["str"].Value;

                        //if theres a fail - add this messages to the message queue
                        if (failMessage != string.Empty)
                        {
                            if (message != failMessage)
                                m.wtinfo(message);
                        }
                        else
                            m.wtinfo(message);
                    }
                    // wterror fires only on passes that handled new messages; for example, three
                    // new messages with status fail give two wtinfo calls and one wterror for the
                    // last.
                    if (failMessage != string.Empty && i > lastMessageHandled)
                        m.wterror(failMessage);

                    lastMessageHandled = i;
                    //When done
                    if (done)
                        break;

                    // Short pause between successful reloads; load errors use the longer 500 ms
                    // pause above.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing test element or str attribute, ends the
                // thread after showing a message box.
                MessageBox.Show(string.Format("Error! {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// True only when the done attribute is exactly "1"; a missing attribute throws, and Run
        /// turns that into its error box.
        /// </summary>
        private bool IsDone(XmlDocument xml)
        {
            try
            {
                if (xml["test"].Attributes["done"].Value == "1")
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Kills the current exe process
        /// </summary>
        public void KillCurrentProcess()
        {
            try
            {
                if (p != null)
                    p.Kill();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Update the xml with the given parameters
        /// </summary>
        private static void PrepareArguments(string _xmlPath, object[] args)
        {
            try
            {
                // With no parameters, the file is reset but its params count and allparams
                // contents stay as they were.
                if (args == null)
                {
                    XmlDocument resetXml = new XmlDocument();
                    resetXml.XmlResolver = null;
                    resetXml.Load(_xmlPath);
                    resetXml.SelectSingleNode("//messages").InnerXml = "";
                    resetXml["test"].Attributes["done"].Value = "0";
                    resetXml["test"].Attributes["status"].Value = "PASS";
                    resetXml.Save(_xmlPath);
                    return;
                }
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(_xmlPath);
                XmlNode root = xml.SelectSingleNode("//allparams");
                // params holds the count, so the executable knows how many paramN elements to
                // read.
                xml["test"].Attributes["params"].Value = args.Length.ToString();
                root.InnerXml = "";
                for (int i = 0; i < args.Length; i++)
                {
                    XmlAttribute Xmlatt = xml.CreateAttribute("val");
                    XmlAttribute attType = xml.CreateAttribute("type");
                    // Appending to InnerXml reparses the whole content each time, giving empty
                    // elements param0, param1 and so on in order.
                    root.InnerXml += ("<param" + i + "/>");
                    // Only boxed int, string, long, float and double are accepted; any other type,
                    // such as short or decimal, throws before Save, so the file is left unchanged.
                    if (args[i] is Int32)
                    {
                        Xmlatt.Value = ((Int32)args[i]).ToString();
                        attType.Value = "int";
                    }
                    else if (args[i] is String)
                    {
                        Xmlatt.Value = ((String)args[i]).ToString();
                        attType.Value = "string";
                    }
                    else if (args[i] is Int64)
                    {
                        Xmlatt.Value = ((Int64)args[i]).ToString();
                        attType.Value = "long";
                    }
                    else if (args[i] is Single)
                    {
                        // ToString uses the current culture, so floats and doubles may be written
                        // with a comma as the decimal separator.
                        Xmlatt.Value = ((Single)args[i]).ToString();
                        attType.Value = "float";
                    }
                    else if (args[i] is Double)
                    {
                        Xmlatt.Value = ((Double)args[i]).ToString();
                        attType.Value = "double";
                    }
                    else
                        throw new Exception("one of the varaiables type given are not supported");

                    root["param" + i.ToString()].Attributes.Append(Xmlatt);
                    root["param" + i.ToString()].Attributes.Append(attType);
                }
                root = xml.SelectSingleNode("//messages");
                root.InnerXml = "";
                xml["test"].Attributes["done"].Value = "0";
                xml["test"].Attributes["status"].Value = "PASS";
                xml.Save(_xmlPath);
            }
            catch (XmlException xex)
            {
                throw xex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void StartProcess(string _exePath)
        {
            try
            {
                this.p = new Process();
                p.StartInfo.FileName = _exePath;
                // No command-line arguments are set; the executable receives its parameters only
                // through the XML file.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = false;
                p.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the skeleton &lt;test done="0" status="PASS" message="" params="0"&gt; with empty
        /// allparams and messages children, which PrepareArguments and Run later expect to find.
        /// </summary>
        private void InitXmlFile(string _xmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlAttribute att = doc.CreateAttribute("done");
                doc.AppendChild(doc.CreateElement("test"));
                att = doc.CreateAttribute("done");
                att.Value = "0";
                doc["test"].Attributes.Append(att);

                att = doc.CreateAttribute("status");
                att.Value = "PASS";
                doc["test"].Attributes.Append(att);

                att = doc.CreateAttribute("message");
                att.Value = "";
                doc["test"].Attributes.Append(att);

                att = doc.CreateAttribute("params");
                att.Value = "0";
                doc["test"].Attributes.Append(att);


                doc["test"].AppendChild(doc.CreateElement("allparams"));
                doc["test"].AppendChild(doc.CreateElement("messages"));

                doc.Save(_xmlPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }

    internal static class Xml_exe_Validator
    {
        public static bool PathValidator(string Path, string ext)
        {
            // EndsWith is culture-sensitive and case-sensitive, and a missing file fails
            // regardless of its name.
            if (!File.Exists(Path) || (!Path.EndsWith(ext)))
            {
                return false;
            }
            else
                return true;
        }
    }
}
