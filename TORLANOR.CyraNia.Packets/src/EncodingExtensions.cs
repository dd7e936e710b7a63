/*
 * Hands out a new ST7032Encoding instance on every property read.
 */
namespace TORLANOR.CyraNia.Packets
{
    public static class EncodingExtensions
    {
        public static ST7032Encoding ST7032
        {
            get { return new ST7032Encoding(); }
        }
    }
}
