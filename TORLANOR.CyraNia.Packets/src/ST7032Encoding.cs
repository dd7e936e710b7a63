using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// The character set of the instrument's display controller (Sitronix ST7032), one byte per
    /// character. A character the display cannot show is sent as '?' (CheckCanMap lists them
    /// first); a code with no character here reads back as '?', and the zero padding of the text
    /// fields as '\0'.
    /// </summary>
    public class ST7032Encoding : Encoding
    {
        /// <summary>
        /// The character of each code, '\0' where there is none. 0x20-0x7D are ASCII but for the
        /// yen sign at 0x5C; 0xA1-0xDE are the half-width katakana in JIS X 0201 order; 0xDF, the
        /// small raised circle, is the degree sign.
        /// </summary>
        private static readonly char[] CharOfCode = MakeTable();

        private static readonly Dictionary<char, byte> CodeOfChar = Enumerable.Range(0, 256)
            .Where(code => code == 0 || CharOfCode[code] != '\0')
            .ToDictionary(code => CharOfCode[code], code => (byte)code);

        /// <summary>
        /// Returns each character of the value (one entry per occurrence) that the display cannot
        /// show. A null value has none.
        /// </summary>
        public IEnumerable<char> CheckCanMap(string value)
        {
            return (value ?? string.Empty).Where(ch => !CodeOfChar.ContainsKey(ch));
        }

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return count;
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            for (int loop = 0; loop < charCount; loop++)
            {
                byte code;
                bytes[byteIndex + loop] = CodeOfChar.TryGetValue(chars[charIndex + loop], out code) ? code : (byte)'?';
            }
            return charCount;
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return count;
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            for (int loop = 0; loop < byteCount; loop++)
            {
                byte code = bytes[byteIndex + loop];
                chars[charIndex + loop] = (code == 0 || CharOfCode[code] != '\0') ? CharOfCode[code] : '?';
            }
            return byteCount;
        }

        public override int GetMaxByteCount(int charCount)
        {
            return charCount;
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return byteCount;
        }

        private static char[] MakeTable()
        {
            var table = new char[256];
            for (int code = 0x20; code < 0x7E; code++)
                table[code] = (char)code;
            table[0x5C] = '¥';
            table[0x7E] = '→';
            table[0x7F] = '←';
            for (int code = 0xA1; code < 0xDF; code++)
                table[code] = (char)(0xFF61 + code - 0xA1);
            table[0xDF] = '°';
            // 0xE0-0xFF; the glyphs that only restyle an ASCII letter (descender g, j, p, q, y),
            // the superscripts, x-bar and the blank are left out.
            "αäβεμσρ\0√\0\0\0¢£ñö\0\0θ∞ΩüΣπ\0\0千万円÷\0█".CopyTo(0, table, 0xE0, 32);
            return table;
        }
    }
}
