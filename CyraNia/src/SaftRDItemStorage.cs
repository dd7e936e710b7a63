using System;
using System.Text;
using TORLANOR.CyraNia.Packets;

namespace CyraNia
{
    /// <summary>
    /// One checklist item: a name plus high and low temperature limits, with conversion to and from
    /// a "|~|"-separated storage string.
    /// </summary>
    public class
        SAFTRDItemStorage
    {
        /// <summary>
        /// Constructor - Set Default values in Class
        /// </summary>
        public
            SAFTRDItemStorage()
        {
            // Both limits start as Error, so an item whose limits were never set can be
            // recognised.
            Name = string.Empty;
            HighLimit = SAFTTemperature.Error;
            LowLimit = SAFTTemperature.Error;
        }

        #region Constructors

        public SAFTRDItemStorage(SAFTitemList.Item value)
        {
            Name = value.Name;
            HighLimit = value.HighLimit;
            LowLimit = value.LowLimit;
        }

        /// <summary>
        /// Convert a checklist item
        /// </summary>
        public SAFTRDItemStorage(IChecklistItem value)
        {
            Name = value.Name;
            HighLimit = value.HighLimit;
            LowLimit = value.LowLimit;
        }

        /// <summary>
        /// Expects "high|~|low|~|name" as written by ToStorageString, e.g. "F41|~|C5|~|Fridge"
        /// gives high 41 °F, low 5 °C, name "Fridge". Missing fields stay unassigned (Name stays
        /// null), unlike the parameterless constructor. Fields after the third are ignored.
        /// </summary>
        public SAFTRDItemStorage(string value, SAFTconfigPacket.UnitsType units)
        {
            var values = value.Split(new[] { "|~|" }, StringSplitOptions.None);
            if (values.Length > 0) // High Limit
            {
                HighLimit = ParseTemperatureString(values[0], units);
            }
            if (values.Length > 1) // Low Limit
            {
                LowLimit = ParseTemperatureString(values[1], units);
            }
            if (values.Length > 2) // Descriptor
            {
                Name = values[2];
            }
        }

        /// <summary>
        /// unitsAsString must name a UnitsType member or its number; Enum.Parse throws otherwise.
        /// </summary>
        public SAFTRDItemStorage(string value, string unitsAsString)
            : this(value, (SAFTconfigPacket.UnitsType)Enum.Parse(typeof(SAFTconfigPacket.UnitsType), unitsAsString))
        {
        }
        #endregion

        /// <summary>
        /// Descriptor
        /// </summary>
        public
            string Name { get; set; }
        /// <summary>
        /// High Temperature Limit
        /// </summary>
        public SAFTTemperature HighLimit { get; set; }
        /// <summary>
        /// Low Temperature Limit
        /// </summary>
        public SAFTTemperature LowLimit { get; set; }

        /// <summary>
        /// Convert a string into a temperature
        /// </summary>
        private SAFTTemperature ParseTemperatureString(string text, SAFTconfigPacket.UnitsType units)
        {
            if (string.IsNullOrEmpty(text))
                return SAFTTemperature.Error;

            // Must stay before the "yes" and "no" tests, since "Yes/No" contains both words.
            if (text.ToLowerInvariant().Contains("es/no"))
                return SAFTTemperature.YesNoItem;

            if (text.ToLowerInvariant().Contains("yes"))
                return SAFTTemperature.Yes;

            if (text.ToLowerInvariant().Contains("no"))
                return SAFTTemperature.No;

            decimal value;
            // A first letter is taken as the unit letter: F or f means Fahrenheit, any other
            // Celsius. E.g. "F38" gives 38 °F and "C3.5" gives 3.5 °C. Parsing uses the current
            // culture's decimal separator.
            if (Decimal.TryParse(text.Substring(1), out value))
            {
                if (!Char.IsLetter(text[0])) // If it starts with a number or its sign we can assume it is in the hardware's units
                {
                    // Re-parses the whole text in the hardware units, so "38" becomes 38 and "-13"
                    // becomes -13, not the 8 or 13 left after the first character.
                    Decimal.TryParse(text.Substring(0), out value);
                    return new SAFTTemperature(value, units);
                }
                return (text[0] == 'F' || text[0] == 'f') ? new SAFTTemperature(value, SAFTconfigPacket.UnitsType.Fahrenheit) : new SAFTTemperature(value, SAFTconfigPacket.UnitsType.Celsius);
            }
            // Reached for one-character numbers such as "5", whose remainder after the first
            // character is empty.
            if (Decimal.TryParse(text.Substring(0), out value))
            {
                return new SAFTTemperature(value, units);
            }
            return SAFTTemperature.Error;
        }

        /// <summary>
        /// String representation for storage
        /// </summary>
        public override string ToString()
        {
            // Display text only, e.g. "Fridge {high - low }"; the string constructor cannot read
            // it, so use ToStorageString to store an item.
            var temp = new StringBuilder();

            temp.Append(Name);
            temp.Append(" {");
            temp.Append(HighLimit.ToPrettyString());
            temp.Append(" - ");
            temp.Append(LowLimit.ToPrettyString());
            temp.Append(" }");
            return temp.ToString();
        }

        /// <summary>
        /// Create a version to store in RD1
        /// </summary>
        public string ToStorageString()
        {
            // Each limit carries its own unit letter, so parsing restores the unit whatever the
            // reading hardware's units. A Yes/No limit still parses, because the parser tests for
            // the words before reading the letter.
            var temp = new StringBuilder();

            temp.Append((HighLimit.Units == SAFTconfigPacket.UnitsType.Fahrenheit ? "F" : "C"));
            temp.Append(HighLimit.ToString());
            temp.Append("|~|");
            temp.Append((LowLimit.Units == SAFTconfigPacket.UnitsType.Fahrenheit ? "F" : "C"));
            temp.Append(LowLimit.ToString());
            temp.Append("|~|");
            temp.Append(Name);
            return temp.ToString();
        }

        /// <summary>
        /// Convert this back to a SAFTitemList item
        /// </summary>
        public SAFTitemList.Item ToItem()
        {
            return new SAFTitemList.Item() { Name = Name, HighLimit = HighLimit, LowLimit = LowLimit };
        }
    }
}
