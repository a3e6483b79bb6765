using System.IO;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// Helpers for adjusting file-system attributes.
    /// </summary>
    public static class SystemFileProperties
    {
        /// <summary>
        /// Remove the readOnly flag of a file
        /// </summary>
        /// <param name="path">Path of the file</param>
        public static void RemoveReadOnlyFlag(string path)
        {
            // A missing file is ignored silently. Attributes are written only when the ReadOnly
            // flag is actually set.
            if (File.Exists(path))
            {

                var attributes = File.GetAttributes(path);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                    File.SetAttributes(path, attributes);
                }

            }
        }

        /// <summary>
        /// Remove a specific <see cref="FileAttributes"/> flag
        /// </summary>
        /// <param name="attributes">Original attributes</param>
        /// <param name="attributesToRemove">Flag to remove</param>
        /// <returns>New attributes without the specific flag</returns>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears only the given bits. For example, ReadOnly|Archive minus ReadOnly leaves
            // Archive.
            return attributes & ~attributesToRemove;
        }
    }
}
