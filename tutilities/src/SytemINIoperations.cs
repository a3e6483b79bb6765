using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Intel.SSR.Common.Paths;
using Intel.SSR.Formats.Ini;
namespace tutilities
{
    // This class is a tool that help to parse 'system.ini' file and provide single approach to 'system.ini' file.
    public static class SytemINIoperations
    {
        /// <summary>
        /// Path to the 'system.ini' file.
        /// </summary>
        private static string pathToIni = Paths.SystemINI;

        /// <summary>
        /// Path to the 'system.ini' file.
        /// </summary>
        public static string PathToIni
        {
            get { return SytemINIoperations.pathToIni; }
            set { SytemINIoperations.pathToIni = value; }
        }


        /// <summary>
        /// Cached list of devices loaded from 'system.ini'.
        /// </summary>
        private static List<DeviceSectionTemplate> devicesList = null;
        /// <summary>
        /// Cached list of devices loaded from 'system.ini'.
        /// </summary>
        public static List<DeviceSectionTemplate> DevicesList
        {
            get { return SytemINIoperations.devicesList; }
            set { SytemINIoperations.devicesList = value; }
        }


        /// <summary>
        /// This function load device/s from 'system.ini' file to 'System.Collections.Generic.List' object.
        /// Only devices which have name, device id, vendor id and memSpace are returned.
        /// </summary>
        /// <returns>
        /// <see cref="System.Collections.Generic.List{DeviceSectionTemplate}"/>
        /// <remarks>
        /// This function load device/s from 'system.ini' file.
        /// </remarks>
        /// <exception cref="Exception">
        /// If function can not fined file 'system.ini' or can not parse the file,
        /// function will throw Exception
        /// </exception>
        /// </returns>
        public static List<DeviceSectionTemplate> LoadDevices()
        {
            List<DeviceSectionTemplate> list = null;
            string strNumDevices = string.Empty;
            int nNum;
            string deviceName = string.Empty;
            string deviceID = string.Empty;
            string vendorID = string.Empty;
            string memSpace = string.Empty;
            string headerType = string.Empty;

            try
            {
                list = new List<DeviceSectionTemplate>();

                strNumDevices = IniControl.IniReadValue(PathToIni, "General", "Devices");
                if (strNumDevices == string.Empty)
                {
                    return list;
                }

                // A non-numeric Devices value throws here. An empty value is handled above and
                // returns an empty list.
                nNum = Int32.Parse(strNumDevices);
                if (nNum == 0)
                {
                    return list;
                }
                DeviceSectionTemplate deviceSec;

                for (int i = 0; i < nNum; i++)
                {
                    // Sections are read as Device1..DeviceN. Values here keep any "0x" prefix,
                    // unlike GetDevices, which removes it.
                    if (IniControl.IniReadValue(PathToIni, "Device" + (i + 1).ToString(), "DeviceID") == string.Empty)
                    {
                        continue;
                    }
                    deviceSec = GetDevicesSectionTemplate("Device" + (i + 1).ToString());

                    deviceName = deviceSec.DeviceName;
                    deviceID = deviceSec.DeviceID;
                    vendorID = deviceSec.VendorID;
                    memSpace = deviceSec.MemSpace;

                    // Entries missing any of these four keys are dropped silently. The result can
                    // therefore be shorter than the Devices count.
                    if (deviceName != string.Empty &&
                        deviceID != string.Empty &&
                        vendorID != string.Empty &&
                        memSpace != string.Empty)
                    {
                        list.Add(deviceSec);
                    }
                }
                return list;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function check if 'System.ini' file exist.
        /// </summary>
        /// <returns>
        /// bool
        /// <exception cref="Exception">
        /// Thrown when function can not check if file exist
        /// </exception>
        ///
        /// </returns>
        public static bool IsSystemIniFileExist()
        {
            try
            {
                return File.Exists(PathToIni);
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function retrive the date when 'System.ini' file was created.
        /// </summary>
        /// <returns>string</returns>
        public static string GetSystemINIDate()
        {
            string strDate = string.Empty;

            ini iniObj = null;
            try
            {
                iniObj = new ini(PathToIni);
                // The reader is created before the existence check. A missing file is reported
                // with this message, not by the reader.
                if (IsSystemIniFileExist() == false)
                {
                    throw new Exception("Can not find 'System.INI' file!");
                }

                strDate = iniObj.IniReadValue("General", "Date");
                // An empty Date value is an error here, not a default.
                if (strDate == "")
                {
                    throw new Exception("Can not find 'Date' section!");
                }
                return strDate;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function retrive the number of devices in 'system.ini' file.
        /// </summary>
        /// <returns>int - represent the number of devices in 'System.ini' file</returns>
        public static int GetNumberOfDevices()
        {
            StreamWriter sw = null;
            ini iniObj = null;
            try
            {
                string strNumDevices = string.Empty;
                int nNum;
                iniObj = new ini(PathToIni);


                if (!IsSystemIniFileExist())
                {
                    // The file is created before it is read, so a missing file counts as zero
                    // devices, not an error.
                    CreateEmptySystemIniFile();
                }
                strNumDevices = iniObj.IniReadValue("General", "Devices");
                if (strNumDevices == "")
                {
                    // An empty or missing Devices key is written as 0. Any device sections that
                    // are in the file are kept.
                    UpdateNumberOfDevicesInGeneralSection(0);
                    strNumDevices = "0";
                }
                // A non-numeric Devices value throws FormatException here.
                nNum = Int32.Parse(strNumDevices);

                return nNum;
            }
            catch (Exception exc)
            {
                if (sw != null)
                {
                    sw.Close();
                }
                throw exc;
            }
        }


        /// <summary>
        /// This function create new 'system.ini' file.
        /// </summary>
        private static void CreateEmptySystemIniFile()
        {
            StreamWriter sw = null;

            try
            {
                // false means overwrite: any existing file at PathToIni is truncated.
                sw = new StreamWriter(PathToIni, false);
                sw.WriteLine("[General]");
                sw.WriteLine("devices=0");
                sw.Close();
            }
            catch (Exception exc)
            {
                if (sw != null)
                {
                    sw.Close();
                }
                throw exc;
            }
        }


        /// <summary>
        /// This function check if device is exist in 'system.ini' file.
        /// </summary>
        /// <param name="deviceID">string: The desired DeviceID</param>
        /// <param name="vendorID">string: The desired VendorID</param>
        /// <returns>bool</returns>
        public static bool IsDeviceExist(string deviceID, string vendorID)
        {
            bool found = false;

            try
            {
                GetDevices();
                //1. Validation and adjust
                //

                deviceID = Converter.Remove0x(deviceID);
                vendorID = Converter.Remove0x(vendorID);

                //2. Check if device is exist
                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    string iniVendorID = devicesList[i].VendorID;

                    // Both ids are compared case-insensitively after "0x" is removed. The first
                    // section matching both ends the search.
                    if (deviceID.ToLower() == iniDeviceID.ToLower() && vendorID.ToLower() == iniVendorID.ToLower())
                    {
                        found = true;
                        break;
                    }
                }
                return found;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return the memory space type of the first device
        /// with the specified device id.
        /// If memory space is not "target" the function return Host.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public static MemSpaceType GetDeviceMemSpace(string deviceID)
        {
            try
            {

                List<DeviceSectionTemplate> list = GetDevicesSectionTemplates(deviceID);
                if (list.Count == 0)
                {
                    return MemSpaceType.None;
                }

                // Only the first matching entry decides the result. An empty MemSpace gives None,
                // not Host.
                if (list[0].MemSpace == string.Empty)
                {
                    return MemSpaceType.None;
                }

                // Only the exact lower-case "target" counts as Target. "t" or "Target" fall
                // through to Host.
                if (list[0].MemSpace == "target")
                {
                    return MemSpaceType.Target;
                }
                else
                {
                    // If memory space is host or undefined
                    // set to host by default
                    return MemSpaceType.Host;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function is part of creating 'csv file' features.
        /// The idea is to list devices by number of cards,
        /// meaning, create list of device that based on the information about
        /// how match devices we can put on one card.
        /// </summary>
        /// <param name="bdfList">System.Collections.Generic.List - Contains bus device function informaition</param>
        /// <param name="totalDeviceOnCard">Total devices per card</param>
        /// <returns></returns>
        public static List<List<BusDeviceFunction>> GetOrderedDevicesToNumberOfCards(List<BusDeviceFunction> bdfList, int totalDeviceOnCard)
        {
            List<List<BusDeviceFunction>> busDevFunctionTotalCards = new List<List<BusDeviceFunction>>();
            List<BusDeviceFunction> cardDevices = new List<BusDeviceFunction>();

            try
            {
                // Check variables
                if (bdfList.Count == 0)
                {
                    return busDevFunctionTotalCards;
                }

                if (bdfList.Count == 1 || bdfList.Count == totalDeviceOnCard)
                {
                    // The caller's own list object is put in the result, not a copy, so later
                    // changes to either are shared.
                    busDevFunctionTotalCards.Add(bdfList);
                    return busDevFunctionTotalCards;
                }

                for (int i = 0; i < bdfList.Count; i++)
                {
                    // Devices are split into groups of totalDeviceOnCard in list order. For 5
                    // devices and 2 per card, the result is [d1,d2], [d3,d4], [d5]. A zero group
                    // size throws DivideByZeroException once the list has more than one entry.
                    if ((i % totalDeviceOnCard) == 0 && i != 0)
                    {
                        busDevFunctionTotalCards.Add(cardDevices);
                        cardDevices = new List<BusDeviceFunction>();
                        cardDevices.Add(bdfList[i]);
                    }
                    else
                    {
                        cardDevices.Add(bdfList[i]);
                    }

                }

                // This adds the last group, which may hold fewer than totalDeviceOnCard devices.
                if (cardDevices.Count != 0)
                {
                    busDevFunctionTotalCards.Add(cardDevices);
                }
                return busDevFunctionTotalCards;

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function return list of bus device function object that conatin for every
        /// device deviceID specified in the 'system.ini' the details about the bus device function attributes.
        /// i.e: device name = host-1, device id=0x1234 - the function will look in the 'systen.ini' file and
        /// retrieve all the bus device function of this device.
        /// </summary>
        /// <param name="deviceID">string: desire device</param>
        /// <returns>List of bus device function objects with all devices details. Can be empty list.</returns>
        public static List<BusDeviceFunction> GetBusDeviceFunctionList(string deviceID)
        {
            List<BusDeviceFunction> bdfList = new List<BusDeviceFunction>();
            BusDeviceFunction bdf = null;
            string bus = string.Empty;
            string device = string.Empty;
            string function = string.Empty;
            uint devId1 = 0;
            uint devId2 = 0;
            bool convert1 = false;
            bool convert2 = false;
            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                // Make sure all values are without "0x"
                deviceID = Converter.Remove0x(deviceID);

                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    string iniVendorID = devicesList[i].VendorID;
                    // Both sides are parsed as hex numbers, so "00a5" and "A5" compare equal.
                    // Entries whose id does not parse are skipped, not reported.
                    convert1 = UInt32.TryParse(deviceID.ToLower(), System.Globalization.NumberStyles.HexNumber, null, out devId1);
                    convert2 = UInt32.TryParse(Converter.Remove0x(iniDeviceID).ToLower(), System.Globalization.NumberStyles.HexNumber, null, out devId2);

                    if (convert1)
                    {
                        if (convert2)
                        {
                            if (devId1 == devId2)
                            {
                                bus = devicesList[i].Bus;
                                device = devicesList[i].Device;
                                function = devicesList[i].Function;
                                if (!string.IsNullOrEmpty(bus) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(function))
                                {
                                    bdf = new BusDeviceFunction();
                                    bdf.Bus = Converter.Remove0x(bus);
                                    bdf.Device = Converter.Remove0x(device);
                                    bdf.Function = Converter.Remove0x(function);
                                    bdfList.Add(bdf);
                                }
                            }
                        }
                    }

                }
                return bdfList;

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        /// <summary>
        /// This function return list of bus device function object that conatin for device
        /// specified in the 'system.ini' the details about the bus device function attributes.
        /// Using deviceID and vendorID ad filters.
        /// </summary>
        /// <param name="deviceID">string: desire device id</param>
        /// <param name="vendorID">string: desire vendor id</param>
        /// <returns>List of bus device function objects with device details. Can be empty list.</returns>
        public static List<BusDeviceFunction> GetBusDeviceFunctionList(string deviceID, string vendorID)
        {
            List<BusDeviceFunction> bdfList = new List<BusDeviceFunction>();
            BusDeviceFunction bdf = null;
            string inVendorId, inBus, inDevice, inFunction;
            uint devId1 = 0;
            uint devId2 = 0;
            uint venId1 = 0;
            uint venId2 = 0;
            bool convert1 = false;
            bool convert2 = false;
            bool convert3 = false;
            bool convert4 = false;
            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                // Make sure all values are without "0x"
                deviceID = Converter.Remove0x(deviceID);
                vendorID = Converter.Remove0x(vendorID);


                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    string iniVendorID = devicesList[i].VendorID;
                    // Both sides are parsed as hex, so leading zeros and letter case do not affect
                    // the match. An entry where either id fails to parse is left out.
                    convert1 = UInt32.TryParse(deviceID.ToLower(), System.Globalization.NumberStyles.HexNumber, null, out devId1);
                    convert2 = UInt32.TryParse(vendorID.ToLower(), System.Globalization.NumberStyles.HexNumber, null, out venId1);
                    convert3 = UInt32.TryParse(Converter.Remove0x(iniDeviceID).ToLower(), System.Globalization.NumberStyles.HexNumber, null, out devId2);
                    convert4 = UInt32.TryParse(Converter.Remove0x(iniVendorID).ToLower(), System.Globalization.NumberStyles.HexNumber, null, out venId2);

                    if (convert1)
                    {
                        if (convert2)
                        {
                            if (convert3)
                            {
                                if (convert4)
                                {
                                    if (devId1 == devId2 && venId1 == venId2)
                                    {
                                        inBus = devicesList[i].Bus;
                                        inDevice = devicesList[i].Device;
                                        inFunction = devicesList[i].Function;
                                        if (!string.IsNullOrEmpty(inBus) && !string.IsNullOrEmpty(inDevice) && !string.IsNullOrEmpty(inFunction))
                                        {
                                            bdf = new BusDeviceFunction();
                                            bdf.Bus = Converter.Remove0x(inBus);
                                            bdf.Device = Converter.Remove0x(inDevice);
                                            bdf.Function = Converter.Remove0x(inFunction);
                                            bdfList.Add(bdf);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    
                }
                return bdfList;

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function return list of bus device function object for every
        /// device in 'system.ini' whose device id equals the specified numeric device id.
        /// </summary>
        /// <param name="_deviceID">uint: desire device id</param>
        /// <returns>List of bus device function objects with all devices details. Can be empty list.</returns>
        public static List<BusDeviceFunction> GetBusDeviceFunctionList(uint _deviceID)
        {
            List<BusDeviceFunction> bdfList = new List<BusDeviceFunction>();
            BusDeviceFunction bdf = null;
            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                string bus, device, function;
                // "X" gives upper-case hex with no leading zeros, for example 0x0A5 gives "A5".
                // The case is folded below, but a stored "00A5" still does not match.
                string hexDeviceID = _deviceID.ToString("X");

                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    if (hexDeviceID.ToLower() == Converter.Remove0x(iniDeviceID).ToLower())
                    {
                        bus = devicesList[i].Bus;
                        device = devicesList[i].Device;
                        function = devicesList[i].Function;
                        if (!string.IsNullOrEmpty(bus) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(function))
                        {
                            bdf = new BusDeviceFunction();
                            bdf.Bus = Converter.Remove0x(bus);
                            bdf.Device = Converter.Remove0x(device);
                            bdf.Function = Converter.Remove0x(function);
                            bdfList.Add(bdf);
                        }
                    }
                }
                return bdfList;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return bus device function corespondent to desire device
        /// using deviceID and vendordID parameters.
        /// </summary>
        /// <param name="deviceID">string: the device id</param>
        /// <param name="vendorID">string: the vendor id</param>
        /// <returns>byte[] Contain bus,device,function or null is not found</returns>
        public static byte[] GetBusDeviceFunction(string deviceID, string vendorID)
        {
            byte[] array = null;

            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                // Make sure all values are without "0x"
                deviceID = Converter.Remove0x(deviceID);
                vendorID = Converter.Remove0x(vendorID);

                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    string iniVendorID = devicesList[i].VendorID;
                    if (deviceID == Converter.Remove0x(iniDeviceID) && vendorID == Converter.Remove0x(iniVendorID))
                    {
                        string bus, device, function;
                        bus = devicesList[i].Bus;
                        device = devicesList[i].Device;
                        function = devicesList[i].Function;
                        if (!string.IsNullOrEmpty(bus) && !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(function))
                        {
                            array = new byte[3];
                            // Each part must fit in a byte (0 to FF), or Parse throws.
                            array[0] = byte.Parse(Converter.Remove0x(bus), System.Globalization.NumberStyles.HexNumber);
                            array[1] = byte.Parse(Converter.Remove0x(device), System.Globalization.NumberStyles.HexNumber);
                            array[2] = byte.Parse(Converter.Remove0x(function), System.Globalization.NumberStyles.HexNumber);
                            break;
                        }
                        // The search stops at the first id/vendor match. If that entry lacks bus,
                        // device or function, null is returned even if a later entry has them.
                        return null;
                    }
                }
                return array;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return bus device function corespondent to desire device
        /// using only deviceID parameter.
        /// </summary>
        /// <param name="deviceID">string: the device id</param>
        /// <returns>byte[] Contain bus,device,function or null is not found</returns>
        public static byte[] GetBusDeviceFunction(string deviceID)
        {
            byte[] array = null;

            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                // Make sure all values are without "0x"
                deviceID = Converter.Remove0x(deviceID);

                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    // Only the input has "0x" removed, and the comparison is case-sensitive. It
                    // matches only when the letter case equals the cached value.
                    if (deviceID == iniDeviceID)
                    {
                        string bus, device, function;
                        bus = devicesList[i].Bus;
                        device = devicesList[i].Device;
                        function = devicesList[i].Function;
                        if (bus == string.Empty ||
                            device == string.Empty ||
                            function == string.Empty)
                        {
                            return null;
                        }

                        array = new byte[3];
                        // These values are parsed without removing "0x". This works only because
                        // GetDevices stored them already stripped. Values above FF overflow a byte
                        // and throw.
                        array[0] = byte.Parse(bus, System.Globalization.NumberStyles.HexNumber);
                        array[1] = byte.Parse(device, System.Globalization.NumberStyles.HexNumber);
                        array[2] = byte.Parse(function, System.Globalization.NumberStyles.HexNumber);
                        break;
                    }
                }
                return array;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return device section template that constracted of values
        /// from specify section in 'system.ini' file.
        /// </summary>
        /// <param name="sectionName">string: section name</param>
        /// <returns>DeviceSectionTemplate</returns>
        public static DeviceSectionTemplate GetDevicesSectionTemplate(string sectionName)
        {
            ini iniObj = null;
            DeviceSectionTemplate dt = null;
            try
            {
                iniObj = new ini(PathToIni);

                // This count is not used, but the call can still create or reset the file as
                // GetNumberOfDevices does.
                int totalDevices = GetNumberOfDevices();
                string strValue = iniObj.IniReadValue(sectionName, "DeviceID");
                // A section without DeviceID is treated as missing. LoadDevices skips such
                // sections before calling here.
                if (strValue == string.Empty)
                {
                    throw new Exception(string.Format("Can not find section: {0}", sectionName));
                }
                string headerName = sectionName;
                string deviceName = iniObj.IniReadValue(sectionName, "Name");
                string bus = iniObj.IniReadValue(sectionName, "Bus");
                string device = iniObj.IniReadValue(sectionName, "Device");
                string function = iniObj.IniReadValue(sectionName, "Function");
                string deviceID = strValue;
                string vendorID = iniObj.IniReadValue(sectionName, "VendorID");
                string memSpace = iniObj.IniReadValue(sectionName, "MemSpace");
                string baseAddress0 = iniObj.IniReadValue(sectionName, "BaseAddress0");
                string baseAddress1 = iniObj.IniReadValue(sectionName, "BaseAddress1");
                string baseAddress2 = iniObj.IniReadValue(sectionName, "BaseAddress2");
                string baseAddress3 = iniObj.IniReadValue(sectionName, "BaseAddress3");
                string baseAddress4 = iniObj.IniReadValue(sectionName, "BaseAddress4");
                string baseAddress5 = iniObj.IniReadValue(sectionName, "BaseAddress5");
                string headerType = iniObj.IniReadValue(sectionName, "HeaderType");
                string subBusRange = iniObj.IniReadValue(sectionName, "SubbusRange");

                dt = new DeviceSectionTemplate(headerName, deviceName, bus, device, function, deviceID, vendorID, memSpace,
                    baseAddress0, baseAddress1, baseAddress2, baseAddress3, baseAddress4, baseAddress5, headerType, subBusRange);

                return dt;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return list of device section templates that constracted of values
        /// from 'system.ini' according to with bus, device and function filters.
        /// </summary>
        /// <param name="bus">byte</param>
        /// <param name="device">byte</param>
        /// <param name="function">byte</param>
        /// <returns>return list of device section templates</returns>
        public static List<DeviceSectionTemplate> GetDevicesSectionTemplates(byte bus, byte device, byte function)
        {
            List<DeviceSectionTemplate> list = null;
            try
            {
                GetDevices();

                list = new List<DeviceSectionTemplate>();

                for (int i = 0; i < devicesList.Count; i++)
                {
                    if (!string.IsNullOrEmpty(devicesList[i].Bus) &&
                        !string.IsNullOrEmpty(devicesList[i].Device) &&
                        !string.IsNullOrEmpty(devicesList[i].Function) &&
                        byte.Parse(Converter.Remove0x(devicesList[i].Bus), System.Globalization.NumberStyles.HexNumber) == bus &&
                        byte.Parse(Converter.Remove0x(devicesList[i].Device), System.Globalization.NumberStyles.HexNumber) == device &&
                        byte.Parse(Converter.Remove0x(devicesList[i].Function), System.Globalization.NumberStyles.HexNumber) == function)
                    {
                        // Clones are returned, so callers can change them without altering the
                        // cached list.
                        list.Add((DeviceSectionTemplate)devicesList[i].Clone());
                    }
                }
                return list;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return list of device section templates
        /// there constracted of values from 'system.ini'
        /// according to deviceID that was specified.
        /// </summary>
        /// <param name="deviceID">string: device</param>
        /// <returns></returns>
        public static List<DeviceSectionTemplate> GetDevicesSectionTemplates(string deviceID)
        {
            List<DeviceSectionTemplate> list = null;
            try
            {
                GetDevices();

                list = new List<DeviceSectionTemplate>();
                deviceID = Converter.Remove0x(deviceID);

                for (int i = 0; i < devicesList.Count; i++)
                {
                    // The input has "0x" removed, and the case is folded to match the cached ids,
                    // which GetDevices stored without a prefix.
                    if (deviceID.ToLower() == devicesList[i].DeviceID.ToLower())
                    {
                        list.Add((DeviceSectionTemplate)devicesList[i].Clone());
                    }
                }
                return list;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return list of device section templates
        /// there constracted of values from 'system.ini'
        /// according to deviceID and vendorID that was specified.
        /// </summary>
        /// <param name="deviceID">string: device</param>
        /// <param name="vendorID">string: vendor</param>
        /// <returns></returns>
        public static List<DeviceSectionTemplate> GetDevicesSectionTemplates(string deviceID, string vendorID)
        {
            List<DeviceSectionTemplate> list = null;
            try
            {
                GetDevices();

                list = new List<DeviceSectionTemplate>();
                deviceID = Converter.Remove0x(deviceID);
                vendorID = Converter.Remove0x(vendorID);

                for (int i = 0; i < devicesList.Count; i++)
                {
                    if (deviceID.ToLower() == devicesList[i].DeviceID.ToLower() &&
                        vendorID.ToLower() == devicesList[i].VendorID.ToLower())
                    {
                        list.Add((DeviceSectionTemplate)devicesList[i].Clone());
                    }
                }
                return list;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function check if desire deviceID device exist in 'System.ini' file.
        /// </summary>
        /// <param name="deviceID">string: desire deviceID</param>
        /// <returns>bool: true is deviceID exist else false</returns>
        public static bool IsDeviceExist(string deviceID)
        {
            bool found = false;

            try
            {
                // Remove unavailable characters
                deviceID = Converter.Remove0x(deviceID);

                GetDevices();
                for (int i = 0; i < DevicesList.Count; i++)
                {
                    if (deviceID.ToLower() == DevicesList[i].DeviceID.ToLower())
                    {
                        found = true;
                        break;
                    }
                }
                return found;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return the value of desire key that resides under specified <b>device</b>
        /// section. The specified <b>device</b> section can be find by <b>devid</b>,<b>bus</b>,<b>device</b>,<b>function</b> parameters.
        /// </summary>
        /// <param name="devid">string: device id</param>
        /// <param name="bus">string: bus number</param>
        /// <param name="device">string: device number</param>
        /// <param name="function">string: function number</param>
        /// <param name="key">string: key name - BaseAddress0, Bus, VendorID etc</param>
        /// <returns></returns>
        public static ulong GetDeviceValue(string devid, string bus, string device, string function, string key)
        {
            string returnValue = string.Empty;
            ulong value = 0;
            bool found = false;

            try
            {
                devid = Converter.Remove0x(devid);
                bus = Converter.Remove0x(bus);
                device = Converter.Remove0x(device);
                function = Converter.Remove0x(function);
                // This check looks at the device id only. If no section also matches bus, device
                // and function, the loop finds nothing and an exception is thrown below.
                if (!IsDeviceExist(devid))
                {
                    throw new Exception("Can not find device with deviceID: " + devid);
                }
                GetDevices();

                // Get the device section according to the device id, bus, device and function
                for (int i = 0; i < DevicesList.Count; i++)
                {
                    string tempDeviceID = DevicesList[i].DeviceID;
                    string tempBus = DevicesList[i].Bus;
                    string tempDevice = DevicesList[i].Device;
                    string tempFunction = DevicesList[i].Function;

                    // All four comparisons are exact and case-sensitive. GetDevices has already
                    // stripped "0x" from the cached values, and the inputs are stripped above.
                    if (tempDeviceID == devid && tempBus == bus && device == tempDevice && function == tempFunction)
                    {
                        found = true;
                        switch (key)
                        {
                            case "BaseAddress0":
                                returnValue = DevicesList[i].BaseAddress0;
                                break;
                            case "BaseAddress1":
                                returnValue = DevicesList[i].BaseAddress1;
                                break;
                            case "BaseAddress2":
                                returnValue = DevicesList[i].BaseAddress2;
                                break;
                            case "BaseAddress3":
                                returnValue = DevicesList[i].BaseAddress3;
                                break;
                            case "BaseAddress4":
                                returnValue = DevicesList[i].BaseAddress4;
                                break;
                            case "BaseAddress5":
                                returnValue = DevicesList[i].BaseAddress5;
                                break;
                            case "Bus":
                                returnValue = DevicesList[i].Bus;
                                break;
                            case "Device":
                                returnValue = DevicesList[i].Device;
                                break;
                            case "Function":
                                returnValue = DevicesList[i].Function;
                                break;
                            case "VendorID":
                                returnValue = DevicesList[i].VendorID;
                                break;
                            case "DeviceID":
                                returnValue = DevicesList[i].DeviceID;
                                break;
                            default:
                                throw new Exception(string.Format("Can not find: {0} key in device section!", key));
                        }

                        if (returnValue == string.Empty)
                        {
                            throw new Exception(string.Format("Key: {0} under device: {1} is empty!", key, DevicesList[i].DeviceHeaderName));
                        }
                        // Every value, including Bus and DeviceID, is read as hex. A stored "10"
                        // returns 16.
                        value = UInt64.Parse(Converter.Remove0x(returnValue), System.Globalization.NumberStyles.HexNumber);
                        break;
                    }
                }


            }
            catch (Exception exc)
            {
                throw exc;
            }

            if (!found)
            {
                throw new Exception(string.Format("Can not find device with deviceID: {0} at bus {1}, device {2}, function {3}", devid, bus, device, function));
            }
            return value;
        }


        /// <summary>
        /// This function return the value of desire key that resides under specified <b>device</b>
        /// section. The specified <b>device</b> section can be find by <b>devid</b> parameters.
        /// </summary>
        /// <param name="devid">string: device id</param>
        /// <param name="key">string: key name - BaseAddress0, Bus, VendorID etc</param>
        /// <returns></returns>
        public static ulong GetDeviceValue(string devid, string key)
        {
            string returnValue = string.Empty;
            ulong value = 0;

            try
            {
                devid = Converter.Remove0x(devid);

                if (!IsDeviceExist(devid))
                {
                    throw new Exception("Can not find device with deviceID: " + devid);
                }
                GetDevices();

                // Get the device section according to the device id
                for (int i = 0; i < DevicesList.Count; i++)
                {
                    string tempDeviceID = DevicesList[i].DeviceID;

                    // This is the first section in file order with the id. Other sections with the
                    // same id are never read.
                    if (tempDeviceID == devid)
                    {
                        switch (key)
                        {
                            case "BaseAddress0":
                                returnValue = DevicesList[i].BaseAddress0;
                                break;
                            case "BaseAddress1":
                                returnValue = DevicesList[i].BaseAddress1;
                                break;
                            case "BaseAddress2":
                                returnValue = DevicesList[i].BaseAddress2;
                                break;
                            case "BaseAddress3":
                                returnValue = DevicesList[i].BaseAddress3;
                                break;
                            case "BaseAddress4":
                                returnValue = DevicesList[i].BaseAddress4;
                                break;
                            case "BaseAddress5":
                                returnValue = DevicesList[i].BaseAddress5;
                                break;
                            case "Bus":
                                returnValue = DevicesList[i].Bus;
                                break;
                            case "Device":
                                returnValue = DevicesList[i].Device;
                                break;
                            case "Function":
                                returnValue = DevicesList[i].Function;
                                break;
                            case "VendorID":
                                returnValue = DevicesList[i].VendorID;
                                break;
                            case "DeviceID":
                                returnValue = DevicesList[i].DeviceID;
                                break;
                            default:
                                throw new Exception(string.Format("Can not find: {0} key in device section!", key));
                        }

                        if (returnValue == string.Empty)
                        {
                            throw new Exception(string.Format("Key: {0} under device: {1} is empty!", key, DevicesList[i].DeviceHeaderName));
                        }
                        value = UInt64.Parse(Converter.Remove0x(returnValue), System.Globalization.NumberStyles.HexNumber);
                        break;
                    }
                }


            }
            catch (Exception exc)
            {
                throw exc;
            }

            return value;
        }

        /// <summary>
        /// This function return the value of desire key that resides under specified <b>device</b>
        /// section. The specified <b>device</b> section can be find by <b>devid</b> and <b>venid</b> parameters.
        /// </summary>
        /// <param name="devid">string: device id</param>
        /// <param name="venid">string: vendor id</param>
        /// <param name="key">string: key name</param>
        /// <returns>ulong</returns>
        public static ulong GetDeviceValue(string devid, string venid, string key)
        {
            string returnValue = string.Empty;
            ulong value = 0;

            try
            {
                devid = Converter.Remove0x(devid);
                venid = Converter.Remove0x(venid);

                // The existence check ignores the vendor id. A device id present under another
                // vendor passes this check and then returns 0.
                if (!IsDeviceExist(devid))
                {
                    throw new Exception("Can not find device with deviceID: " + devid);
                }
                GetDevices();

                // Get the device section according to the device id and vendor id
                for (int i = 0; i < DevicesList.Count; i++)
                {
                    string tempDeviceID = DevicesList[i].DeviceID;
                    string tempVendorID = DevicesList[i].VendorID;

                    if (tempDeviceID == devid && tempVendorID == venid)
                    {
                        switch (key)
                        {
                            case "BaseAddress0":
                                returnValue = DevicesList[i].BaseAddress0;
                                break;
                            case "BaseAddress1":
                                returnValue = DevicesList[i].BaseAddress1;
                                break;
                            case "BaseAddress2":
                                returnValue = DevicesList[i].BaseAddress2;
                                break;
                            case "BaseAddress3":
                                returnValue = DevicesList[i].BaseAddress3;
                                break;
                            case "BaseAddress4":
                                returnValue = DevicesList[i].BaseAddress4;
                                break;
                            case "BaseAddress5":
                                returnValue = DevicesList[i].BaseAddress5;
                                break;
                            case "Bus":
                                returnValue = DevicesList[i].Bus;
                                break;
                            case "Device":
                                returnValue = DevicesList[i].Device;
                                break;
                            case "Function":
                                returnValue = DevicesList[i].Function;
                                break;
                            case "VendorID":
                                returnValue = DevicesList[i].VendorID;
                                break;
                            case "DeviceID":
                                returnValue = DevicesList[i].DeviceID;
                                break;
                            default:
                                throw new Exception(string.Format("Can not find: {0} key in device section!", key));
                        }

                        if (returnValue == string.Empty)
                        {
                            throw new Exception(string.Format("Key: {0} under device: {1} is empty!", key, DevicesList[i].DeviceHeaderName));
                        }
                        value = UInt64.Parse(Converter.Remove0x(returnValue), System.Globalization.NumberStyles.HexNumber);
                        break;
                    }
                }


            }
            catch (Exception exc)
            {
                throw exc;
            }

            return value;
        }


        /// <summary>
        /// This function get devices from 'system.ini' file to 'System.Collections.Generic.List' object.
        /// </summary>
        /// <returns>System.Collections.Generic.List - devices</returns>
        public static List<DeviceSectionTemplate> GetDevices()
        {
            ini iniObj = null;
            // The device list is loaded from the file once and then served from memory. Later
            // edits to the file, including ones made through this class, are not re-read until
            // DevicesList is set back to null.
            if (devicesList != null)
            {
                return devicesList;
            }

            List<DeviceSectionTemplate> list = null;
            try
            {
                iniObj = new ini(PathToIni);
                list = new List<DeviceSectionTemplate>();

                int nNum;
                nNum = GetNumberOfDevices();


                string strSectioName = "Device";
                DeviceSectionTemplate device;

                for (int i = 0; i < nNum; i++)
                {
                    // "0x" is removed from every numeric key, so all later lookups compare bare
                    // hex strings. Name and MemSpace are kept as written.
                    device = new DeviceSectionTemplate(strSectioName + (i + 1).ToString(),
                           iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "Name"),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "Bus")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "Device")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "Function")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "DeviceID")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "VendorID")),
                           iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "MemSpace"),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress0")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress1")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress2")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress3")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress4")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "BaseAddress5")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "HeaderType")),
                           Converter.Remove0x(iniObj.IniReadValue(strSectioName + (i + 1).ToString(), "SubbusRange")));

                    list.Add(device);
                }
                // The cache is assigned only after every section has been read. If any read
                // throws, devicesList stays null and the next call tries the whole load again.
                devicesList = list;

                return list;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return number of device in 'system.ini' eith specified device id and vendor id.
        /// </summary>
        /// <param name="deviceID">string: device id</param>
        /// <param name="vendorID">string: vendor id</param>
        /// <returns>int</returns>
        public static int GetNumberOfDevices(string deviceID, string vendorID)
        {
            int strNumDevices = 0;
            string strInDevice = Converter.Remove0x(deviceID);
            string strInVendor = Converter.Remove0x(vendorID);

            // This loads the cache only when it is empty. After that, the count reflects the file
            // as it was first read.
            if (DevicesList == null)
            {
                GetDevices();
            }

            for (int i = 0; i < devicesList.Count; i++)
            {
                // This is an exact, case-sensitive string match against the cached ids, which have
                // no "0x" prefix.
                if (devicesList[i].DeviceID == strInDevice &&
                    devicesList[i].VendorID == strInVendor)
                {
                    strNumDevices++;
                }
            }
            return strNumDevices;
        }


        /// <summary>
        /// This function add new device to 'system.ini' file
        /// Take note, the device is added to the loaded devices list only if its device id does not exist there.
        /// </summary>
        /// <param name="device">tutilities.DeviceSectionTemplate</param>
        public static void AppendDevice(DeviceSectionTemplate device)
        {
            // If the file is missing, this call creates a new file with zero devices before
            // anything is appended. A missing Devices key is set to 0.
            int numOfDevices = GetNumberOfDevices();

            //
            // Fill system ini file!
            //
            IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "Name", device.DeviceName);

            if (!string.IsNullOrEmpty(device.Bus))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "Bus", device.Bus);
            }

            if (!string.IsNullOrEmpty(device.Device))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "Device", device.Device);
            }

            if (!string.IsNullOrEmpty(device.Function))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "Function", device.Function);
            }

            if (!string.IsNullOrEmpty(device.DeviceID))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "DeviceID", device.DeviceID);
            }

            if (!string.IsNullOrEmpty(device.VendorID))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "VendorID", device.VendorID);
            }

            if (!string.IsNullOrEmpty(device.MemSpace))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "MemSpace", device.MemSpace);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress0))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress0", device.BaseAddress0);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress1))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress1", device.BaseAddress1);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress2))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress2", device.BaseAddress2);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress3))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress3", device.BaseAddress3);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress4))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress4", device.BaseAddress4);
            }

