/*
 * Returns a copy of the string without characters below space, keeping space and everything from
 * '!' upward; null becomes an empty string.
 */
using System.Linq;
using System.Text;

namespace TORLANOR.CyraNia.Packets
{
    internal static class StringChecks
    {
        public static string MakeSafeString(string value)
        {
            if (value == null)
                return string.Empty;
            var returnString = new StringBuilder();
            foreach (char ch in value.Cast<char>().Where(p => p == ' ' || p >= '!'))
                returnString.Append(ch);
            return returnString.ToString();
        }
    }
}
