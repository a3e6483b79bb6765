using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Win10ActionProvider
{
    /// <summary>
    /// The sensor device selector
    /// </summary>
    public class SensorDeviceSelector
    {
        /// <summary>
        /// Maps an interface class GUID, upper case without braces, to a sensor kind code.
        /// OnNewAsyncSensorAdded matches upper-cased GUIDs ordinally, so keys must be upper case.
        /// </summary>
        public static Dictionary<string,string> DeviceSelectorDict = new Dictionary<string, string>
        {
            {"5220DAE9-3179-4430-9F90-06266D2A34DE","0x11" },
            {"C2FB0F5F-E2D2-4C78-BCD0-352A9582819D","0x73" },
            {"9D9E0118-1807-4F2E-96E4-2CE57142E196","0xB1" },
            {"97F115C8-599A-4153-8894-D2D12899918A","0x41" },
            {"0E903829-FF8A-4A93-97DF-3DCBDE402288","0x31" },
            {"E77195F8-2D1F-4823-971B-1C4467556C9D","0xC1" },
            {"03B52C73-BB76-463F-9524-38DE76EB700B","0x7B" },
            {"09485F5A-759E-42C2-BD4B-A349B75C8643","0x76" },
            {"038B0283-97B4-41C8-BC24-5FF1AA48FEC7","0x7C" },
            {"55E5EFFB-15C7-40DF-8698-A84B7C863C53","0xC2" },
            {"CDB5D8F7-3CFD-41C8-8542-CCE622CF5D6E","0x8A" },
            {"B19F89AF-E3EB-444B-8DEA-202575A71599","0xB4" },
            {"40993B51-4706-44DC-98D5-C920C037FFAB","0x8E" },
            {"E83AF229-8640-4D18-A213-E22675EBB2C3","0xE1" },
            {"ADE4987F-7AC4-4DFA-9722-0A027181C747","0xFF" },
            {"86A19291-0482-402C-BF4C-ADDAC52B1C39","0x8F" },
        {"5C72BF67-BD7E-4257-990B-98A3BA3B400A","0x32" },
        {"04FD0EC4-D5DA-45FA-95A9-5DB38EE19306","0x33" }



    };

        /// <summary>
        /// Group 1 is the text inside the first braces of a device id and group 2 the text inside
        /// the second; ids without two braced parts are skipped.
        /// </summary>
        public static readonly Regex DeviceIdRegex = new Regex(@".*?\{(.*?)\}.*?\{(.*?)\}", RegexOptions.IgnoreCase);


    }
}
