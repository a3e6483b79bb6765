using System;

namespace Utils.GlobalParameter
{
    /// <summary>
    /// A parameter value that the step's property cannot take.
    /// </summary>
    public class InvalidGlobalParameterException : Exception
    {
        public InvalidGlobalParameterException(string name, string value, string supportedType)
            : base(string.Format("Parameter {0} has the value '{1}', which is not a valid {2}", name, value, supportedType))
        {
            Name = name;
            Value = value;
            SupportedType = supportedType;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public string SupportedType { get; private set; }
    }
}
