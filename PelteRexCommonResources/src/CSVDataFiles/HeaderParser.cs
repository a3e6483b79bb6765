/*
 * Splits one CSV column header into its kind, sensor name, axis, unit and numeric id. ParseHeader
 * first tries a whole-string, case-insensitive timestamp pattern, then a sensor split on '-' or
 * '.', and otherwise returns an Unknown header keeping only the raw text. The sensor split picks
 * the old or new layout from whichever separator comes first. In the new layout it reads an id in
 * braces and a unit in brackets from the second part. Malformed braces or brackets throw
 * FormatException out to ParseHeader's caller.
 */
using System;
using System.Text.RegularExpressions;

namespace PelteRex.CommonResources.CSVDataFiles
{
    /// <summary>
    /// Parser for the CSV headers.
    /// Old format: SensorName-Axis-Unit
    /// New format: SensorName.FieldNameAxis{SensorID}[units]
    /// </summary>
    internal class HeaderParser : IHeaderParser
    {
        private const char OLD_SEPARATOR = '-';
        private const char NEW_SEPARATOR = '.';

        /// <summary>
        /// Unanchored and case-insensitive, so any unit text containing one of these words, such as
        /// "SystemTime", counts.
        /// </summary>
        private readonly Regex _oldSpecialValuesPattern = new Regex("(Received|System|Relative)", RegexOptions.IgnoreCase );

        #region Old, new and "combined" regular expressions  

        private static readonly Regex NewTimestampRegex = new Regex(@"(Timestamp|Time)\s?(\[(?<Unit>\S+)\])?");
        private static readonly Regex OldTimestampRegex = new Regex(@"Timestamp-(?<Unit>\S+)");
        /// <summary>
        /// Static initializers run in textual order, so both patterns above must stay declared
        /// before this line or they would still be null here.
        /// </summary>
        private static readonly Regex _timestampRegex = OrRegex(NewTimestampRegex, OldTimestampRegex);
        
        #endregion

        #region IHeaderParser interface
        /// <summary>
        /// Parses a given CSV file header and returns its components
        /// </summary>
        /// <param name="rawHeaderEntry">A CSV header text</param>
        public SensorFileHeader ParseHeader(string rawHeaderEntry)
        {
            // Timestamps are tried first, so "Timestamp-ms" becomes a timestamp with unit ms
            // rather than a sensor named Timestamp with axis ms.
            var timestamp = TryMatchTimestamp(rawHeaderEntry);
            if (timestamp != null) return timestamp;

            var sensor = TryMatchSensor(rawHeaderEntry);
            if (sensor != null) return sensor;

            return new SensorFileHeader(rawHeaderEntry, SensorFileHeader.HeaderType.Unknown, null, null, null);
        }
        #endregion

        #region Utilities
        private SensorFileHeader TryMatchTimestamp(string rawHeaderEntry)
        {
            var match = _timestampRegex.Match(rawHeaderEntry);
            if (!match.Success) 
                return null;

            // Empty when no unit was given, so for plain "Time" the unit below becomes an empty
            // string rather than null.
            var HeaderType = match.Groups["Unit"].Value;
            string unit;
            string sensorname;
            // A special word goes into the Axis slot with no unit, e.g. "Timestamp-Received" gives
            // sensor Timestamp and axis Received; otherwise the axis is Timestamp and the captured
            // text is the unit.
            if (_oldSpecialValuesPattern.IsMatch(HeaderType))
            {
                sensorname = HeaderType;
                unit = null;
            }
            else
            {
                sensorname = SensorFileHeader.HeaderType.Timestamp.ToString();
                unit = HeaderType;
            }

            return new SensorFileHeader(rawHeaderEntry, SensorFileHeader.HeaderType.Timestamp, SensorFileHeader.HeaderType.Timestamp.ToString(), sensorname, unit);
        }

