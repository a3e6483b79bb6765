using System;
using System.Linq;
using HeciDriver;
using Intel.PeTS.TDK;
using lanmeNia;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIMeBios
{
    // The ME BIOS steps run as the runner runs them: the step found by its TestBlock name, its properties set,
    // Exec with a records logger; the platform is the NAL and HECI stand-ins seeded from platform.img and me.ini.
    [Collection("Platform")]
    public class PIMeBiosTests
    {
        private const uint MEI = 0x16, LPC = 0x1F, FWSTS1 = 0x10, GEN_PMCON = 0x2B, SID_SVID = 0x0B;

        internal static bool Run(Type anyStep, string name, out RecordsLogger log, params (string, object)[] properties)
        {
            Type type = anyStep.Assembly.GetTypes().Single(t =>
                t.GetCustomAttributes(typeof(TestBlockAttribute), false).Cast<TestBlockAttribute>().Any(a => a.Name == name));
            var step = (ITestBlock)Activator.CreateInstance(type, true);
            foreach (var (property, value) in properties) type.GetProperty(property).SetValue(step, value);
            log = new RecordsLogger();
            IResultLogger logger = log;
            return step.Exec(ref logger);
        }

        private static string Text(RecordsLogger log)
        {
            return string.Join("\n", log.Records.Select(r => r.Action + " " + r.Result));
        }

        /// <summary>Runs body with a PCI register changed, then puts it back.</summary>
        private static void WithPci(uint device, uint function, uint dword, Func<uint, uint> change, Action body)
        {
            NalwinWrapper.Initialize();
            uint saved = PciConfigSpace.Read(0, device, function, dword);
            try
            {
                PciConfigSpace.Write(0, device, function, dword, change(saved));
                body();
            }
            finally
            {
                PciConfigSpace.Write(0, device, function, dword, saved);
                NalwinWrapper.Exit();
            }
        }

        private static bool Cf9gr(out RecordsLogger log)
        {
            return Run(typeof(global::PIMeBios.TBCf9grClearing), "TBCf9grLockingOrUnlocking", out log,
                ("ManufModeBitVal", 0), ("ClearBitVal", 0), ("LockBitVal", 1));
        }


        [Fact]
        public void Cf9grUnlockedFails()
        {
            RecordsLogger log = null;
            WithPci(LPC, 0, GEN_PMCON, v => v & ~0x80000000u, () => Assert.False(Cf9gr(out log)));
            Assert.Contains(log.Records, r => r.Result == "0 (Unlocked)");
        }

        [Fact]
        public void Cf9grInManufacturingModeStopsBeforeReadingCf9gr()
        {
            RecordsLogger log = null;
            WithPci(MEI, 0, FWSTS1, v => v | 0x10, () => Assert.False(Cf9gr(out log)));
            Assert.DoesNotContain(log.Records, r => r.Action.StartsWith("CF9GR"));
        }


        [Fact]
        public void DramInitDoneWithoutUmaFails()
        {
            RecordsLogger log = null;
            WithPci(MEI, 0, FWSTS1, v => v & ~0x1C0u, () => Assert.False(Run(typeof(global::PIMeBios.TBCf9grClearing), "DramInitDone", out log)));
            Assert.Contains("not using UMA", Text(log));
        }


        [Fact]
        public void EndOfPostBeforePostBootFails()
        {
            string saved = MeFirmware.State["BiosBootState"];
            MeFirmware.State["BiosBootState"] = "1";
            try
            {
                RecordsLogger log;
                Assert.False(Run(typeof(global::PIMeBios.TBEndOfPost), "TBEndOfPost", out log, ("LPH", "EHL")));
                Assert.Contains(log.Records, r => r.Result == "IN_BOOT");
            }
            finally
            {
                MeFirmware.State["BiosBootState"] = saved;
            }
        }

        [Fact]
        public void EndOfPostOnEhlLeavesAnOpenDriverSessionOpen()
        {
            // The EHL branch never starts the driver but stops it in finally; a session opened by someone else
            // must survive that.
            NalwinWrapper.Initialize();
            try
            {
                RecordsLogger log;
                Assert.True(Run(typeof(global::PIMeBios.TBEndOfPost), "TBEndOfPost", out log, ("LPH", "EHL")), Text(log));
                Assert.Equal(0x90000245u, PciConfigSpace.Read(0, MEI, 0, FWSTS1));
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }


        [Fact]
        public void PciZeroKtSubsystemIdFails()
        {
            RecordsLogger log = null;
            WithPci(MEI, 3, SID_SVID, v => v & 0xFFFF, () => Assert.False(Run(typeof(global::PIMeBios.TBPciSidSvid), "TBPciSidSvid", out log)));
            Assert.Contains(log.Records, r => r.Action.StartsWith("KT SID") && r.Result.Contains("Fail"));
        }
    }
}
