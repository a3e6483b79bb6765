using System;
using WpfResources.Utils;

namespace SensorViewer.Common.PropertiesViewModels
{
    /// <summary>
    /// This is the base class for all property view models.
    /// </summary>
    public abstract class PropertyViewModel : BaseViewModel
    {
        /// <summary>
        /// Base for every property row; Exception records a failure that happened while reading the
        /// property.
        /// </summary>
        protected PropertyViewModel(string name) : this(name, null) { }

        protected PropertyViewModel(string name, Exception ex)
        {
            Name = name;
            Exception = ex;
        }

        public string Name { get; private set; }

        public Exception Exception { get; private set; }

        public abstract string ValueAsString { get; }
    }
}
