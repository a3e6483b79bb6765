/*
 * Shows a sensor property that is only displayed; the text is trimmed once at construction and
 * returned unchanged as ValueAsString, so value must not be null.
 */
namespace SensorViewer.Common.PropertiesViewModels
{
    using System;

    public class ReadOnlyPropertyViewModel : PropertyViewModel
    {
        public ReadOnlyPropertyViewModel(string name, string value, Exception ex = null)
            :base(name, ex)
        {
            Value = value.Trim();
        }

        public string Value
        {
            get; 
            private set;
        }

        public override string ValueAsString
        {
            get { return Value; }
        }
    }
}
