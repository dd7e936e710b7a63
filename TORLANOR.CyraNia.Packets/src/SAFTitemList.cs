/*
 * Encodes and decodes a 127-byte item packet holding up to five limit items, plus the Item type
 * that also fills the item slots of the large configuration packet. Initialize reads the count and
 * first index, decodes each item's 24 bytes and saves the support flags. Depending on those flags
 * it also reads per-item delay bits and an index extension. ToBytes writes the same layout back
 * using the saved flags. Item keeps a name and high and low SAFTTemperature limits, with equality
 * that ignores case, surrounding spaces and Celsius versus Fahrenheit units.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTitemList : ICyraNiaPacket
    {
        /// <summary>
        /// Support flags saved by the last Initialize and reused by the parameterless ToBytes;
        /// before any Initialize it holds the enum's default value.
        /// </summary>
        SAFTconfigPacket.CyraNiaExtendedSupport support;

        public SAFTitemList()
        {
            // Five slots, the most a packet carries, since items fill bytes 2–121 in 24-byte
            // blocks.
            ListOfItems = new Item[5];
            NumberOfItemsInPacket = 5;
            ItemHasDelayEnabled = new bool[5];
        }


        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        public int ExpectedNumberOfBytes
        {
            get { return 127; }
        }

        public int IndexOfFirstItem { get; set; }

        public bool[] ItemHasDelayEnabled { get; set; }

        public Item[] ListOfItems { get; set; }

        public int NumberOfItemsInPacket { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.ItemPacket; }
        }

        /// <summary>
        /// Layout: byte 0 item count, byte 1 first index, 2–121 items, 122 delay bits, 123 index
        /// extension. The count must not exceed 5, because the loop indexes the five-slot array
        /// with it.
        /// </summary>
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            support = instrumentSupport;

            ListOfItems = new Item[5];
            NumberOfItemsInPacket = value[0];
            IndexOfFirstItem = value[1];
            for (int i = 0; i < NumberOfItemsInPacket; i++)
            {
                if (ListOfItems[i] == null)
                {
                    ListOfItems[i] = new Item();
                }
                // Offsets are 2, 26, 50, 74 and 98, all of which fit in the byte cast.
                ListOfItems[i].FromBytes(value, (byte)(2 + (i * 24)), units);
            }

            // Bit i of byte 122 flags item i, so 0x05 enables delay for items 0 and 2; without
            // DelayedItems support the flags keep their earlier values.
            if (support.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.DelayedItems))
            {
                for (int i = 0; i < 5; i++)
                {
                    ItemHasDelayEnabled[i] = (value[122] & (1 << i)) > 0;
                }
            }

            // The full index is byte 1 plus byte 123, so 100 and 30 give 130.
            if (support.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.ExtendedItemRange))
            {
                IndexOfFirstItem += value[123];
            }
        }

        public byte[] ToBytes()
        {
            return ToBytes(support);
        }

        /// <summary>
        /// Returns a 128-byte buffer in which slots beyond the count, null items and unsupported
        /// fields stay zero.
        /// </summary>
        internal byte[] ToBytes(SAFTconfigPacket.CyraNiaExtendedSupport support)
        {
            byte[] toPacket = new byte[128];

            toPacket[0] = (byte)NumberOfItemsInPacket;
            // Indices of 100 and more are split, with byte 1 holding at most 100 and byte 123 the
            // rest; 130 writes 100 and 30, which Initialize adds back to 130 when
            // ExtendedItemRange is supported.
            toPacket[1] = IndexOfFirstItem >= 100 ? (byte)100 : (byte)IndexOfFirstItem;

            for (int i = 0; i < NumberOfItemsInPacket; i++)
            {
                if (ListOfItems[i] != null)
                {
                    Array.Copy(ListOfItems[i].ToBytes(), 0, toPacket, (i * 24) + 2, 24);
                }
            }

            toPacket[122] = 0;
            if (support.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.DelayedItems))
            {
                for (int i = 0; i < 5; i++)
                {
                    if (ItemHasDelayEnabled[i])
                        toPacket[122] |= (byte)(1 << i);
                }
            }

            toPacket[123] = 0;
            // Written whatever the support flags are, unlike on the read side.
            toPacket[123] = IndexOfFirstItem >= 100 ? (byte)(IndexOfFirstItem - 100) : (byte)0;   

            return toPacket;
        }

        [System.Diagnostics.DebuggerDisplayAttribute("{Name} [{HighLimit} - {LowLimit}]")]
        public class Item : Comparer<Item>, IEquatable<Item>, IComparable<Item>
        {

            public Item()
            {
                Name = string.Empty;
                HighLimit = SAFTTemperature.Error;
                LowLimit = SAFTTemperature.Error;
            }

            /// <summary>
            /// A high limit of decimal.MaxValue together with a low limit of decimal.MinValue marks
            /// a yes/no item. Otherwise the limits are taken as Celsius and converted when isInF is
            /// set, so 5 becomes 5 × 1.8 + 32 = 41 °F.
            /// </summary>
            public Item(IDocumentItem documentItem, bool isInF)
            {
                Name = documentItem.Name;
                if (documentItem.HighLimit == decimal.MaxValue && documentItem.LowLimit == decimal.MinValue)
                {
                    HighLimit = SAFTTemperature.YesNoItem;
                    LowLimit = SAFTTemperature.YesNoItem;
                }
                else
                {
                    if (isInF)
                    {
                        HighLimit = new SAFTTemperature((documentItem.HighLimit * 1.8m) + 32, SAFTconfigPacket.UnitsType.DegreesF);
                        LowLimit = new SAFTTemperature((documentItem.LowLimit * 1.8m) + 32, SAFTconfigPacket.UnitsType.DegreesF);
                    }
                    else
                    {
                        HighLimit = new SAFTTemperature(documentItem.HighLimit, SAFTconfigPacket.UnitsType.DegreesC);
                        LowLimit = new SAFTTemperature(documentItem.LowLimit, SAFTconfigPacket.UnitsType.DegreesC);
                    }
                }
            }

            public SAFTTemperature HighLimit { get; set; }

            public SAFTTemperature LowLimit { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Casts to object so the null checks do not call this operator again; two nulls are
            /// equal, and one null is not.
            /// </summary>
            public static bool operator ==(Item left, Item right)
            {
                if (((object)left == null) || ((object)right == null))
                {
                    return object.Equals(left, right);
                }

                return left.Equals(right);
            }

            /// <summary>
            /// The null test here uses the overloaded ==, which handles nulls without recursion.
            /// </summary>
            public static bool operator !=(Item left, Item right)
            {
                if (left == null || right == null)
                {
                    return !object.Equals(left, right);
                }

                return !(left.Equals(right));
            }

            /// <summary>
            /// A null x sorts before a non-null y, and two nulls compare equal.
            /// </summary>
            public override int Compare(Item x, Item y)
            {
                if (x != null)
                {
                    return x.CompareTo(y);
                }
                if (y != null)
                {
                    return -1;
                }
                // Both items are null.
                return 0;
            }

            /// <summary>
            /// Orders by name ignoring case, then by high limit, then by low limit, comparing
            /// SAFTTemperature values directly without the unit conversion Equals uses.
            /// </summary>
            public int CompareTo(Item other)
            {
                int order = string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
                if (order != 0)
                {
                    return order;
                }
                order = this.HighLimit.CompareTo(other.HighLimit);
                if (order != 0)
                {
                    return order;
                }
                order = this.LowLimit.CompareTo(other.LowLimit);
                if (order != 0)
                {
                    return order;
                }
                return 0;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                Item itemObj = obj as Item;
                if (itemObj == null)
                {
                    return false;
                }
                else
                {
                    return Equals(itemObj);
                }
            }

            /// <summary>
            /// Names match after trimming and ignoring case, and limits are compared after
            /// converting Fahrenheit to Celsius, so a 41 °F limit is compared as 5 °C.
            /// </summary>
            public bool Equals(Item other)
            {
                if (string.Compare(this.Name.Trim(), (other.Name.Trim()), StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return false;
                }

                if (ConvertToCForComparison(this.HighLimit) != ConvertToCForComparison(other.HighLimit))
                {
                    return false;
                }

                if (ConvertToCForComparison(this.LowLimit) != ConvertToCForComparison(other.LowLimit))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Reads a 24-byte block relative to offset, with the name in bytes 0–15, the high
            /// limit in 16–19 and the low limit in 20–23.
            /// </summary>
            public void FromBytes(byte[] value, int offset, SAFTconfigPacket.UnitsType ut)
            {
                Name = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, offset, 16));
                HighLimit = new SAFTTemperature(value, offset + 16, ut);
                LowLimit = new SAFTTemperature(value, offset + 20, ut);
            }

            public override int GetHashCode()
            {
                // Name is hashed trimmed and ignoring case, as Equals compares it, so equal items
                // hash alike.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Name.Trim());
            }

            public override string ToString()
            {
                return Name + " {" + HighLimit + " " + GetLimitsSuffix(HighLimit) + " - " + LowLimit + " " + GetLimitsSuffix(LowLimit) + "}";
            }

            /// <summary>
            /// Inverse of FromBytes: the name is cut to 16 encoded bytes, and a shorter name leaves
            /// zeros.
            /// </summary>
            internal byte[] ToBytes()
            {
                byte[] toPacket = new byte[24];

                byte[] name = EncodingExtensions.ST7032.GetBytes(Name);
                int nameLength = name.Length;
                if (nameLength > 16)
                {
                    nameLength = 16;
                }
                System.Array.Copy(name, 0, toPacket, 0, nameLength);
                HighLimit.CopyToArray(toPacket, 16);
                LowLimit.CopyToArray(toPacket, 20);

                return toPacket;
            }

            /// <summary>
            /// Only valid Fahrenheit readings are converted, via (F − 32) / 1.8, so 41 gives 5;
            /// Celsius and invalid readings are returned as they are.
            /// </summary>
            private SAFTTemperature ConvertToCForComparison(SAFTTemperature value)
            {
                if (value.isReadingValid)
                {
                    if (value.Units == SAFTconfigPacket.UnitsType.DegreesF)
                    {
                        return new SAFTTemperature(((value.ToDecimal() - 32.0m) / 1.8m), SAFTconfigPacket.UnitsType.DegreesC);
                    }
                }

                return value;
            }

            /// <summary>
            /// Invalid readings get no unit suffix, and units other than C or F get an empty one.
            /// </summary>
            private string GetLimitsSuffix(SAFTTemperature value)
            {
                string ret = string.Empty;

                if (!value.isReadingValid)
                {
                    return ret;
                }

                switch (value.Units)
                {
                    case SAFTconfigPacket.UnitsType.DegreesC:
                        ret = "°C";
                        break;

                    case SAFTconfigPacket.UnitsType.DegreesF:
                        ret = "°F";
                        break;

                    default:
                        ret = string.Empty;
                        break;
                }

                return ret;
            }
        }
    }
}
