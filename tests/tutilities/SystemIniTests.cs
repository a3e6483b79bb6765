using System;
using System.IO;
using System.Linq;
using Intel.SSR.Formats.Ini;
using tutilities;
using Xunit;

namespace Tests.Tutilities
{
    public class SystemIniTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "system-" + Path.GetRandomFileName() + ".ini");

        /// <summary>Writes the lines as the ini file the operations use.</summary>
        private void WriteIni(params string[] lines)
        {
            File.WriteAllLines(_path, lines);
            SytemINIoperations.PathToIni = _path;
            SytemINIoperations.DevicesList = null;
        }

        public void Dispose()
        {
            SytemINIoperations.DevicesList = null;
            File.Delete(_path);
        }

        [Fact]
        public void AppendedDeviceIsFoundByItsIdBesideTheOnesInTheFile()
        {
            WriteIni(
                "[general]", "devices=1", "",
                "[Device1]", "Name=host-1", "Bus=0x0", "Device=0x1F", "Function=0x3", "DeviceID=0x8C22", "VendorID=0x8086",
                "MemSpace=Memory", "BaseAddress0=0xF7D1A000", "BaseAddress4=0xF040");
            SytemINIoperations.AppendDevice(new DeviceSectionTemplate("", "nic-1", "0x3", "0x0", "0x0", "0x10D3", "0x8086",
                "Memory", "0xF7C00000", "", "", "", "", "", "0x0", ""));
            SytemINIoperations.DevicesList = null;

            Assert.Equal(2, SytemINIoperations.GetNumberOfDevices());
            Assert.Equal(0xF7C00000UL, SytemINIoperations.GetDeviceValue("0x10D3", "BaseAddress0"));
            Assert.Equal(0xF040UL, SytemINIoperations.GetDeviceValue("8C22", "BaseAddress4"));
            Assert.Equal(new byte[] { 0x3, 0x0, 0x0 }, SytemINIoperations.GetBusDeviceFunction("10D3"));
        }

        [Fact]
        public void DeviceSectionsStayWhenTheDevicesCountIsMissing()
        {
            WriteIni(
                "[general]", "Date=01/02/2026 10:00:00", "",
                "[Device1]", "Name=host-1", "Bus=0x0", "Device=0x1F", "Function=0x3", "DeviceID=0x8C22", "VendorID=0x8086",
                "MemSpace=Memory", "BaseAddress4=0xF040");

            DeviceSectionTemplate device = SytemINIoperations.GetDevicesSectionTemplate("Device1");

            Assert.Equal("0x8C22", device.DeviceID);
            Assert.Contains("DeviceID=0x8C22", File.ReadAllLines(_path));
        }

        [Fact]
        public void CardIndexesNumberTheDuplicatesOfTheFirstDeviceAsThoseOfAnother()
        {
            WriteIni(
                "[general]", "devices=4", "",
                "[Device1]", "Name=nic-1", "DeviceID=0x10D3", "VendorID=0x8086", "",
                "[Device2]", "Name=nic-2", "DeviceID=0x10D3", "VendorID=0x8086", "",
                "[Device3]", "Name=host-1", "DeviceID=0x8C22", "VendorID=0x8086", "",
                "[Device4]", "Name=host-2", "DeviceID=0x8C22", "VendorID=0x8086");

            SytemINIoperations.AppendCardIndex();

            Assert.Equal(new[] { "0", "1", "0", "1" },
                new[] { 1, 2, 3, 4 }.Select(i => IniControl.IniReadValue(_path, "Device" + i, "CardIndx")));
        }

        [Fact]
        public void LoadDevicesSkipsASectionWithoutDeviceId()
        {
            WriteIni(
                "[general]", "devices=2", "",
                "[Device1]", "Name=bridge-1", "Bus=0x0", "Device=0x1C", "Function=0x0", "VendorID=0x8086", "MemSpace=Memory", "",
                "[Device2]", "Name=host-1", "Bus=0x0", "Device=0x1F", "Function=0x3", "DeviceID=0x8C22", "VendorID=0x8086",
                "MemSpace=Memory", "BaseAddress4=0xF040");

            var devices = SytemINIoperations.LoadDevices();

            Assert.Equal("0x8C22", Assert.Single(devices).DeviceID);
        }
    }
}
