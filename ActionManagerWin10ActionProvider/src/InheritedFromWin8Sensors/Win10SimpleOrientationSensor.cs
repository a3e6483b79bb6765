/*
 * Exposes a simple orientation sensor's device id and reading transform as property view models.
 * The transform is read as its enum name and set by parsing such a name back. A missing sensor
 * gives NotSupportedException, and read or write failures become WinRTApiException.
 */
using System;
using System.Collections.Generic;
using PelteRex.CommonResources;
using WinRTActionProvider;
using WinRTActionProvider.Abstract;
using WinRTActionProvider.Sensors;
using Windows.Graphics.Display;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;

namespace ActionManager.Win10ActionProvider.Sensors.InheritedFromWin8Sensors
{
	public class Win10SimpleOrientationSensor : WinRTSimpleOrientationSensor
	{
		public override IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			// The transform is shown as its enum name, so SetProperty has to accept that same text
			// back.
			return new List<PropertyViewModel>
			{
				GetSafelyReadOnlyProperty(ReadOnlySensorProperty.DeviceId, () => _sensor.DeviceId),
				GetSafelyReadWriteProperty(ReadWriteSensorProperty.ReadingTransform, () => _sensor.ReadingTransform.ToString(), api, generalSensor)
			};
		}

		public override object GetProperty(ReadWriteSensorProperty property)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			switch (property)
			{
				case ReadWriteSensorProperty.ReadingTransform:
					return _sensor.ReadingTransform.ToString();
			}

			throw new WinRTApiException(WinRTFailureReason.WrongPropertyName, PropertyNotExistsErrorMessage(property.ToString()));
		}

		public override void SetProperty(ReadWriteSensorProperty property, object value)
		{
			if (_sensor == null)
				throw new NotSupportedException();

			try
			{
				DisplayOrientations newOrient;
				switch (property)
				{
					case ReadWriteSensorProperty.ReadingTransform:
						// Parsing ignores case, so "landscape" yields
						// DisplayOrientations.Landscape; a non-string value fails the cast and an
						// unknown name fails the parse, and both end in the general catch below.
						newOrient = (DisplayOrientations)Enum.Parse(typeof(DisplayOrientations), (string)value, true);
						_sensor.ReadingTransform = newOrient;
						break;
				}
			}
			catch (WinRTApiException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new WinRTApiException(WinRTFailureReason.GenericException, InvalidPropertyValueErrorMessage(property, value), ex);
			}
		}
	}
}
