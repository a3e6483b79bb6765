using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Utils
{
    /// <summary>
    /// Passes values between the steps of a run: a step that saves its parameters stores them here
    /// under (parameter, step name), and a later step reads them with "!GetValue(step,parameter[,n])!",
    /// n being the n-th run of a step with that name (the last one when n is left out or 0).
    /// Package parameters are referenced as "$(name)".
    /// </summary>
    public class TestStepCommunicator
    {
        private const string GetValuePrefix = "!GetValue(";
        private static readonly TestStepCommunicator _me = new TestStepCommunicator();
        private readonly Dictionary<Tuple<string, string>, List<FieldInfo>> _values = new Dictionary<Tuple<string, string>, List<FieldInfo>>();
        private readonly object _lock = new object();

        public static TestStepCommunicator Me
        {
            get { return _me; }
        }

        /// <summary>
        /// Marks a step property whose value passes to other steps as XML.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public class SerializedParameter : Attribute
        {
        }

        public class FieldInfo
        {
            public FieldInfo(string value, Type type)
            {
                Value = value;
                Type = type;
            }

            public string Value { get; private set; }
            public Type Type { get; private set; }
        }

        /// <summary>
        /// Reading gives the last value saved; writing adds one more run of the step.
        /// </summary>
        public FieldInfo this[string parameterName, string stepName]
        {
            get
            {
                lock (_lock)
                {
                    List<FieldInfo> list;
                    return _values.TryGetValue(Key(parameterName, stepName), out list) && list.Count > 0 ? list[list.Count - 1] : null;
                }
            }
            set
            {
                lock (_lock)
                {
                    List<FieldInfo> list;
                    if (!_values.TryGetValue(Key(parameterName, stepName), out list))
                        _values[Key(parameterName, stepName)] = list = new List<FieldInfo>();
                    list.Add(value);
                }
            }
        }

        /// <summary>
        /// Drops the value the last run of the step saved for the parameter.
        /// </summary>
        public void Remove(string parameterName, string stepName, int owner)
        {
            lock (_lock)
            {
                List<FieldInfo> list;
                if (_values.TryGetValue(Key(parameterName, stepName), out list) && list.Count > 0)
                    list.RemoveAt(list.Count - 1);
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _values.Clear();
            }
        }

        /// <summary>
        /// "!GetValue(step,parameter,2)!" gives { "step", "parameter", "2" }.
        /// </summary>
        public string[] ParseParamterValue(string command)
        {
            Match match = Regex.Match(command ?? string.Empty, @"!\s*GetValue\s*\((?<args>[^)]*)\)");
            if (!match.Success)
                return new string[0];
            return match.Groups["args"].Value.Split(',').Select(s => s.Trim()).ToArray();
        }

        public string BuildParameterValue(string[] values)
        {
            return GetValuePrefix + string.Join(",", values) + ")!";
        }

        /// <summary>
        /// The value that a "!GetValue(...)!" command names; throws when no earlier step saved it.
        /// </summary>
        public string GetValueByPackageCommand(string command, Type propertyType)
        {
            string[] values = ParseParamterValue(command);
            if (values.Length < 2)
                throw new ArgumentException("Not a step value command: " + command);
            int run = values.Length > 2 ? int.Parse(values[2]) : 0;
            lock (_lock)
            {
                List<FieldInfo> list;
                if (!_values.TryGetValue(Key(values[1], values[0]), out list) || list.Count == 0 || run > list.Count)
                    throw new KeyNotFoundException(string.Format("No value {0} saved by an earlier test step {1}", values[1], values[0]));
                return (run > 0 ? list[run - 1] : list[list.Count - 1]).Value;
            }
        }

        /// <summary>
        /// "$(name)" gives "name".
        /// </summary>
        public string ParsePakageParameterValue(string value)
        {
            Match match = Regex.Match(value ?? string.Empty, @"\$\((?<name>[^)]*)\)");
            return match.Success ? match.Groups["name"].Value : value;
        }

        private static Tuple<string, string> Key(string parameterName, string stepName)
        {
            return Tuple.Create(parameterName, stepName);
        }
    }
}
