using System;
using System.Linq;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// A series of extension methods for no good reason.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Make a DateTime object from an array of bytes.
        /// </summary>
        /// <param name="value">Your byte array.</param>
        /// <param name="offset">Your starting point from the array.</param>
        /// <returns>The DateTime Object</returns>
        public static DateTime? MakeDateTime(byte[] value, uint offset)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // Six bytes are read, offset through offset+5.
            if ((offset + 6) > value.Length)
                throw new ArgumentOutOfRangeException("offset", "There must be room in the array to read from offset -> offset+5");
            try
            {
                // The year is checked first; only 2012-2060 is accepted.
                byte year = value[offset + 2].FromBCD();
                if (year < 12 || year > 60)
                    return null; // Unlikely to be used after 2060 (Well after I'm dead and gone)
                byte month = value[offset].FromBCD();
                // A month or day of 0, or a day past the month's end, passes these checks. The
                // DateTime constructor then throws, and that is caught below as null.
                if (month > 12)
                    return null;
                byte day = value[offset + 1].FromBCD();
                if (day > 31)
                    return null;
                byte hour = value[offset + 3].FromBCD();
                if (hour >= 24)
                    return null;
                byte minute = value[offset + 4].FromBCD();
                if (minute >= 60)
                    return null;
                byte second = value[offset + 5].FromBCD();
                if (second >= 60)
                    return null;
                return new DateTime(2000 + year, month, day, hour, minute, second);
            }
            catch (ArgumentOutOfRangeException)
            {
                // This also catches FromBCD rejecting a byte that is not valid BCD.
                return null;
            }
        }
        /// <summary>
        /// Convert from BCD to Binary.
        /// </summary>
        /// <param name="value">Byte in BCD Format.</param>
        /// <returns>Value in Binary Format.</returns>
        public static byte FromBCD(this byte value)
        {
            // Example: 0x47 decodes to 47. 0x9A is rejected by the low-nibble check, 0xA0 by this
            // one.
            if (value > 0x99)  // Above 99 in BCD
                throw new ArgumentOutOfRangeException("value");
            if ((value & 0xF) > 9) // Don't allow if the low half isn't in the range of 0-9
                throw new ArgumentOutOfRangeException("value");
            int answer = (value & 0xF);
            answer += ((value & 0xF0) >> 4) * 10;
            return (byte)answer;
        }
        /// <summary>
        /// Convert from Binary to BCD.
        /// </summary>
        /// <param name="value">Binary value.</param>
        /// <returns>Value in 1/2 Packed BCD Format.</returns>
        public static byte ToBCD(this byte value)
        {
            if (value > 99)
                throw new ArgumentOutOfRangeException("value", "Can only convert values up to 99");
            // The variable holds the tens digit, which goes into the high nibble. Example: 47
            // becomes 0x47.
            int tens = value / 10;
            int answerLowPart = value - (tens * 10);
            byte answer = (byte)(tens << 4);
            answer += (byte)answerLowPart;
            return answer;
        }
        /// <summary>
        /// Write a time as the saved readings hold it: six BCD bytes, year (after 2000), month,
        /// day, hour, minute, second. No time, or a year outside 2001-2099, is left as zeros, which
        /// reads back as no time.
        /// </summary>
        internal static void CopyToBCDYearFirst(DateTime? value, byte[] array, int offset)
        {
            if (!value.HasValue || value.Value.Year <= 2000 || value.Value.Year > 2099)
                return;
            DateTime time = value.Value;
            array[offset] = ((byte)(time.Year - 2000)).ToBCD();
            array[offset + 1] = ((byte)time.Month).ToBCD();
            array[offset + 2] = ((byte)time.Day).ToBCD();
            array[offset + 3] = ((byte)time.Hour).ToBCD();
            array[offset + 4] = ((byte)time.Minute).ToBCD();
            array[offset + 5] = ((byte)time.Second).ToBCD();
        }
    }
}
