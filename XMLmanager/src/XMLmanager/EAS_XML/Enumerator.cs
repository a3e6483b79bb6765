using System;

namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// A named value of a field. It holds only strings, so the member-wise copy in Clone is
    /// complete.
    /// </summary>
    [Serializable]
    public class Enumerator : ICloneable
    {
        private string name;
        private string _value;

        /// <summary>
        /// Gets or Sets the enumerator's value.
        /// </summary>
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        /// <summary>
        /// Gets or Sets the enumerator's Name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