        private SensorFileHeader TryMatchSensor(string rawHeaderEntry)
        {
            string typeOfSensor = null, axis = null, unit = null, id = null;

            if (!String.IsNullOrEmpty(rawHeaderEntry))
            {
                var oldPatternSeparatorPosition = rawHeaderEntry.IndexOf(HeaderParser.OLD_SEPARATOR);
                // The two positions are equal only when neither separator is present, which leaves
                // oldPattern null and the header Unknown. With both present, e.g. "Accel-X.1" uses
                // the old layout and "Accel.X-1" uses the new one.
                var newPatternSeparatorPosition = rawHeaderEntry.IndexOf(HeaderParser.NEW_SEPARATOR);
                //Assert that only one of them is present 
                var oldPattern = oldPatternSeparatorPosition != newPatternSeparatorPosition
                                ? (oldPatternSeparatorPosition == -1
                                       ? false //new format, so we can discard old
                                       : (newPatternSeparatorPosition == -1
                                          ? true //old format, so we can discard new
                                          : oldPatternSeparatorPosition < newPatternSeparatorPosition)  //some of them are wrong                                          
                                   )
                                : (bool ?)null;

                if (oldPattern.HasValue)
                {
                    var splitParameters = oldPattern.Value ? new[] { HeaderParser.OLD_SEPARATOR } : new[] { HeaderParser.NEW_SEPARATOR };
                    // Empty pieces are dropped, so "Accel--X" still gives sensor Accel and axis X,
                    // and a header made only of separators gives a null sensor and axis.
                    var firstStringParts = rawHeaderEntry.Split(splitParameters, StringSplitOptions.RemoveEmptyEntries);

                    if (firstStringParts.Length > 0)
                    {
                        typeOfSensor = firstStringParts[0];
                    }

                    if (firstStringParts.Length > 1)
                    {
                        var secondStringPart = firstStringParts[1];
                        if (oldPattern.Value)
                        {
                            axis = secondStringPart;
                        }
                        else
                        {
                            // LastIndexOf means only the last bracket of each kind is read;
                            // "Accel.AccelX{3}[g]" gives positions 6, 8, 9 and 11, so axis AccelX,
                            // id 3 and unit g.
                            var indexOfIdOpen = secondStringPart.LastIndexOf('{');
                            var indexOfIdClose = secondStringPart.LastIndexOf('}');
                            var indexOfUnitOpen = secondStringPart.LastIndexOf('[');
                            var indexOfUnitClose = secondStringPart.LastIndexOf(']');

                            // A brace at position 0 does not count as an id, so "Accel.{3}" falls
                            // to the else branch and throws there.
                            if (indexOfIdOpen > 0)
                            {
                                ThrowIfInvalidFormat(() => indexOfIdClose < 0 || indexOfIdClose < indexOfIdOpen);
                                // When an id is present, any unit brackets must come after its
                                // closing brace, so "X[g]{3}" throws.
                                ThrowIfInvalidFormat(() => indexOfUnitOpen != -1 && indexOfUnitOpen < indexOfIdClose);
                                ThrowIfInvalidFormat(() => indexOfUnitClose != -1 && indexOfUnitClose < indexOfIdClose);
                                axis = secondStringPart.Substring(0, indexOfIdOpen);
                                indexOfIdOpen = indexOfIdOpen + 1;
                                id = secondStringPart.Substring(indexOfIdOpen, indexOfIdClose - indexOfIdOpen);
                            }
                            else
                            {
                                ThrowIfInvalidFormat(() => indexOfIdClose > 0);
                            }

                            if (indexOfUnitOpen > 0)
                            {
                                ThrowIfInvalidFormat(() => indexOfUnitClose < 0 || indexOfUnitClose < indexOfUnitOpen);
                                // Without an id the axis ends at the unit bracket, e.g.
                                // "AccelX[g]" gives axis AccelX.
                                if (axis == null)
                                {
                                    axis = secondStringPart.Substring(0, indexOfUnitOpen);
                                }
                                indexOfUnitOpen = indexOfUnitOpen + 1;
                                unit = secondStringPart.Substring(indexOfUnitOpen, indexOfUnitClose - indexOfUnitOpen);
                            }
                            else
                            {
                                ThrowIfInvalidFormat(() => indexOfUnitClose > 0);
                            }

                            if (axis == null)
                            {
                                axis = secondStringPart;
                            }
                        }
                    }

                    if (firstStringParts.Length > 2 && oldPattern.Value)   //should use new pattern otherwise
                    {
                        unit = firstStringParts[2];
                    }
                }
                else
                {
                    // Returning null makes ParseHeader build an Unknown header from the raw text.
                    typeOfSensor = rawHeaderEntry;
                    return null;
                }
            }
            else
            {
                return null;
            }

            // Sensor, axis and id are trimmed but the unit is not, so "Accel-X- g" keeps the unit
            // " g".
            if (typeOfSensor != null)
            {
                typeOfSensor = typeOfSensor.Trim();
            }

            if (axis != null)
            {
                axis = axis.Trim();
            }

            if (id != null)
            {
                id = id.Trim();
            }

            return new SensorFileHeader(rawHeaderEntry, SensorFileHeader.HeaderType.SensorAxis, typeOfSensor, axis, unit, PrepareID(id));
        }

        /// <summary>
        /// Throws when the predicate is true, which abandons the whole parse; nothing in this class
        /// catches it.
        /// </summary>
        private static void ThrowIfInvalidFormat(Func<Boolean> predicate)
        {
            if(predicate())
            {
                throw new FormatException("Invalid CSV header format. Accepted format is SensorName.FieldName{id}[unit]");
            }
        }

        private int PrepareID(string idString)
        {
            int id;
            // Missing, non-numeric or out-of-range id text all give 0, the same as an id written
            // as 0.
            if (!int.TryParse(idString, out id))
            {
                id = 0;
            }

            return id;
        }

        private static Regex OrRegex(Regex newRegexPattern, Regex oldRegexPattern)
        {
             // Concatenating the Regex objects uses their pattern text; the wrapper anchors the
             // whole header and makes both alternatives case-insensitive.
             return new Regex
            (
                string.Concat
                (
                    @"^(?i:",
                    newRegexPattern,
                    "|",
                    oldRegexPattern,
                    ")$"
                )
            );
        }
        #endregion
    }
}