            if (!string.IsNullOrEmpty(device.BaseAddress5))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "BaseAddress5", device.BaseAddress5);
            }

            // SubbusRange is not written, so an appended device never carries one in the file.
            if (!string.IsNullOrEmpty(device.HeaderType))
            {
                IniControl.IniWriteValue(pathToIni, "Device" + (numOfDevices + 1).ToString(), "HeaderType", device.HeaderType);
            }

            // The count is raised only after the section is written. If a write fails first, the
            // [General] count still refers to the old number of devices.
            UpdateNumberOfDevicesInGeneralSection((uint)(numOfDevices + 1));
            UpdateDateInGeneralSection();

            GetDevices();
            // IsDeviceExist compares by device id only. A second device with the same id is
            // written to the file but not added to the cached list.
            if (DevicesList != null && !IsDeviceExist(device.DeviceID))
            {
                // The cache holds the caller's object, so later changes to it show up in lookups.
                DevicesList.Add(device);
            }
        }


        /// <summary>
        /// This function change number of devices in 'system.ini' file
        /// </summary>
        /// <param name="numberOfDevices">uint: the number of device in the ini file</param>
        public static void UpdateNumberOfDevicesInGeneralSection(uint numberOfDevices)
        {
            IniControl.IniWriteValue(pathToIni, "General", "Devices", numberOfDevices.ToString());
        }


        /// <summary>
        /// This function writes the current date to the [General] section of system.ini.
        /// </summary>
        public static void UpdateDateInGeneralSection()
        {
            // The date uses the current culture's default format, so its text depends on the
            // machine's regional settings.
            IniControl.IniWriteValue(pathToIni, "General", "Date", System.DateTime.Now.ToString());
        }


        /// <summary>
        /// This function append CardIndex for every device in 'system.ini' file.
        /// The function generate the number and append it according to card relation .
        /// <remarks>
        /// <example>
        /// For instance: 
        /// device 1 id 0x2a4077
        /// device 2 id 0x2a4077
        /// both devices have card index zero 0
        /// device 3 id 0x123411
        /// device 4 id EE00
        /// device 5 id 3A88
        /// device 3 got card index 1
        /// device 4 got card index 2
        /// device 5 got card index 3
        /// </example>
        /// </remarks>
        /// </summary>
        public static void AppendCardIndex()
        {
            try
            {
                DeviceSectionTemplate item1;
                List<DeviceSectionTemplate> list = GetDevices();

                int[] cardIndexes = new int[list.Count];

                if (cardIndexes.Length == 0)
                {
                    return;
                }

                // Each unmarked entry starts a group of its own id, the first device included. For
                // ids B, A, A: B gets 1; at i=1, A gets 1 and the A at index 2 gets 2. The values
                // written are 0, 0, 1.
                for (int i = 0; i < list.Count; i++)
                {
                    item1 = list[i];
                    if (cardIndexes[i] == 0)
                    {
                        cardIndexes[i] = 1;
                        int counter = 1;
                        for (int j = i; j < list.Count; j++)
                        {
                            if (i != j && item1.VendorID == list[j].VendorID && item1.DeviceID == list[j].DeviceID)
                            {
                                // Each later match of item1 takes the next number in its group (2,
                                // 3, ...). It is then marked non-zero, so it never starts a group
                                // of its own.
                                cardIndexes[j] = ++counter;
                            }
                        }
                    }
                }

                for (int i = 0; i < cardIndexes.Length; i++)
                {
                    // One is subtracted, so the first device of each group is written as CardIndx
                    // 0. Entries are matched to sections by position, so the list order must match
                    // the Device1..DeviceN numbering that GetDevices builds.
                    IniControl.IniWriteValue(pathToIni, "Device" + (i + 1), "CardIndx", (cardIndexes[i] - 1).ToString());
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            }


        /// <summary>
        /// This function will return list of device IDs filtered by memory space type.
        /// </summary>
        /// <param name="memType">
        /// Target - only devices that have MemSpace target,
        /// Host - only devices that have MemSpace host,
        /// All - devices that have MemSpace target or host.
        /// </param>
        /// <returns>
        /// System.Collections.Generic.List - this function return list of device ids from system ini file.
        /// </returns>
        public static List<string> GetDevicesIDs(MemSpaceType memType)
        {
            List<string> deviceIDSList = null;;

            try
            {
                GetDevices();

                deviceIDSList = new List<string>();
                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;  
                    switch (memType)
                    {
                        case MemSpaceType.Target:
                            // Here the memory space is compared case-insensitively and both the
                            // full and the one-letter forms are accepted.
                            if (!string.IsNullOrEmpty(devicesList[i].DeviceID) &&
                                (devicesList[i].MemSpace.ToLower() == "target" ||
                                devicesList[i].MemSpace.ToLower() == "t"))
                            {
                                deviceIDSList.Add(iniDeviceID);
                            }
                            break;
                        case MemSpaceType.Host:
                            if (!string.IsNullOrEmpty(devicesList[i].DeviceID) &&
                                (devicesList[i].MemSpace.ToLower() == "host" ||
                                devicesList[i].MemSpace.ToLower() == "h"))
                            {
                                deviceIDSList.Add(iniDeviceID);
                            }
                            break;
                        case MemSpaceType.All:
                            if (!string.IsNullOrEmpty(devicesList[i].DeviceID))
                            {
                                // All means target or host only. Entries with any other or an
                                // empty MemSpace are left out.
                                if (devicesList[i].MemSpace.ToLower() == "target" ||
                                devicesList[i].MemSpace.ToLower() == "t" ||
                                devicesList[i].MemSpace.ToLower() == "host" ||
                                devicesList[i].MemSpace.ToLower() == "h")
                                {
                                    deviceIDSList.Add(iniDeviceID);
                                }
                            }
                            break;

                    }

                }
                return deviceIDSList;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function will return list of device IDs.
        /// Devices with empty device id are skipped.
        /// </summary>
        /// <returns>
        /// System.Collections.Generic.List - this function return list of device ids from system ini file.
        /// </returns>
        public static List<string> GetDevicesIDs()
        {
            List<string> deviceIDSList = null;
            try
            {
                GetDevices();

                deviceIDSList = new List<string>();
                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDeviceID = devicesList[i].DeviceID;
                    // Only empty ids are skipped. Duplicate ids are returned once per section.
                    if (iniDeviceID != string.Empty)
                    {
                        deviceIDSList.Add(iniDeviceID);
                    }
                }
                return deviceIDSList;

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return 'base address' value (unsigned long)
        /// under desire device the search done by using device and bar filters
        /// and check for smbus filter.
        /// </summary>
        /// <param name="devID">string: device</param>
        /// <param name="bus">int: bus</param>
        /// <param name="device">int: device</param>
        /// <param name="function">int: function</param>
        /// <param name="bar">int</param>
        /// <returns></returns>
        public static ulong GetBarAsUlong(string devID, int bus, int device, int function, int bar)
        {
            try
            {
                // Force remove of 0x
                devID = Converter.Remove0x(devID);

                // devID may list several ids separated by ';' or ','. They are tried in order, and
                // the first one that yields a value wins.
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    // Bus, device and function are formatted as upper-case hex without padding
                    // (bus 10 gives "A"). They must equal the stored strings exactly, so a file
                    // value of "0a" or "0A" will not match.
                    return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devID, bus.ToString("X"), device.ToString("X"), function.ToString("X"), "BaseAddress" + bar.ToString()));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            // Any exception for one id is swallowed so the next id can be tried.
                            // The error below is raised only if every id fails.
                            return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devs[i].Trim(), bus.ToString("X"), device.ToString("X"), function.ToString("X"), "BaseAddress" + bar.ToString()));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", bar, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function return 'base address' value (unsigned long)
        /// under desire device the search done by using device and bar filters
        /// and check for smbus filter.
        /// </summary>
        /// <param name="devID">string: device</param>
        /// <param name="bus">string: bus</param>
        /// <param name="device">string: device</param>
        /// <param name="function">string: function</param>
        /// <param name="key">string</param>
        /// <returns></returns>
        public static ulong GetBarAsUlong(string devID, string bus, string device, string function, string key)
        {
            try
            {
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devID, bus, device, function, key));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devs[i].Trim(), bus, device, function, key));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", key, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        /// <summary>
        /// This function return 'base address' value (unsigned long)
        /// under desire device the search done by using device and vendor and bar filters
        /// and check for smbus filter.
        /// </summary>
        /// <param name="devID">string: device</param>
        /// <param name="venID">string: vendor</param>
        /// <param name="bar">byte</param>
        /// <returns></returns>
        public static ulong GetBarAsUlong(string devID, string venID, byte bar)
        {
            try
            {
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devID, venID, "BaseAddress" + bar.ToString()));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devs[i].Trim(), venID, "BaseAddress" + bar.ToString()));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", bar, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return 'base address' value (unsigned long)
        /// under desire device the search done by using device id filter
        /// and check for smbus filter and check for 64bit.
        /// </summary>
        /// <param name="devID"></param>
        /// <param name="bar"></param>
        /// <returns></returns>
        public static ulong GetBarAsUlong(string devID, byte bar)
        {
            try
            {
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devID, "BaseAddress" + bar.ToString()));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devs[i].Trim(), "BaseAddress" + bar.ToString()));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", bar, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function return 'base address' value (unsigned long)
        /// under desire device the search done by using device id filter.
        /// </summary>
        /// <param name="devID"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static ulong GetBarAsUlong(string devID, string key)
        {
            try
            {

                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devID, key));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress(SytemINIoperations.GetDeviceValue(devs[i].Trim(), key));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", key, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return 'base address' value (unsigned int)
        /// under desire device the search done by using device id and bar number filters
        /// and check for smbus filter.
        /// </summary>
        /// <param name="devID"></param>
        /// <param name="bar"></param>
        /// <returns></returns>
        public static uint GetBarAsUint(string devID, byte bar)
        {
            try
            {
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    // The cast to uint keeps only the low 32 bits. For example, 0x123456000
                    // becomes 0x23456000 before CheckAndPrepareBarAddress sees it.
                    return SystemINIChecker.CheckAndPrepareBarAddress((uint)SytemINIoperations.GetDeviceValue(devID, "BaseAddress" + bar.ToString()));

                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress((uint)SytemINIoperations.GetDeviceValue(devs[i].Trim(), "BaseAddress" + bar.ToString()));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", bar, devID));
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return 'base address' value (unsigned int)
        /// under desire device the search done by using device id, vendor id and bar number filters
        /// and check for smbus filter.
        /// </summary>
        /// <param name="devID"></param>
        /// <param name="venID"></param>
        /// <param name="bar"></param>
        /// <returns></returns>
        public static uint GetBarAsUint(string devID, string venID, byte bar)
        {
            try
            {
                if (!devID.Contains(";") && !devID.Contains(","))
                {
                    return SystemINIChecker.CheckAndPrepareBarAddress((uint)SytemINIoperations.GetDeviceValue(devID, venID, "BaseAddress" + bar.ToString()));
                }
                else
                {
                    string[] devs = devID.Split(new char[] { ';', ',' });
                    for (int i = 0; i < devs.Length; i++)
                    {
                        try
                        {
                            return SystemINIChecker.CheckAndPrepareBarAddress((uint)SytemINIoperations.GetDeviceValue(devs[i].Trim(), venID, "BaseAddress" + bar.ToString()));
                        }
                        catch (Exception)
                        {
                            // ignore exception, try to find bar in next device
                        }
                    }
                    throw new Exception(string.Format("Can not find bar {0} , device/s: {1}", bar, devID));
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return the default Serial bus controler base address.
        /// </summary>
        /// <param name="device">byte: Device - the device is const</param>
        /// <param name="function">byte: function - the function is const</param>
        /// <returns>ulong</returns>
        public static ulong GetSerialBusControlerAddress(byte device, byte function)
        {
            List<string> bars = null;
            ulong baseAddr = 0x00;

            // The bus is fixed at 0. The first BAR string is parsed as hex, and Parse throws if
            // that entry is empty.
            bars = GetBarsByBusDeviceFunction(0, device, function);
            if (bars != null)
            {
                if (!(bars.Count == 0))
                {
                    baseAddr = UInt64.Parse(Converter.Remove0x(bars[0]), System.Globalization.NumberStyles.HexNumber);
                }
            }

            return baseAddr;
        }


        /// <summary>
        /// This function find smbus device
        /// </summary>
        /// <returns></returns>
        public static List<string> FindSmbusDevice()
        {
            uint devID1;
            List<string> bar = null;

            // search for the device at {0,0x1F,0}
            List<DeviceSectionTemplate> templates = SytemINIoperations.GetDevicesSectionTemplates(0, 0x1F, 0);
            if (templates == null || templates.Count == 0)
            {
                bar = SytemINIoperations.GetBarsByBusDeviceFunction(0, 0x1F, 3);
                if (bar == null || bar.Count == 0)
                {
                    bar = SytemINIoperations.GetBarsByName("smbus");
                }
            }
            else if (templates.Count == 1)
            {
                // Masking with 0xff00 keeps only the upper byte of the 16-bit id. For example,
                // 0x9D23 & 0xff00 = 0x9D00, so every id in that range selects function 4.
                devID1 = UInt32.Parse(Converter.Remove0x(templates[0].DeviceID), System.Globalization.NumberStyles.HexNumber) & 0xff00;
                if (devID1 == 0x9d00 || devID1 == 0xa100)
                {
                    bar = SytemINIoperations.GetBarsByBusDeviceFunction(0, 0x1F, 4);
                    if (bar == null || bar.Count == 0)
                    {
                        bar = SytemINIoperations.GetBarsByName("smbus");
                    }
                }
                else
                {
                    bar = SytemINIoperations.GetBarsByBusDeviceFunction(0, 0x1F, 3);
                    if (bar == null || bar.Count == 0)
                    {
                        bar = SytemINIoperations.GetBarsByName("smbus");
                    }
                }
            }
            else
            {
                for (int i = 0; i < templates.Count; i++)
                {
                    // The match is exact and lower-case only: "target" or "t". GetDeviceMemSpace
                    // accepts only "target".
                    if (templates[i].MemSpace == "target" || templates[i].MemSpace == "t")
                    {
                        // This takes the id from the current entry, the same one the MemSpace
                        // test uses.
                        devID1 = UInt32.Parse(Converter.Remove0x(templates[i].DeviceID), System.Globalization.NumberStyles.HexNumber) & 0xff00;
                        if (devID1 == 0x9d00 || devID1 == 0xa100)
                        {
                            bar = SytemINIoperations.GetBarsByBusDeviceFunction(0, 0x1F, 4);
                            if (bar == null || bar.Count == 0)
                            {
                                bar = SytemINIoperations.GetBarsByName("smbus");
                            }
                        }
                        else
                        {
                            bar = SytemINIoperations.GetBarsByBusDeviceFunction(0, 0x1F, 3);
                            if (bar == null || bar.Count == 0)
                            {
                                bar = SytemINIoperations.GetBarsByName("smbus");
                            }
                        }
                    }
                }
            }

            return bar;

        }


        /// <summary>
        /// This function return smbus base address in ulong
        /// </summary>
        /// <returns></returns>
        public static ulong GetSmbusBaseAddressAsUlong()
        {
            ulong addressValue = 0;
            string bar = string.Empty;

            // search for SMBUS base address
            List<string> barList = SytemINIoperations.FindSmbusDevice();
            // FindSmbusDevice returns null when no lookup matched. An empty list is not treated as
            // a failure here, and it yields 0.
            if (barList == null)
            {
                throw new Exception("Cannot detect SMBUS device");
            }

            for (int i = 0; i < barList.Count; i++)
            {
                bar = Converter.Remove0x(barList[i]);
                if (barList[i].Trim() != string.Empty)
                {
                    addressValue = UInt64.Parse(bar, System.Globalization.NumberStyles.HexNumber);
                    // Only a BAR with bit 0 set is taken here. The mask clears the low four bits,
                    // so 0xEFA1 becomes 0xEFA0.
                    if ((addressValue & 1) == 1) // bit 0 indicates Memory Space (0 - Memory Mapped, 1 - I/O Mapped)
                    {
                        return (addressValue & 0xfffffffffffffff0);
                    }
                }
            }

            // If no BAR has bit 0 set, this returns the last value parsed, unmasked. It returns 0
            // when the list is empty or every entry is blank.
            return addressValue;

        }


        /// <summary>
        /// This function return memory mapped address space of smbus
        /// </summary>
        /// <returns></returns>
        public static ulong GetSmbusBaseAddressMemoryMapped()
        {
            ulong addressValue = 0;
            string bar = string.Empty;

            // search for SMBUS base address
            List<string> barList = SytemINIoperations.FindSmbusDevice();
            // A second name lookup runs if the bus/device/function search found nothing.
            // FindSmbusDevice may already have tried the same name.
            if ((barList == null) || (barList.Count == 0))
            {
                barList = SytemINIoperations.GetBarsByName("smbus");
            }

            if (barList == null)
            {
                throw new Exception("Cannot find SMBUS base address");
            }

            for (int i = 0; i < barList.Count; i++)
            {
                bar = Converter.Remove0x(barList[i]);
                if (barList[i].Trim() != string.Empty)
                {
                    addressValue = UInt64.Parse(bar, System.Globalization.NumberStyles.HexNumber);
                    // This is the opposite test from GetSmbusBaseAddressAsUlong: the first BAR
                    // with bit 0 clear is returned, with the low four bits cleared.
                    if ((addressValue & 1) == 0) // bit 0 indicates Memory Space (0 - Memory Mapped, 1 - I/O Mapped)
                    {
                        return (addressValue & 0xfffffffffffffff0);
                    }
                }
            }
            return addressValue;
        }


        /// <summary>
        /// This function return smbus base address in uint
        /// </summary>
        /// <returns></returns>
        public static uint GetSmbusBaseAddressAsUint()
        {
            ulong addressValue = 0;
            string bar = string.Empty;
            string strBar = string.Empty;

            // search for SMBUS base address
            List<string> barList = SytemINIoperations.FindSmbusDevice();
            if ((barList == null) || (barList.Count == 0))
            {
                barList = SytemINIoperations.GetBarsByName("smbus");
            }

            if (barList == null)
            {
                throw new Exception("Cannot find SMBUS base address");
            }

            for (int i = 0; i < barList.Count; i++)
            {
                strBar = Converter.Remove0x(barList[i]);
                if (barList[i].Trim() != string.Empty)
                {
                    addressValue = UInt64.Parse(Converter.Remove0x(barList[i]), System.Globalization.NumberStyles.HexNumber);
                    if ((addressValue & 1) == 1) // bit 0 indicates Memory Space (0 - Memory Mapped, 1 - I/O Mapped)
                    {
                        // The masked value is cut to its low 32 bits, so anything above bit 31 is
                        // dropped.
                        return (uint)(addressValue & 0xfffffffffffffff0);
                    }
                }
            }

            return (uint)addressValue;

        }


        ///<summary>
        /// This function return smbus bus device function parameters.
        /// Take note: this function will find device that has name smbus
        /// </summary>
        /// <returns>byte[]: byte[0] - bus, byte[1] - device, byte[2] - function</returns>
        public static byte[] GetSmbusBusDeviceFunctionPatameters()
        {
            byte[] array = GetBusDeviceFunctionByName("smbus");
            if (array == null)
            {
                throw new Exception("Can not find SMBUS device or SMBUS 'bus:device:function' parameters unavailable!");
            }

            return array;
        }


        /// <summary>
        /// This function return list of strings that represent bar
        /// under specified bus, device and function
        /// </summary>
        /// <param name="bus">uint</param>
        /// <param name="device">uint</param>
        /// <param name="function">uint</param>
        /// <returns>List<string> - can be null</returns>
        public static List<string> GetBarsByBusDeviceFunction(uint bus, uint device, uint function)
        {
            List<string> barStringList = new List<string>();

            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                for (int i = 0; i < devicesList.Count; i++)
                {
                    // Entries with an empty Bus, Device or Function are skipped. A non-hex value
                    // still throws before later entries are checked.
                    if (!string.IsNullOrEmpty(devicesList[i].Bus) &&
                        !string.IsNullOrEmpty(devicesList[i].Device) &&
                        !string.IsNullOrEmpty(devicesList[i].Function) &&
                        uint.Parse(devicesList[i].Bus, System.Globalization.NumberStyles.HexNumber) == bus &&
                        uint.Parse(devicesList[i].Device, System.Globalization.NumberStyles.HexNumber) == device &&
                        uint.Parse(devicesList[i].Function, System.Globalization.NumberStyles.HexNumber) == function)
                    {
                        barStringList.Add(devicesList[i].BaseAddress0);
                        barStringList.Add(devicesList[i].BaseAddress1);
                        barStringList.Add(devicesList[i].BaseAddress2);
                        barStringList.Add(devicesList[i].BaseAddress3);
                        barStringList.Add(devicesList[i].BaseAddress4);
                        barStringList.Add(devicesList[i].BaseAddress5);
                        // All six BAR strings are returned as stored, including empty ones, in BAR
                        // order 0 to 5. Only the first matching entry is used.
                        return barStringList;
                    }

                }
                // null, not an empty list, means no device at that address. Callers test for both.
                return null;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return list of strings that represent bars of the first
        /// device that find in the device list of system.ini file.
        /// </summary>
        /// <param name="name">string: device name (perform case insensative))</param>
        /// <returns>List<string> - can be null</returns>
        public static List<string> GetBarsByName(string name)
        {
            List<string> barStringList = new List<string>();

            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                for (int i = 0; i < devicesList.Count; i++)
                {
                    string iniDevName = devicesList[i].DeviceName;

                    // This is a case-insensitive substring match, so "smbus" also matches a name
                    // such as "PCH SMBus". The first such entry in file order wins.
                    if (iniDevName.ToLower().Contains(name.ToLower()))
                    {
                        barStringList.Add(devicesList[i].BaseAddress0);
                        barStringList.Add(devicesList[i].BaseAddress1);
                        barStringList.Add(devicesList[i].BaseAddress2);
                        barStringList.Add(devicesList[i].BaseAddress3);
                        barStringList.Add(devicesList[i].BaseAddress4);
                        barStringList.Add(devicesList[i].BaseAddress5);
                        return barStringList;
                    }
                }
                return null;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return bus device function by name.
        /// </summary>
        /// <param name="name">string: device name (perform case insensative))</param>
        /// <returns>byte[] if not found null (array of bus device function)</returns>
        public static byte[] GetBusDeviceFunctionByName(string name)
        {
            string[] bdf = new string[3];
            byte[] arr = new byte[3];
            try
            {
                // Check if devices are loaded to 'devicesList' obj, if not load them.
                GetDevices();

                for (int i = 0; i < DevicesList.Count; i++)
                {
                    string iniDevName = DevicesList[i].DeviceName;

                    if (iniDevName.ToLower().Contains(name.ToLower()))
                    {
                        bdf[0] = DevicesList[i].Bus;
                        bdf[1] = DevicesList[i].Device;
                        bdf[2] = DevicesList[i].Function;

                        // A named device without full bus/device/function gives null, like a
                        // device that is not found. The search does not go on to later names.
                        if (bdf[0] == string.Empty || bdf[1] == string.Empty || bdf[2] == string.Empty)
                        {
                            return null;
                        }

                        arr[0] = byte.Parse(Converter.Remove0x(bdf[0]), System.Globalization.NumberStyles.HexNumber);
                        arr[1] = byte.Parse(Converter.Remove0x(bdf[1]), System.Globalization.NumberStyles.HexNumber);
                        arr[2] = byte.Parse(Converter.Remove0x(bdf[2]), System.Globalization.NumberStyles.HexNumber);
                        return arr;
                    }
                }
                return null;

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }


        /// <summary>
        /// This function add 0x to desire ini file
        /// </summary>
        /// <param name="pathToFile">The file path</param>
        public static void Add0xToIni(string pathToFile)
        {
            try
            {
                if (!File.Exists(pathToFile))
                {
                    throw new Exception(string.Format("The file: {0} not exist!", pathToFile));
                }
                string strNumDevices, iniValue;

                ini iniObj = new ini(pathToFile);
                strNumDevices = iniObj.IniReadValue("General", "Devices");
                // The count is re-read and parsed on each pass. A missing or non-numeric Devices
                // value throws before any write.
                for (int i = 0; i < Int32.Parse(strNumDevices); i++)
                {

                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "Bus");
                    // "0x" is prefixed without checking the current value, so an empty key becomes
                    // "0x".
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "Bus", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "Device");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "Device", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "Function");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "Function", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "DeviceID");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "DeviceID", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "VendorID");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "VendorID", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress0");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress0", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress1");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress1", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress2");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress2", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress3");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress3", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress4");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress4", "0x" + iniValue);
                    iniValue = iniObj.IniReadValue("Device" + (i + 1).ToString(), "BaseAddress5");
                    iniObj.IniWriteValue("Device" + (i + 1).ToString(), "BaseAddress5", "0x" + iniValue);

                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This procedure copy system.ini to new file name
        /// </summary>
        /// <param name="fileName">string: file name in case file name exist
        /// it will be overwritten -> that why it's very important to notice the user </param>
        public static void CopyTo(string fileName)
        {

            // This is a relative name resolved against the process working directory. It does not
            // use PathToIni.
            string iniFileName = "system.ini";

            try
            {

                if (!File.Exists(iniFileName))
                {
                    throw new Exception(string.Format("Can not find {0} file!", iniFileName));
                }

                // true allows an existing target file to be overwritten.
                File.Copy(iniFileName, fileName, true);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// This function return base address value as strintg
        /// </summary>
        /// <param name="device">tutilities.DeviceSectionTemplate</param>
        /// <param name="baseAddressNum">int</param>
        /// <returns>string - base address value</returns>
        public static string GetBaseAddressStringValue(DeviceSectionTemplate device, int baseAddressNum)
        {
            // Valid numbers are 0 to 5 inclusive, matching the six BaseAddress keys.
            if (baseAddressNum < 0 || baseAddressNum > 5)
            {
                throw new Exception("Wrong base address number should be >0 and <5");
            }

            switch (baseAddressNum)
            {
                case 0:
                    return device.BaseAddress0;
                case 1:
                    return device.BaseAddress1;
                case 2:
                    return device.BaseAddress2;
                case 3:
                    return device.BaseAddress3;
                case 4:
                    return device.BaseAddress4;
                case 5:
                    return device.BaseAddress5;
                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// This function converts string that represent baseAddressNum to int
        /// </summary>
        /// <param name="str">string - BaseAddress0 - 5 as strings</param>
        /// <returns>int</returns>
        public static int ConverStringBaseAddressNumToInt(string str)
        {
            int returnValue = 0;
            try
            {
                if (str == string.Empty || str == null)
                {
                    throw new Exception(string.Format("Incorect string format! class {0} , function {1}", "SystemINIConstNames", "ConverStringBaseAddressNumToInt"));
                }
                // The match is exact and case-sensitive. "baseaddress0" is rejected.
                switch (str)
                {
                    case ("BaseAddress0"):
                        returnValue = 0;
                        break;
                    case ("BaseAddress1"):
                        returnValue = 1;
                        break;
                    case ("BaseAddress2"):
                        returnValue = 2;
                        break;
                    case ("BaseAddress3"):
                        returnValue = 3;
                        break;
                    case ("BaseAddress4"):
                        returnValue = 4;
                        break;
                    case ("BaseAddress5"):
                        returnValue = 5;
                        break;
                    default:
                        throw new Exception("Unsuported base address!");
                }
                return returnValue;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        ///<summary>Function eliminating multiple device entries.</summary>
        public static List<DeviceSectionTemplate> EliminateDevicesDuplications(List<DeviceSectionTemplate> list)
        {
            List<DeviceSectionTemplate> temp = new List<DeviceSectionTemplate>();
            try
            {
                DeviceSectionTemplate arrItem1;
                for (int i = 0; i < list.Count; i++)
                {
                    arrItem1 = list[i];
                    // Only later entries are compared, and j steps back after a removal so the
                    // shifted entry is checked. The list passed in is changed in place and is
                    // also the one returned.
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        if (i != j && arrItem1.DeviceID == list[j].DeviceID && arrItem1.VendorID == list[j].VendorID &&
                            arrItem1.Bus == list[j].Bus && arrItem1.Device == list[j].Device)
                        {
                            list.RemoveAt(j);
                            j--;
                        }
                    }

                }
            return list;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

    }
}
