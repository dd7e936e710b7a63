/*
 * Tracks an earliest and latest DateTime, starting at MaxValue and MinValue so any real timestamp
 * falls between them.
 */
using System;

namespace CyraNia.Export
{
    internal class ReadInStats
    {
        public ReadInStats()
        {
            Earliest = DateTime.MaxValue;
            Latest = DateTime.MinValue;
        }
        public DateTime Earliest { get; set; }
        public DateTime Latest { get; set; }
    }
}
