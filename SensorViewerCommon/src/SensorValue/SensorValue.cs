/*
 * Base for successfully read sensor values: status is always Success, FieldReadException is null,
 * and FriendlyString runs the subclass's ConvertToFriendlyString on each access, with no caching.
 */
namespace SensorViewer.Common.SensorValue
{
    using Enums;
    using Interfaces;
    using System;

    public abstract class SensorValue<T> : ISensorValue<T>
        where T : class
    {
        private readonly T _value;

        public SensorFieldValueStatus FieldValueStatus
        {
            get { return SensorFieldValueStatus.Success; }
        }

        public Exception FieldReadException
        {
            get { return null; }
        }

        public T Value
        {
            get { return _value; }
        }

        public string FriendlyString
        {
            get { return ConvertToFriendlyString(_value); }
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from it.
        /// </summary>
        internal SensorValue(T value)
        {
            _value = value;
        }

        protected abstract string ConvertToFriendlyString(T value);

        public override string ToString()
        {
            return FriendlyString;
        }
    }
}
