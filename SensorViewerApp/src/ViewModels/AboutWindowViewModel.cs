using System;
using System.Linq;
using System.Reflection;
using SensorViewer.App.Properties;
using WpfResources.Utils;

namespace SensorViewer.App.ViewModels
{
    public class AboutWindowViewModel : BaseViewModel
    {
        private readonly Assembly _assembly = typeof(AboutWindowViewModel).Assembly;

        public Version Version
        {
            get
            {
                return _assembly.GetName().Version;
            }
        }

        public string CopyrightHeader
        {
            get
            {
                var attribute = _assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute))
                                         .FirstOrDefault() as AssemblyCopyrightAttribute;

                return attribute?.Copyright;
            }
        }

        public string CopyrightText
        {
            get
            {
                return Resources.CopyrightText;
            }
        }
    }
}
