/*
 * Reports which sensor APIs the running Windows version supports and picks the default one.
 */
namespace SensorViewer.Common.Utils
{
    using Enums;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ApiTypeUtils
    {
        /// <summary>
        /// Lists every ApiType except None, in enum order, each paired with its availability.
        /// </summary>
        public static List<KeyValuePair<ApiType, bool>> GetListOfApi()
        {
            var apiTypes = Enum.GetValues(typeof (ApiType)).Cast<ApiType>();

            var apiTypeFilteredList =
                apiTypes.Where(api => api != ApiType.None)
                        .Select(api => new KeyValuePair<ApiType, bool>(api, CheckApiAvaibility(api))).ToList();

            return apiTypeFilteredList;
        }

        /// <summary>
        /// Checks the OS version number; e.g. version 6.3 gives Windows7 true, Windows8 true and
        /// Windows10 false, while version 10.0 gives Windows8 false because its major number must
        /// be 6.
        /// </summary>
        private static bool CheckApiAvaibility(ApiType apiType)
        {
            switch (apiType)
            {
                case ApiType.Windows7:
                    return true;
                case ApiType.Windows8:
                    return Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 2;

                case ApiType.Windows10:
                    return Environment.OSVersion.Version.Major >= 10 ||
                           (Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Minor >= 0);
            }
            // ApiType values without a case are reported unavailable.
            return false;
        }

        public static ApiType GetDefaultApiType()
        {
            // Windows8 is never chosen as default; without Windows10 the choice falls back to
            // Windows7.
            if(!CheckApiAvaibility(ApiType.Windows10))
            {
                return ApiType.Windows7;
            }
            return ApiType.Windows10;
        }
    }

}
