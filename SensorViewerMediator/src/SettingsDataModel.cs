/*
 * Holds the selected API type and switches it through the main data model, pausing logging during
 * the reload and then restoring the earlier logging state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Utils;
using WpfResources.Utils;

namespace SensorViewer.Mediator
{
    public abstract class  SettingsDataModel: BaseViewModel
    {
        private readonly MainDataModel _mainDataModel;
        /// <summary>
        /// Starts as the enum's default value, so asking SetApiTypeAsync for that value returns
        /// false without a reload.
        /// </summary>
        private ApiType _apiType;

        protected SettingsDataModel(MainDataModel mainDataModel, ConfigDataModel configDataModel,
            LoggingSettingsDataModel loggingSettingsDataModel)
        {
            _mainDataModel = mainDataModel;
            LoggingSettingsDataModel = loggingSettingsDataModel;
            ConfigDataModel = configDataModel;
            // Each pair flags whether an API type may be selected; SetApiTypeAsync rejects pairs
            // whose flag is false.
            AvailableApis = ApiTypeUtils.GetListOfApi();
        }

        public List<KeyValuePair<ApiType, bool>> AvailableApis { get; private set; }
        public ConfigDataModel ConfigDataModel { get; private set; }
        public LoggingSettingsDataModel LoggingSettingsDataModel { get; private set; }

        public virtual async Task<bool> SetApiTypeAsync(ApiType value)
        {
            if (_apiType.Equals(value))
            {
                return false;
            }
            var isCurrentLoggingEnabled = LoggingSettingsDataModel.IsLoggingEnabled;
            if (LoggingSettingsDataModel.IsLoggingEnabled)
            {
                LoggingSettingsDataModel.IsLoggingEnabled = false;
            }
            // A type missing from the list yields a default pair whose Value is false, so it also
            // throws.
            var availableApi = AvailableApis.FirstOrDefault(e => e.Key == value);
            if (!availableApi.Value)
            {
                throw new NotSupportedException("Loaded Api is not supported.");
            }
            // Stored before the reload so ResetApiAsync and GetApiType see the new type.
            _apiType = value;
            await _mainDataModel.ReloadApi(_apiType).ConfigureAwait(false);
            LoggingSettingsDataModel.IsLoggingEnabled = isCurrentLoggingEnabled;
            return true;
        }


        public async Task ResetApiAsync()
        {
            // Reloads the stored type without changing it or touching logging.
            await _mainDataModel.ReloadApi(_apiType).ConfigureAwait(false);
        }


        public ApiType GetApiType()
        {
            return _apiType;
        }
        public virtual string LastMessage { get; set; }
    }
}
