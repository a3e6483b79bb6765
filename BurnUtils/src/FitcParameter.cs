/*
 * Holds a named string value and compares two of them by value. The Equals overloads and both
 * operators come down to the same ordinal test on FieldName and Value.
 */
namespace BurnUtils
{
    public struct FitcParameter: System.IEquatable<FitcParameter>
    {
        public string FieldName { get; set; }
        public string Value{ get; set; }

        /// <summary>
        /// Calling this() assigns every field first, which a struct constructor needs before it can
        /// use the auto-property setters.
        /// </summary>
        public FitcParameter(string name, string value):this()
        {
            FieldName = name;
            Value = value;
        }
        public override bool Equals(object obj)
        {
            // Null and boxed objects of any other type compare unequal.
            if (!(obj is FitcParameter))
                return false;
            FitcParameter FitcParameterObj = (FitcParameter)obj;
            return (FieldName == FitcParameterObj.FieldName
                    && Value == FitcParameterObj.Value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(FitcParameter left, FitcParameter right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FitcParameter left, FitcParameter right)
        {
            return !(left == right);
        }

        public bool Equals(FitcParameter other)
        {
            // Two null strings count as equal here, but a null string and an empty one do not.
            return (FieldName == other.FieldName && Value == other.Value);
        }
    }
}
