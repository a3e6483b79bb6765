/*
 * Covariant read-only contract for one sensor field value: the typed value, a display string, the
 * read status and any read exception.
 */
#region Usings

using System;
using SensorViewer.Common.Enums;

#endregion
namespace SensorViewer.Common.Interfaces
{
    public interface ISensorValue<out T>
    {
        SensorFieldValueStatus FieldValueStatus { get; }
        Exception FieldReadException { get; }
        T Value { get; }
        string FriendlyString { get; }

    }
}
