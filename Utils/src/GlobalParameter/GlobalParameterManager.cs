using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Utils.GlobalParameter
{
    /// <summary>
    /// The package's global parameters (macros). A value names one as "$(name)"; names match
    /// without regard to case.
    /// </summary>
    public class GlobalParameterManager
    {
        private static readonly Regex MacroPattern = new Regex(@"\$\((?<name>[^)]+)\)");
        private static readonly GlobalParameterManager _instance = new GlobalParameterManager();
        private readonly Dictionary<string, GlobalParameterData> _parameters = new Dictionary<string, GlobalParameterData>(StringComparer.OrdinalIgnoreCase);
        private readonly object _lock = new object();

        public class GlobalParameterData
        {
            public string Value { get; set; }
            public string Description { get; set; }
            public ParameterValueTypes Type { get; set; }
        }

        public static GlobalParameterManager Instance
        {
            get { return _instance; }
        }

        public string[] Names
        {
            get { lock (_lock) { return _parameters.Keys.ToArray(); } }
        }

        /// <summary>
        /// The value, or null for an unknown name.
        /// </summary>
        public string this[string name]
        {
            get
            {
                lock (_lock)
                {
                    GlobalParameterData data;
                    return _parameters.TryGetValue(name, out data) ? data.Value : null;
                }
            }
            set { SetGlobalParameter(name, value); }
        }

        public void Clear()
        {
            lock (_lock) { _parameters.Clear(); }
        }

        public void AddGlobalParameter(string name, string value, ParameterValueTypes type, string description)
        {
            SetGlobalParameter(name, value, type, description);
        }

        public void SetGlobalParameter(string name, string value)
        {
            lock (_lock)
            {
                GlobalParameterData data;
                if (_parameters.TryGetValue(name, out data))
                    data.Value = value;
                else
                    _parameters[name] = new GlobalParameterData { Value = value, Type = ParameterValueTypes.String };
            }
        }

        public void SetGlobalParameter(string name, string value, ParameterValueTypes type, string description = null)
        {
            lock (_lock)
            {
                _parameters[name] = new GlobalParameterData { Value = value, Type = type, Description = description };
            }
        }

        public string GetGlobalParameter(string name)
        {
            return this[name];
        }

        public void RemoveGlobalParameter(string name)
        {
            lock (_lock) { _parameters.Remove(name); }
        }

        public bool Exist(string name)
        {
            lock (_lock) { return name != null && _parameters.ContainsKey(name); }
        }

        public string GetDescriptionByName(string name)
        {
            lock (_lock)
            {
                GlobalParameterData data;
                return _parameters.TryGetValue(name, out data) ? data.Description : null;
            }
        }

        /// <summary>
        /// The type of the named parameter; String for an unknown name.
        /// </summary>
        public ParameterValueTypes getTypeByName(string name)
        {
            lock (_lock)
            {
                GlobalParameterData data;
                return name != null && _parameters.TryGetValue(name, out data) ? data.Type : ParameterValueTypes.String;
            }
        }

        /// <summary>
        /// True when the whole value is one "$(name)" reference.
        /// </summary>
        public bool IsMacro(string value)
        {
            if (value == null)
                return false;
            Match match = MacroPattern.Match(value.Trim());
            return match.Success && match.Length == value.Trim().Length;
        }

        /// <summary>
        /// Replaces each "$(name)" of a known parameter by its value; unknown names stay as written.
        /// </summary>
        public string UpdateString(string value)
        {
            if (value == null)
                return null;
            return MacroPattern.Replace(value, m =>
            {
                string parameter = this[m.Groups["name"].Value];
                return parameter ?? m.Value;
            });
        }

        public bool IsValid(ParameterValueTypes type, string value)
        {
            double number;
            switch (type)
            {
                case ParameterValueTypes.TimeInMS:
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0;
                default:
                    return value != null;
            }
        }

        public static string GetInvalidParameterErrorMessage(ParameterValueTypes type)
        {
            switch (type)
            {
                case ParameterValueTypes.TimeInMS:
                    return "The value must be a non-negative number of seconds";
                default:
                    return "The value is not valid";
            }
        }
    }
}
