using System;

namespace TORLANOR.CyraNia.Packets
{
    #region Complex Event Args
    /// <summary>
    /// This is a generic data event argument, that a unit can use to carry
    /// some sort of collection of bytes. This is used internally for when
    /// a unit receives a genric packet;
    /// </summary>
    public class GenericPacketAsBytes
    {
        private readonly byte reportID;
        private readonly byte[] value;
        public GenericPacketAsBytes(byte reportID, byte[] value)
        {
            // The array is kept by reference, so changes made by the caller after construction
            // show through Value.
            this.reportID = reportID;
            this.value = value;
        }

        public byte ReportID { get { return reportID; } }
        public byte[] Value 
        { 
            get 
            { 
                return value;
            } 
        }
    }

    /// <summary>
    /// Carries any single value with an event, typically a GenericPacketAsBytes or a decoded
    /// packet.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        private readonly T value;
        public DataEventArgs(T value)
        {
            // The value is kept as given; when T is a reference type the receiver shares the same
            // object.
            this.value = value;
        }
        public T Value { get { return value; } }
    }
    #endregion
}
