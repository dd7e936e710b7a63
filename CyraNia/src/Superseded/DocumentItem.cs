/*
 * Serializable item with a name and decimal high and low limits, implementing the packet item
 * interface.
 */
using System;
using System.Drawing.Drawing2D;

namespace CyraNia
{
    [Serializable]
    public class DocumentItem : TORLANOR.CyraNia.Packets.IDocumentItem
    {
        public string Name
        {
            get;
            set;
        }

        public decimal HighLimit
        {
            get;
            set;
        }

        public decimal LowLimit
        {
            get;
            set;
        }

    }

}
