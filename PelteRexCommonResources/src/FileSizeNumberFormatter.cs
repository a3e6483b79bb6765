namespace PelteRex.CommonResources
{
    using System;

    /// <summary>
    /// A class for human readable file sizes.
    /// </summary>
    public class FileSizeNumberFormatter : ICustomFormatter, IFormatProvider
    {
        private static readonly string[] SizeUnits = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB" };

        /// <summary>
        /// A method that formats a file size to a human readable size.
        /// </summary>
        /// <param name="format">The format of the string to be returned.</param>
        /// <param name="arg">The file size.  This should be set with the .ToString() method.</param>
        /// <param name="formatProvider">the format provider.</param>
        /// <returns>The formatted file size with its unit.</returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // The argument is round-tripped through its string form, so any type works if its
            // ToString parses as a double in the current culture.
            var currentSize = double.Parse(arg.ToString());

            var index = 0;
            // Strictly greater than, so exactly 1024 stays "1024 B"; 1536 gives "1.5 KB". Values
            // of 1024^8 and above run past the last unit and throw IndexOutOfRangeException.
            while (currentSize > 1024)
            {
                currentSize /= 1024.0;
                index++;
            }

            return string.Format("{0:0.##} {1}", currentSize, SizeUnits[index]);
        }

        /// <summary>
        /// A method for getting the format of the implementing class.
        /// </summary>
        /// <param name="formatType">The type of the format.</param>
        /// <returns>The format of the file size, which will be to a human readable value.</returns>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }
    }
}
