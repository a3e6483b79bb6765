/*
 * Copies a directory tree recursively: each entry of Src is either recursed into as a subdirectory
 * or copied as a file into the matching path under Dst, which is created when missing.
 */
namespace tutilities.IO
{
    using System;
    using System.IO;

    public class InOut
    {
        public static void CopyDirectory(string Src, string Dst, bool overwrite)
        {
            try
            {
                // A trailing separator lets entry names be appended directly; an empty Dst throws
                // here.
                if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                    Dst += Path.DirectorySeparatorChar;
                if (!Directory.Exists(Dst))
                    Directory.CreateDirectory(Dst);
                String[] Files = Directory.GetFileSystemEntries(Src);
                foreach (string Element in Files)
                {
                    if (Directory.Exists(Element))
                        CopyDirectory(Element, Dst + Path.GetFileName(Element), overwrite);
                    else
                        File.Copy(Element, Dst + Path.GetFileName(Element), overwrite);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
