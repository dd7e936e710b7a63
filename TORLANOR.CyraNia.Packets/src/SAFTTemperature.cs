/*
 * Represents one reading: a temperature in a unit, an error, or one of four markers (yes, no,
 * yes/no item, label extension). On the wire a reading is four bytes. The markers and the error
 * are a distinct first byte followed by three 0xFF bytes. Any other value is a scaled integer,
 * where value = raw / 100000 − 500. The byte constructor decodes the bytes, range-checks them per
 * unit and rounds to one decimal, and CopyToArray encodes back. Equality, ordering and hashing
 * treat all errors as one value and each marker kind as its own value, while valid readings
 * compare numerically.
 */
using System;
using System.Collections.Generic;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTTemperature : Comparer<SAFTTemperature>, IEquatable<SAFTTemperature>, IComparable<SAFTTemperature>
    {
        private readonly SAFTconfigPacket.UnitsType units;
        private readonly decimal value;
        /// <summary>
        /// Not readonly, because ConvertFromArray and the YesNoItem initializer set it after
        /// construction.
        /// </summary>
        private bool isYesNo;

        public SAFTTemperature(bool isYesNo)
        {
            // Only true is accepted; false throws, so this constructor always makes a yes/no item.
            if (isYesNo == false)
                throw new ArgumentOutOfRangeException("isYesNo");
            this.isYesNo = true;
        }

        private SAFTTemperature()
        {
        }

        /// <summary>
        /// A label extension carries no value and is never reported as an error.
        /// </summary>
        public static SAFTTemperature NameExtension
        {
            get
            {
                return new SAFTTemperature() { isLabelExtension = true };
            }
        }

        /// <summary>
        /// Worked example for DegreesC: raw 52,500,000 gives 525 − 500 = 25.0, which is inside −205
        /// to 1375 and stays 25.0 after rounding.
        /// </summary>
        public SAFTTemperature(byte[] value, int offset, SAFTconfigPacket.UnitsType units)
        {
            this.units = units;
            this.value = ConvertFromArray(value, offset);
            // A value outside the range for its unit becomes −5555.5 with Unknown units, so
            // IsError reports it. Units other than DegreesC and DegreesF get no range check.
            if (Units == SAFTconfigPacket.UnitsType.DegreesC)
            {
                if ((this.value < -205m) || (this.value > 1375.0m))
                {
                    this.value = -5555.5m;
                    this.units = SAFTconfigPacket.UnitsType.Unknown;
                }
            }
            if (Units == SAFTconfigPacket.UnitsType.DegreesF)
            {
                if ((this.value < -333.4m) || (this.value > 2507.0m))
                {
                    this.value = -5555.5m;
                    this.units = SAFTconfigPacket.UnitsType.Unknown;
                }
            }
            // Rounds half up to one decimal: 25.04 gives floor(250.9) / 10 = 25.0, 25.05 gives
            // 25.1, and −1.25 gives −1.2. Error values near −5555 are skipped and keep their
            // sentinel.
            if (this.value > -5000)
            {
                decimal d = decimal.Floor((this.value * 10) + 0.5m);

                this.value = d / 10;
            }
        }

        /// <summary>
        /// Stores the value as given, with no range check or rounding.
        /// </summary>
        public SAFTTemperature(decimal value, SAFTconfigPacket.UnitsType units)
        {
            this.units = units;
            this.value = value;
        }

        public static SAFTTemperature Error
        {
            get
            {
                // Each read builds a new instance.
                return new SAFTTemperature(-5555.5m, SAFTconfigPacket.UnitsType.Unknown);
            }
        }

        public static SAFTTemperature No
        {
            get
            {
                return new SAFTTemperature(0.0m, SAFTconfigPacket.UnitsType.Unknown) { isNo = true };
            }
        }

        public static SAFTTemperature YesNoItem
        {
            get
            {
                return new SAFTTemperature(0.0m, SAFTconfigPacket.UnitsType.Unknown) { isYesNo = true, isNo = false, isYes = false };
            }
        }

        public static SAFTTemperature Yes
        {
            get
            {
                return new SAFTTemperature(0.0m, SAFTconfigPacket.UnitsType.Unknown) { isYes = true };
            }
        }

        public bool IsError
        {
            get
            {
                // Markers are never errors. Otherwise, Unknown units or a value below −500 mean an
                // error, which covers the −5555.5 sentinel.
                if (isNo || isYes || IsYesNo || isLabelExtension)
                    return false;
                if (Units == SAFTconfigPacket.UnitsType.Unknown)
                    return true;
                return (this.value < -500);
            }
        }

        public bool IsYesNo
        {
            get { return isYesNo; }
        }

        public SAFTconfigPacket.UnitsType Units
        {
            get { return units; }
        }

        public bool isNo
        {
            get;
            set;
        }

        public bool isLabelExtension
        {
            get;
            set;
        }

        public bool isReadingValid
        {
            get
            {
                // True only for a plain temperature that is not an error.
                if (IsError)
                    return false;
                if (isNo)
                    return false;
                if (isYes)
                    return false;
                if (IsYesNo || isLabelExtension)
                    return false;
                return true;
            }
        }

        public bool isYes
        {
            get;
            set;
        }

        public static bool operator ==(SAFTTemperature left, SAFTTemperature right)
        {
            // The object casts keep this check from calling the operator again. Two nulls are
            // equal; one null and one instance are not.
            if (((object)left == null) || ((object)right == null))
                return object.Equals(left, right);
            return left.Equals(right);
        }

        public static bool operator !=(SAFTTemperature left, SAFTTemperature right)
        {
            if (((object)left == null) || ((object)right == null))
                return object.Equals(left, right) == false;
            return left.Equals(right) == false;
        }

        public override int Compare(SAFTTemperature x, SAFTTemperature y)
        {
            // A null sorts before any non-null value.
            if (x == null)
            {
                if (y == null)
                    return 0; //return that they are the same.
                return -1;
            }
            return x.CompareTo(y);
        }

        public int CompareTo(SAFTTemperature other)
        {
            // Valid readings order by value, and matching non-reading kinds are equal. A valid
            // reading sorts before anything else: 25.0 against an error gives −1, and the reverse
            // gives 1.
            if (isReadingValid && other.isReadingValid)
                return value.CompareTo(other.value);
            if (IsError && other.IsError)
                return 0; //both error, same thing
            if (isYes && other.isYes)
                return 0;
            if (isNo && other.isNo)
                return 0;
            if (isYesNo && other.isYesNo)
                return 0;
            if (isLabelExtension && other.isLabelExtension)
                return 0;
            if (isReadingValid)
                return -1; //in this case, 'valid' data is more valid than an error 
            return 1;
        }

        public void CopyToArray(byte[] byteArrayValue, byte offset)
        {
            // The target needs offset + 4 bytes. Because offset is a byte, it cannot address past
            // position 255.
            Array.Copy(ConvertToArray(value), 0, byteArrayValue, offset, 4);
        }

        /// <summary>
        /// All errors are equal to one another whatever their value, as are matching markers;
        /// valid readings compare by value.
        /// </summary>
        public bool Equals(SAFTTemperature other)
        {
            // Expects a non-null argument; ==, != and Equals(object) check for null before calling
            // here.
            if (IsError && other.IsError)
                return true;
            if (isYes && other.isYes)
                return true;
            if (isNo && other.isNo)
                return true;
            if (IsYesNo && other.IsYesNo)
                return true;
            if (isLabelExtension && other.isLabelExtension)
                return true;
            if (isReadingValid && other.isReadingValid)
                return value == other.value;
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            SAFTTemperature saftObj = obj as SAFTTemperature;
            if (saftObj == null)
                return false;
            return Equals(saftObj);
        }

        /// <summary>
        /// The hash uses the value only, and one hash for all errors, so objects that are Equal
        /// give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsError)
                return Error.value.GetHashCode();
            return value.GetHashCode();
        }

        public decimal ToDecimal()
        {
            return value;
        }

        /// <summary>
        /// Unlike ToString, adds a unit suffix. Any unit other than DegreesC prints °F.
        /// </summary>
        public string ToPrettyString()
        {
            if (IsError)
                return "ERROR";
            if (IsYesNo)
                return "YES/NO";
            if (isYes)
                return "YES";
            if (isNo)
                return "NO";
            if (isLabelExtension)
                return string.Empty;
            return ToDecimal() + (Units == SAFTconfigPacket.UnitsType.DegreesC ? "°C" : "°F");
        }

        public override string ToString()
        {
            if (IsError)
                return "ERROR";
            if (IsYesNo)
                return "YES/NO";
            if (isYes)
                return "YES";
            if (isNo)
                return "NO";
            if (isLabelExtension)
                return string.Empty;
            // Formats the number with the current culture.
            return ToDecimal().ToString();
        }

        /// <summary>
        /// Pattern checks run before numeric decoding. The error pattern returns −5555.55, which
        /// the constructor's range check turns into −5555.5 with Unknown units for DegreesC or
        /// DegreesF.
        /// </summary>
        private decimal ConvertFromArray(byte[] byteArrayValue, int offset)
        {
            if (byteArrayValue[offset] == 0xff && byteArrayValue[offset + 1] == 0xff && byteArrayValue[offset + 2] == 0xff && byteArrayValue[offset + 3] == 0xff)
            {
                isNo = false;
                isYes = false;
                return -5555.55M;
            }
            if (byteArrayValue[offset] == 0xfe && byteArrayValue[offset + 1] == 0xff && byteArrayValue[offset + 2] == 0xff && byteArrayValue[offset + 3] == 0xff)
            {
                isYesNo = true;
                return 0;
            }
            if (byteArrayValue[offset] == 0xfb && byteArrayValue[offset + 1] == 0xff && byteArrayValue[offset + 2] == 0xff && byteArrayValue[offset + 3] == 0xff)
            {
                isLabelExtension = true;
                return 0;
            }
            if (byteArrayValue[offset] == 0xfd && byteArrayValue[offset + 1] == 0xff && byteArrayValue[offset + 2] == 0xff && byteArrayValue[offset + 3] == 0xff)
            {
                isYes = true;
                isNo = false;
                return 0;
            }
            if (byteArrayValue[offset] == 0xfc && byteArrayValue[offset + 1] == 0xff && byteArrayValue[offset + 2] == 0xff && byteArrayValue[offset + 3] == 0xff)
            {
                isNo = true;
                isYes = false;
                return 0;
            }
            // BitConverter reads four bytes in machine order, so raw 0 decodes to −500.
            return ((decimal)BitConverter.ToInt32(byteArrayValue, offset) / 100000.0m) - 500.0m;
        }

        private byte[] ConvertToArray(decimal rawValue)
        {
            // Checks run in this order, so a yes/no item encodes as yes/no even if isYes is also
            // set. decimal.MaxValue and decimal.MinValue encode as yes and no.
            if (IsYesNo)
                return new[] { (byte)0xFE, (byte)0xFF, (byte)0xFF, (byte)0xFF };
            if (isYes || (rawValue == decimal.MaxValue))
                return new[] { (byte)0xFD, (byte)0xFF, (byte)0xFF, (byte)0xFF };
            if (isNo || (rawValue == decimal.MinValue))
                return new[] { (byte)0xFC, (byte)0xFF, (byte)0xFF, (byte)0xFF };
            if (IsError)
                return new[] { (byte)0xFF, (byte)0xFF, (byte)0xFF, (byte)0xFF };
            if (isLabelExtension)
                return new[] { (byte)0xFB, (byte)0xFF, (byte)0xFF, (byte)0xFF };

            try
            {
                // Example: 25.0 gives 525 × 100000 = 52,500,000. GetBytes of a long yields eight
                // bytes, and CopyToArray keeps the first four, which on a little-endian machine
                // are the low 32 bits.
                return BitConverter.GetBytes((long)((rawValue + 500.0m) * 100000.0m));
            }
            catch
            {
                // A value too large for a long throws in the cast and is written as the error
                // pattern.
                return new[] { (byte)0xFF, (byte)0xFF, (byte)0xFF, (byte)0xFF };
            }
        }
    }
}
