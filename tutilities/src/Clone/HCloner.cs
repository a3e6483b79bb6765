/*
 * Makes a deep copy of an object graph by reflection: DeepCopy sets up a per-thread map from each
 * original object to its copy, and Process walks the graph recursively. Process returns value
 * types and strings as they are, clones arrays element by element and rebuilds class instances
 * field by field. Each copy goes into the map before its contents are walked, so shared references
 * stay shared in the result and cycles end instead of recursing forever.
 */
namespace tutilities.Clone
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public class HCloner
    {
        /// <summary>
        /// One map per thread, so concurrent DeepCopy calls on different threads don't see each
        /// other's entries.
        /// </summary>
        [ThreadStatic]
        static Dictionary<object, object> copies;

        /// <summary>
        /// Matches keys by identity, so two distinct objects that override Equals as equal still
        /// get separate copies.
        /// </summary>
        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
            int IEqualityComparer<object>.GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        public static T DeepCopy<T>(T obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("Object cannot be null");
            }
            // The outer map is saved and restored in finally, so a DeepCopy started while another
            // is running on the same thread leaves the outer map intact, even when copying throws.
            var previous = copies;
            copies = new Dictionary<object, object>(new ReferenceComparer());
            try
            {
                return (T)Process(obj);
            }
            finally
            {
                copies = previous;
            }
        }

        static object Process(object obj)
        {
            if (obj == null)
                return null;
            Type type = obj.GetType();
            object existing;
            if (copies.TryGetValue(obj, out existing))
                return existing;

            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                var array = obj as Array;
                Array copied = (Array)array.Clone();
                copies[obj] = copied;
                // The flat counter i is split into one index per dimension, last dimension
                // fastest; for a 2x3 array, i = 4 gives [1, 1].
                int[] index = new int[array.Rank];
                for (int i = 0; i < array.Length; i++)
                {
                    int rest = i;
                    for (int d = array.Rank - 1; d >= 0; d--)
                    {
                        index[d] = array.GetLowerBound(d) + rest % array.GetLength(d);
                        rest /= array.GetLength(d);
                    }
                    copied.SetValue(Process(array.GetValue(index)), index);
                }
                // Arrays and classes are rebuilt recursively; objects already copied are reused.
                return Convert.ChangeType(copied, obj.GetType());
            }
            else if (type.IsClass)
            {
                // Needs a public parameterless constructor; fields are gathered from the type
                // and each of its base types.
                object copy = Activator.CreateInstance(obj.GetType());
                copies[obj] = copy;
                for (Type t = type; t != null; t = t.BaseType)
                {
                FieldInfo[] fields = t.GetFields(BindingFlags.Public |
                            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                foreach (FieldInfo field in fields)
                {
                    object fieldValue = field.GetValue(obj);
                    // Null fields are skipped, so in the copy they keep whatever the constructor
                    // assigned.
                    if (fieldValue == null)
                        continue;
                    field.SetValue(copy, Process(fieldValue));
                }
                }
                return copy;
            }
            else
                throw new ArgumentException("Unknown type");
        }
    }
}
