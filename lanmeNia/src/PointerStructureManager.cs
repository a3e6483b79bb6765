using System;
using System.Runtime.InteropServices;

namespace lanmeNia
{
    public static class PointerStructureManager
    {
        /// <summary>
        /// Returns a type struct value pointdr to be the supplied pointer.
        /// </summary>
        /// <typeparam name="T">Pointer data type</typeparam>
        /// <param name="ptr">Pointer to a data type</param>
        /// <returns>Data type value of pointer</returns>
        public static T GetValueFromPointer<T>(IntPtr ptr) where T : struct
        {
            // T must match the native layout at ptr, because the bytes are copied as they are with
            // no size check.
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }

        /// <summary>
        /// Sets a type struct value to the supplied pointer.
        /// </summary>
        /// <typeparam name="T">Pointer data type</typeparam>
        /// <param name="ptr">Pointer to a data type</param>
        /// <param name="value">Data to set to pointer</param>
        public static void SetValueToPointer<T>(IntPtr ptr, T value) where T : struct
        {
            // Passing true frees any memory the old structure at ptr points to before overwriting,
            // so ptr must already hold a valid T.
            Marshal.StructureToPtr(value, ptr, true);
        }
    }
}
