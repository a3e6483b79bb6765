using System;
using Intel.PeTS.TDK;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.TestSetPlugins
{
    public class PluginStepTests
    {
        private static readonly string CardInfo = string.Join(Environment.NewLine, Lun(0, "0x100"), Lun(1, "0x400"));

        private static string Lun(int id, string allocUnits)
        {
            return string.Join(Environment.NewLine, "---- LUN " + id + " ----", "LUEnable : [0x1]", "BootLunID : [0x0]",
                "NumAllocUnits : [" + allocUnits + "]", "LogicalBlockSize : [0xC]", "bLUWriteProtect : [0x0]",
                "bMemoryType : [0x0]", "bDataReliability : [0x0]", "bLUQueueDepth : [0x20]", "bProvisioningType : [0x0]");
        }

        private static TestSetPluginsManager Manager()
        {
            var manager = TestSetPluginsManager.Me;
            if (!manager.IsTestSetPluginExists("PIUFS"))
                manager.AddTestSetPlugins(AppConfig.PluginsDir);
            return manager;
        }

        /// <summary>
        /// A step of a file-only plug-in found in the plug-ins folder gets its parameters, logs its
        /// results, and its serialized output feeds a later step through !GetValue(...)!.
        /// </summary>
        [Fact]
        public void PluginStepOutputReachesALaterStep()
        {
            var manager = Manager();
            var read = new Parameters();
            read.SetParameter("CardInfo", CardInfo, typeof(string), false);
            read.SetParameter("LunsInfo", null, typeof(string), false);
            IResultLogger logger = new RecordsLogger();

            Assert.True(manager.ExecTestBlock("PIUFS", "ReadCardInfo", ref read, ref logger, false));
            Assert.Contains(((IResultReader)logger).Records, r => r.Action == "Read Card Info completed" && r.Result == "Success");

            TestStepCommunicator.Me.Clear();
            ParameterInfo luns = read.GetParameter("LunsInfo");
            TestStepCommunicator.Me["LunsInfo", "ReadCardInfo"] = new TestStepCommunicator.FieldInfo(luns.Value, Type.GetType(luns.ValueType));

            var get = new Parameters();
            get.SetParameter("LunsInfo", TestStepCommunicator.Me.GetValueByPackageCommand("!GetValue(ReadCardInfo,LunsInfo)!", typeof(string)), luns.ValueType, false, Utils.GlobalParameter.ParameterValueTypes.OBJ);
            get.SetParameter("LUNId", "1", typeof(int), false);
            get.SetParameter("ParamName", "AllocUnits", typeof(string), false);
            get.SetParameter("ParamValue", string.Empty, typeof(string), false);
            logger = new RecordsLogger();

            bool passed = manager.ExecTestBlock("PIUFS", "GetLunParamValue", ref get, ref logger, false);
            Assert.True(passed, string.Join(" | ", Array.ConvertAll(((IResultReader)logger).Records, r => r.Action + ": " + r.Result)));
            Assert.Equal("1024", get.GetParameter("ParamValue").Value);
        }

        [Fact]
        public void InvalidParameterValueIsReportedAndRethrown()
        {
            var manager = Manager();
            var get = new Parameters();
            get.SetParameter("LUNId", "first", typeof(int), false);
            IResultLogger logger = new RecordsLogger();

            Assert.Throws<Utils.GlobalParameter.InvalidGlobalParameterException>(() => manager.ExecTestBlock("PIUFS", "GetLunParamValue", ref get, ref logger, false));
            Assert.Contains(((IResultReader)logger).Records, r => r.Result.StartsWith("Invalid package parameter"));
        }
    }
}
