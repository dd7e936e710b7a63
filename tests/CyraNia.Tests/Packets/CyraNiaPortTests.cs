/*
 * Tests CyraNiaPort on a RecordingPort. Reports fed in must raise the matching typed event with a
 * decoded packet. Requests, updates, serial numbers and resets must be written on the expected
 * report with the expected bytes. Subscribe hooks every public event by reflection, so one list
 * captures whatever the port raises and each test can assert that exactly one packet came out.
 * Decoding depends on a configuration having been seen first, so the round-trip test feeds one
 * before the report under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORLANOR.CyraNia.Packets;
using Xunit;
using static CyraNia.Tests.Packets.PacketSamples;

namespace CyraNia.Tests.Packets
{
    public class CyraNiaPortTests
    {
        /// <summary>
        /// MemberData given only a name looks in this class, so the sample rows are exposed here.
        /// </summary>
        public static IEnumerable<object[]> AllReports() => Reports();

        /// <summary>
        /// After a configuration (Celsius, every feature) the port decodes each report into its
        /// packet with those units and features: the packet it hands on writes the same bytes, so
        /// each packet class reads back what it writes.
        /// </summary>
        [Theory, MemberData(nameof(AllReports))]
        public void EachReportRaisesItsEventWithTheDecodedPacket(byte report, byte[] bytes, Type type)
        {
            var device = new RecordingPort();
            var port = new CyraNiaPort(device);
            var raised = new List<object>();
            Subscribe(port, raised);
            // The configuration is padded to the 127-byte report length and byte 122 is set to
            // 0xFF before feeding.
            var config = Sized(Config().ToBytes(), 127);
            config[122] = 0xFF;
            device.Feed(2, config);
            // The configuration raises its own event, so the list is emptied before the report
            // under test.
            raised.Clear();

            device.Feed(report, bytes);

            var packet = Assert.Single(raised);
            Assert.IsType(type, packet);
            // The packet's own ToBytes, sized to the report length, must equal the fed report byte
            // for byte, so any field lost in decoding shows up as a difference.
            Assert.Equal(bytes, Sized(((ICyraNiaPacket)packet).ToBytes(), bytes.Length));
        }

        [Fact]
        public void ReportsBeforeAnyConfigurationHaveNoUnitsAndUnknownReportsAreIgnored()
        {
            var device = new RecordingPort();
            var port = new CyraNiaPort(device);
            var raised = new List<object>();
            Subscribe(port, raised);

            // Report 4 has no packet class and raises nothing, even when it is a full 1023-byte
            // report.
            device.Feed(4, new byte[1023]);
            device.Feed(5, Items().ToBytes());

            var items = Assert.IsType<SAFTitemList>(Assert.Single(raised));
            // No configuration has been seen, so the units are unknown and a real limit decodes as
            // an error marker.
            Assert.True(items.ListOfItems[0].HighLimit.IsError);
        }

        /// <summary>
        /// On 0x0302 only Request_Checklist moves to the long form on report 24. A configuration
        /// request still uses report 1, with type byte 2.
        /// </summary>
        [Theory]
        [InlineData(0x0301, CyraNiaPacketTypes.Request_Checklist, 1u, new byte[] { 0x16, 3, 0, 0, 1 })]
        [InlineData(0x0302, CyraNiaPacketTypes.SAFTconfigType, 1u, new byte[] { 2, 3, 0, 0, 1 })]
        [InlineData(0x0302, CyraNiaPacketTypes.Request_Checklist, 24u, new byte[] { 0x16, 3, 0, 0, 1, 7, 0x78, 0x56, 0x34, 0x12 })]
        public void RequestPacketWritesTheShortFormOnReport1OrTheLongFormOnReport24(int protocol, CyraNiaPacketTypes type, uint report, byte[] expected)
        {
            var device = new RecordingPort { ProtocolVersion = (short)protocol };

            // The short form writes the type byte, then 3 and 256 as two little-endian bytes each
            // (3,0 and 0,1). The long form then appends 7 and the four little-endian bytes of
            // 0x12345678.
            Assert.True(new CyraNiaPort(device).RequestPacket(type, 3, 256, 7, 0x12345678));

            var written = Assert.Single(device.Written);
            Assert.Equal(report, written.Key);
            Assert.Equal(expected, written.Value);
        }

        [Fact]
        public void UpdateDeviceWithWritesThePacketOnItsReport()
        {
            var device = new RecordingPort();

            // The users packet goes out on report 3, the same report the instrument sends users
            // on, with exactly its ToBytes bytes.
            Assert.True(new CyraNiaPort(device).UpdateDeviceWith(Users()));

            var written = Assert.Single(device.Written);
            Assert.Equal(3u, written.Key);
            Assert.Equal(Users().ToBytes(), written.Value);
        }

        [Fact]
        public void SetSerialNumberSendsNineCharactersOnReport11AndResetSendsReport13()
        {
            var device = new RecordingPort();
            var port = new CyraNiaPort(device);

            // The ten characters are cut to nine, encoded with ST7032Encoding, and followed by a
            // zero byte.
            port.SetSerialNumber("123456789X");
            port.ResetDevice();

            Assert.Equal(new uint[] { 11, 13 }, device.Written.Select(w => w.Key));
            Assert.Equal("123456789", new ST7032Encoding().GetString(device.Written[0].Value, 0, 9));
            Assert.Equal(0, device.Written[0].Value[9]);
        }

        /// <summary>
        /// Every event the port raises adds its packet to the list.
        /// </summary>
        private static void Subscribe(CyraNiaPort port, List<object> raised)
        {
            // Each event must be an EventHandler of DataEventArgs of a packet type; any other
            // handler shape breaks the generic argument lookups below.
            foreach (var portEvent in typeof(CyraNiaPort).GetEvents())
            {
                // The handler's first generic argument is DataEventArgs<T>, and that type's first
                // argument is the packet type T.
                var packetType = portEvent.EventHandlerType.GetGenericArguments()[0].GetGenericArguments()[0];
                var record = typeof(CyraNiaPortTests).GetMethod(nameof(Record), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .MakeGenericMethod(packetType);
                // Invoking the closed generic Record gives a typed handler that AddEventHandler
                // can attach.
                portEvent.AddEventHandler(port, (Delegate)record.Invoke(null, new object[] { raised }));
            }
        }

        /// <summary>
        /// Stores the packet itself rather than the event args, so tests compare packet objects.
        /// </summary>
        private static EventHandler<DataEventArgs<T>> Record<T>(List<object> raised) => (s, e) => raised.Add(e.Value);
    }
}
