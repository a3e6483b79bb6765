namespace tutilities.Clone
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Deep copy by reflection: value types and strings are shared, arrays and classes are rebuilt
    /// field by field.
    /// </summary>
    public class HCloner
    {
        public static T DeepCopy<T>(T obj)
        {
            if ((object)obj == null)
            {
                throw new System.ArgumentNullException("Object cannot be null");
            }
            return (T)Process(obj);
        }

        static object Process(object obj)
        {
            if (obj == null)
                return null;
            Type type = obj.GetType();

            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                var array = obj as Array;
                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(Process(array.GetValue(i)), i);
                }
                // Arrays and classes are rebuilt recursively, so a reference cycle never ends.
                return Convert.ChangeType(copied, obj.GetType());
            }
            else if (type.IsClass)
            {
                // Needs a public parameterless constructor; fields in base types may not be
                // returned by GetFields on the derived type.
                object toret = Activator.CreateInstance(obj.GetType());
                FieldInfo[] fields = type.GetFields(BindingFlags.Public |
                            BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo field in fields)
                {
                    object fieldValue = field.GetValue(obj);
                    if (fieldValue == null)
                        continue;
                    field.SetValue(toret, Process(fieldValue));
                }
                return toret;
            }
            else
                throw new ArgumentException("Unknown type");
        }
    }
}
