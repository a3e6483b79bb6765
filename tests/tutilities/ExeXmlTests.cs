using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ExeXml;
using Xunit;

namespace Tests.Tutilities
{
    public class ExeXmlTests
    {
        [Fact]
        public void MessagesAppendedOverSeveralPassesAreLoggedOnce()
        {
            List<string> errors;
            List<string> infos = RunExe(out errors,
                "w 0 PASS '<msg str=\"one\" />'",
                "w 0 PASS '<msg str=\"one\" /><msg str=\"two\" />'",
                "w 1 PASS '<msg str=\"one\" /><msg str=\"two\" /><msg str=\"three\" />'");

            Assert.Equal(new[] { "one", "two", "three" }, infos);
            Assert.Empty(errors);
        }

        [Fact]
        public void FailMessageIsLoggedOnceAsError()
        {
            List<string> errors;
            List<string> infos = RunExe(out errors,
                "w 0 fail '<msg str=\"reading\" /><msg str=\"bad value\" />'",
                "w 0 fail '<msg str=\"reading\" /><msg str=\"bad value\" />'",
                "w 1 fail '<msg str=\"reading\" /><msg str=\"bad value\" /><msg str=\"stopped\" />'");

            Assert.Equal(new[] { "reading" }, infos);
            Assert.Equal(new[] { "bad value", "stopped" }, errors);
        }

        /// <summary>
        /// Runs an external program that rewrites its XML file once per given pass (half a second
        /// apart, each with the messages so far) through the handler, and returns what it logged.
        /// </summary>
        private static List<string> RunExe(out List<string> errors, params string[] passes)
        {
            string dir = Path.Combine(Path.GetTempPath(), "exexml-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "writer.exe");
            var script = new List<string>
            {
                "#!/bin/sh",
                "x=\"${0%exe}xml\"",
                "w() { printf '<test done=\"%s\" status=\"%s\" message=\"\" params=\"0\"><allparams /><messages>%s</messages></test>' \"$1\" \"$2\" \"$3\" > \"$x.tmp\"; mv \"$x.tmp\" \"$x\"; }",
            };
            foreach (string pass in passes)
            {
                script.Add(pass);
                script.Add("sleep 0.5");
            }
            File.WriteAllText(exe, string.Join("\n", script) + "\n");
            Process.Start("chmod", "+x " + exe).WaitForExit();
            try
            {
                var m = new ixvotec.ixvotec();
                var infos = new List<string>();
                var errs = new List<string>();
                m.Wtinfo += s => { lock (infos) infos.Add(s); };
                m.Wterror += s => { lock (errs) errs.Add(s); };

                var handler = new Xml_exe_FileHandler(m, exe);
                handler.StartExeExecution();
                DateTime end = DateTime.Now.AddSeconds(20);
                while (handler.IsAlive() && DateTime.Now < end)
                    Thread.Sleep(100);

                Assert.False(handler.IsAlive());
                errors = errs;
                return infos;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
