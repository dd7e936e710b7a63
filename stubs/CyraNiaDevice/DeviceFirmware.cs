// Stands in for the CyraNia instrument and the Windows HID stack (see HIDPort.cs in this folder):
// what the instrument does with each report the program writes, and the reports it answers
// with, built with the packet library's own classes from the instrument's state.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    public partial class DeviceState
    {
        /// <summary>
        /// What this firmware takes from the extended bytes of a configuration. The program's
        /// packets leave the feature byte for the instrument to fill.
        /// </summary>
        private const SAFTconfigPacket.CyraNiaExtendedSupport Support =
            SAFTconfigPacket.CyraNiaExtendedSupport.DelayedItems | SAFTconfigPacket.CyraNiaExtendedSupport.RemedialActions
            | SAFTconfigPacket.CyraNiaExtendedSupport.ExtendedItemRange | SAFTconfigPacket.CyraNiaExtendedSupport.YesNoItems;

        /// <summary>
        /// Takes one report from the program. Requests (report 1, or 24 with a checklist number)
        /// return the reports that answer them; every other report changes the state and returns
        /// none. Each report is framed as it comes over USB: report number, then the payload.
        /// </summary>
        internal List<byte[]> Receive(byte reportId, byte[] payload)
        {
            var answer = new List<byte[]>();
            if (reportId == 1 || reportId == 24)
            {
                Answer((CyraNiaPacketTypes)payload[0], reportId == 24 ? payload[5] : (byte)1, answer);
                return answer;
            }
            byte[] report = Unframe(reportId, payload);
            switch (reportId)
            {
                case 2:
                    report[122] |= (byte)Support;
                    Configure(Read<SAFTconfigPacket>(report));
                    break;
                case 3:
                    var users = Read<SAFTuserList>(report);
                    for (int i = 0; i < Math.Min((int)users.NumberOfUsersInPacket, 7); i++)
                        Set(Slot(1).Users, users.IndexOfFirstUser + i, users.Users[i]);
                    break;
                case 5:
                    var items = Read<SAFTitemList>(report);
                    for (int i = 0; i < items.NumberOfItemsInPacket; i++)
                        Set(Slot(1).Items, items.IndexOfFirstItem + i, Item(items.ListOfItems[i], items.ItemHasDelayEnabled[i]));
                    break;
                case 9:
                    var header = Read<SAFTHeaderInfo>(report);
                    Slot(1).HeaderLines = new List<string> { header.HeaderLine1, header.HeaderLine2, header.HeaderLine3, header.HeaderLine4 };
                    HeaderImage = new byte[header.ImageSize];
                    break;
                case 10:
                    var chunk = Read<SAFTImageReport>(report);
                    chunk.RetrieveBytesFromPacketToArray(HeaderImage, chunk.Offset, HeaderImage.Length - chunk.Offset);
                    break;
                case 13:
                    Readings.Clear();
                    break;
                case 19:
                    var remedials = Read<SAFTRemedialActions>(report);
                    var checklist = Slot(remedials.CheckListNumber);
                    checklist.Remedials = remedials.Items.Take(checklist.Remedials.Count).ToList();
                    break;
                case 21:
                    Configure(Read<SaftInstrumentCoreConfig>(report));
                    break;
                case 22:
                    Configure(Read<SAFTChecklistPacket>(report));
                    break;
                case 23:
                    var extra = Read<SAFTChecklistAdditionalItems>(report);
                    for (int i = 0; i < extra.NumberOfItemsInPacket; i++)
                    {
                        var item = Item(extra.Items[i], false);
                        var list = Slot(extra.ChecklistNumber).Items;
                        item.Delay = extra.FirstItemNumber + i < list.Count && list[extra.FirstItemNumber + i].Delay;
                        Set(list, extra.FirstItemNumber + i, item);
                    }
                    break;
            }
            return answer;
        }

        private void Answer(CyraNiaPacketTypes request, byte checklistNumber, List<byte[]> answer)
        {
            switch (request)
            {
                case CyraNiaPacketTypes.Request_Channel_RAM_Area:
                    answer.Add(ConfigReport());
                    break;
                case CyraNiaPacketTypes.Request_Instrument_Core_Config:
                    answer.Add(CoreReport());
                    break;
                case CyraNiaPacketTypes.Request_Checklist:
                    answer.Add(ChecklistReport(checklistNumber));
                    break;
                case CyraNiaPacketTypes.Request_Image_Report:
                    // 1019-byte chunks, as the program reads them back.
                    for (int offset = 0; offset < HeaderImage.Length; offset += 1019)
                    {
                        var chunk = new SAFTImageReport { Offset = (ushort)offset };
                        chunk.CopyBytesFromArrayToPacket(HeaderImage, offset, HeaderImage.Length - offset);
                        answer.Add(Frame(10, chunk.ToBytes()));
                    }
                    break;
                case CyraNiaPacketTypes.Request_Part_Of_128K_Of_Ram:
                    if (Protocol == 0x0301)
                    {
                        answer.Add(LargeConfigReport());
                        var items = Checklist(1).Items;
                        for (int first = 15; first < items.Count; first += 42)
                        {
                            var list = new SAFTLargeItemList { IndexOfFirstItem = first, NumberOfItemsInPacket = Math.Min(42, items.Count - first) };
                            list.ListOfItems = items.Skip(first).Take(42).Select(Item).ToArray();
                            answer.Add(Frame(16, list.ToBytes(Support)));
                        }
                        var remedials = new SAFTRemedialActions { CheckListNumber = 1 };
                        Checklist(1).Remedials.Take(10).ToArray().CopyTo(remedials.Items, 0);
                        answer.Add(Frame(19, remedials.ToBytes()));
                        for (int first = 0; first < Readings.Count; first += 72)
                        {
                            var saved = new SAFTExtendedLargeSavedItemList { IndexOfFirstItem = (ushort)first };
                            saved.ListOfItems = Readings.Skip(first).Take(72).Select(Saved).ToArray();
                            saved.NumberOfItemsInPacket = (byte)saved.ListOfItems.Length;
                            answer.Add(Frame(20, saved.ToBytes()));
                        }
                    }
                    else
                    {
                        answer.Add(CoreReport());
                        for (byte number = 1; number <= Checklists.Count; number++)
                        {
                            answer.Add(ChecklistReport(number));
                            var items = Checklist(number).Items;
                            for (int first = 2; first < items.Count; first += 42)
                            {
                                var extra = new SAFTChecklistAdditionalItems { ChecklistNumber = number, FirstItemNumber = (ushort)first, MeasurementUnits = UnitsType, RequestSourceID = RequestSourceID };
                                extra.Items = items.Skip(first).Take(42).Select(Item).ToArray();
                                extra.NumberOfItemsInPacket = (byte)extra.Items.Length;
                                answer.Add(Frame(23, extra.ToBytes()));
                            }
                        }
                        for (int first = 0; first < Readings.Count; first += 72)
                        {
                            var saved = new SAFT26SavedItemList { IndexOfFirstItem = (ushort)first, Units = UnitsType, RequestSourceID = RequestSourceID };
                            saved.ListOfItems = Readings.Skip(first).Take(72).Select(Saved).ToArray();
                            saved.NumberOfItemsInPacket = (byte)saved.ListOfItems.Length;
                            answer.Add(Frame(26, saved.ToBytes()));
                        }
                    }
                    break;
            }
        }

        #region What the program writes

        private void Configure(SaftInstrumentCoreConfig core)
        {
            DeviceName = core.DeviceName;
            SetFormats(core.MeasurementUnits, core.DateFormat, core.TimeFormat, core.RealTimeClock);
            Trim = core.InstrumentTrim;
            TrimmedAt = core.InstrumentTrimmedAt;
            PCVersion = core.PCSoftwareVersion.ToString();
            RequestSourceID = core.RequestSourceID;
            HeaderImage = new byte[core.ImageLength];
            // The checklists past the number now valid are dropped; those to come replace the rest.
            if (Checklists.Count > core.NumberOfConfigurationsValid)
                Checklists.RemoveRange(core.NumberOfConfigurationsValid, Checklists.Count - core.NumberOfConfigurationsValid);
        }

        private void Configure(SAFTChecklistPacket packet)
        {
            var checklist = Slot(packet.ChecklistNumber);
            checklist.Name = packet.ChecklistName;
            checklist.Company = packet.CompanyName;
            checklist.Location = packet.Location;
            checklist.ItemDelaySeconds = packet.GlobalItemDelay * 10;
            checklist.ExceptionReport = packet.GenerateExceptionReport;
            checklist.HeaderLines = packet.HeaderLine.ToList();
            checklist.Users = packet.Users.Take((int)packet.NumberOfUsers).ToList();
            checklist.Remedials = packet.TemperatureCorrectiveActions.Take((int)packet.NumberOfTemperatureCorrectiveActions).ToList();
            checklist.YesNoRemedials = packet.YesNoCorrectiveActions.Take((int)packet.NumberOfYesNoCorrectiveActions).ToList();
            checklist.Columns = Columns(packet.ItemColumnPosition, packet.UserColumnPosition, packet.DateColumnPosition, packet.ReadingColumnPosition,
                packet.HighLimitColumnPosition, packet.LowLimitColumnPosition, packet.NoteLimitColumnPosition, packet.SpareLimitColumnPosition);
            Units = packet.Units == SAFTconfigPacket.UnitsType.DegreesF ? "F" : "C";
            // Items 0 and 1 come in this packet, the rest in additional-items packets.
            checklist.Items = Enumerable.Range(0, (int)packet.NumberOfItems)
                .Select(i => Item(i == 0 ? packet.Item0 : i == 1 ? packet.Item1 : new SAFTitemList.Item(), packet.GetItemDelay(i)))
                .ToList();
        }

        /// <summary>
        /// The name and settings, and on a 0x0301 instrument checklist 1 (a 0x0302 one takes its
        /// checklists in their own packets). The program also writes back what it read, renamed.
        /// </summary>
        private void Configure(SAFTconfigPacket packet)
        {
            DeviceName = packet.DeviceName;
            SetFormats(packet.Units, packet.FormatOfDate, packet.FormatOfTime, packet.RealTimeClock);
            Trim = packet.Trim;
            PCVersion = packet.PCVersion.ToString();
            if (Protocol != 0x0301)
                return;
            var checklist = Slot(1);
            checklist.Name = packet.ConfigurationName;
            checklist.Company = packet.CompanyName;
            checklist.Location = packet.Location;
            checklist.ItemDelaySeconds = (int)packet.ItemDelay.TotalSeconds;
            checklist.ExceptionReport = packet.GenerateExceptionReport;
            checklist.Columns = Columns(packet.ItemColumnPosition, packet.UserColumnPosition, packet.DateColumnPosition, packet.ReadingColumnPosition,
                packet.HighLimitColumnPosition, packet.LowLimitColumnPosition, packet.NoteLimitColumnPosition, packet.SpareLimitColumnPosition);
            // The users, items and remedial actions follow in their own packets.
            Resize(checklist.Users, (int)packet.NumberOfUsers, string.Empty);
            Resize(checklist.Items, (int)packet.NumberOfItems, new DeviceItem());
            Resize(checklist.Remedials, packet.NumberOfRemedialItems, string.Empty);
        }

        private void SetFormats(SAFTconfigPacket.UnitsType units, SAFTconfigPacket.DateFormat date, SAFTconfigPacket.TimeFormat time, DateTime clock)
        {
            Units = units == SAFTconfigPacket.UnitsType.DegreesF ? "F" : "C";
            DateFormat = date == SAFTconfigPacket.DateFormat.MDY ? "MDY" : "DMY";
            TimeFormat = time == SAFTconfigPacket.TimeFormat.Hour24 ? "24" : "12";
            ClockSet = clock.Year >= 2010;
        }

        #endregion

        #region What the instrument reports

        private byte[] CoreReport()
        {
            var core = new SaftInstrumentCoreConfig
            {
                DeviceName = DeviceName,
                RealTimeClock = Clock,
                PCSoftwareVersion = new Version(PCVersion),
                MD5ImageHash = ImageHash,
                MeasurementUnits = UnitsType,
                DateFormat = DateFormat == "MDY" ? SAFTconfigPacket.DateFormat.MDY : SAFTconfigPacket.DateFormat.DMY,
                TimeFormat = TimeFormat == "24" ? SAFTconfigPacket.TimeFormat.Hour24 : SAFTconfigPacket.TimeFormat.Hour12,
                NumberOfConfigurationsValid = (byte)Checklists.Count,
                RequestSourceID = RequestSourceID,
                ImageLength = (uint)HeaderImage.Length,
                InstrumentTrim = Trim,
                InstrumentTrimmedAt = TrimmedAt
            };
            var report = core.ToBytes();
            // What only the instrument writes: its firmware version, counts, battery and slots.
            report[41] = (byte)(Protocol >> 8);
            report[42] = (byte)Protocol;
            Put(report, 45, Readings.Count);
            Put(report, 47, Readings.Count(IsHigh));
            Put(report, 49, Readings.Count(IsLow));
            report[51] = BatteryLevel;
            report[70] = ChecklistsSupported;
            Put(report, 125, Readings.Count(IsNo));
            return Frame(21, report);
        }

        private byte[] ChecklistReport(byte number)
        {
            var checklist = Checklist(number);
            var packet = WithColumns(new SAFTChecklistPacket
            {
                ChecklistNumber = number,
                ChecklistName = checklist.Name,
                CompanyName = checklist.Company,
                Location = checklist.Location,
                NumberOfUsers = (uint)checklist.Users.Count,
                NumberOfItems = (uint)checklist.Items.Count,
                NumberOfTemperatureCorrectiveActions = (uint)checklist.Remedials.Count,
                NumberOfYesNoCorrectiveActions = (uint)checklist.YesNoRemedials.Count,
                GlobalItemDelay = (byte)(checklist.ItemDelaySeconds / 10),
                GenerateExceptionReport = checklist.ExceptionReport,
                RequestSourceID = RequestSourceID,
                Units = UnitsType,
                Item0 = checklist.Items.Select(Item).FirstOrDefault(),
                Item1 = checklist.Items.Skip(1).Select(Item).FirstOrDefault()
            }, checklist.Columns);
            checklist.HeaderLines.Take(4).ToArray().CopyTo(packet.HeaderLine, 0);
            checklist.Users.Take(25).ToArray().CopyTo(packet.Users, 0);
            checklist.Remedials.Take(10).ToArray().CopyTo(packet.TemperatureCorrectiveActions, 0);
            checklist.YesNoRemedials.Take(10).ToArray().CopyTo(packet.YesNoCorrectiveActions, 0);
            for (int i = 0; i < checklist.Items.Count; i++)
                packet.SetItemDelay(i, checklist.Items[i].Delay);
            var report = packet.ToBytes();
            // The readings taken on this checklist, which only the instrument writes.
            var taken = Readings.Where(r => r.Checklist == number).ToList();
            Put(report, 1313, taken.Count);
            Put(report, 1315, taken.Count(IsHigh));
            Put(report, 1317, taken.Count(IsLow));
            Put(report, 1319, taken.Count(IsNo));
            return Frame(22, report);
        }

        private byte[] ConfigReport()
        {
            return Frame(2, ConfigBlock());
        }

        /// <summary>
        /// The configuration report, which also opens the large configuration report.
        /// </summary>
        private byte[] ConfigBlock()
        {
            var checklist = Checklist(1);
            var packet = WithColumns(new SAFTconfigPacket
            {
                DeviceName = DeviceName,
                ConfigurationName = checklist.Name,
                RealTimeClock = Clock,
                Units = UnitsType,
                Trim = Trim,
                NumberOfUsers = (uint)checklist.Users.Count,
                NumberOfItems = (uint)checklist.Items.Count,
                PCVersion = new Version(PCVersion),
                DeviceVersion = new Version(Protocol >> 8, Protocol & 0xFF, 0, 0),
                NumberOfSavedReadings = (uint)Readings.Count,
                NumberOfHighAlarms = (uint)Readings.Count(IsHigh),
                NumberOfLowAlarms = (uint)Readings.Count(IsLow),
                CompanyName = checklist.Company,
                Location = checklist.Location,
                FormatOfDate = DateFormat == "MDY" ? SAFTconfigPacket.DateFormat.MDY : SAFTconfigPacket.DateFormat.DMY,
                FormatOfTime = TimeFormat == "24" ? SAFTconfigPacket.TimeFormat.Hour24 : SAFTconfigPacket.TimeFormat.Hour12,
                MD5Hash = ImageHash,
                GenerateExceptionReport = checklist.ExceptionReport,
                FirmwareSupport = Support,
                NumberOfRemedialItems = (byte)checklist.Remedials.Count,
                ItemDelay = TimeSpan.FromSeconds(checklist.ItemDelaySeconds)
            }, checklist.Columns);
            var report = packet.ToBytes();
            report[99] = BatteryLevel;
            report[122] |= (byte)Support;
            return report;
        }

        private byte[] LargeConfigReport()
        {
            var checklist = Checklist(1);
            var packet = new SAFTLargeConfigPacket
            {
                HeaderLine1 = checklist.HeaderLines.ElementAtOrDefault(0),
                HeaderLine2 = checklist.HeaderLines.ElementAtOrDefault(1),
                HeaderLine3 = checklist.HeaderLines.ElementAtOrDefault(2),
                HeaderLine4 = checklist.HeaderLines.ElementAtOrDefault(3),
                ImageSize = (ushort)HeaderImage.Length
            };
            for (int i = 0; i < Math.Min(25, checklist.Users.Count); i++)
                if (checklist.Users[i].Length > 0)
                    packet.Users[i] = checklist.Users[i];
            // The first 15 items go in this report, the rest in large item reports.
            for (int i = 0; i < 15; i++)
                packet.Items[i] = i < checklist.Items.Count ? Item(checklist.Items[i]) : new SAFTitemList.Item();
            var report = packet.ToBytes();
            // It opens with the configuration block, whose extended bytes sit at 1005.
            var block = ConfigBlock();
            Array.Copy(block, 0, report, 0, 123);
            Array.Copy(block, 123, report, 1005, 4);
            return Frame(15, report);
        }

        #endregion

        #region Helpers

        private T Read<T>(byte[] report) where T : ICyraNiaPacket, new()
        {
            var packet = new T();
            packet.Initialize(report, UnitsType, Support);
            return packet;
        }

        /// <summary>
        /// A checklist slot the program writes, made (empty) up to its number.
        /// </summary>
        private DeviceChecklist Slot(int number)
        {
            while (Checklists.Count < number)
                Checklists.Add(new DeviceChecklist());
            return Checklists[number - 1];
        }

        /// <summary>
        /// A slot past the loaded checklists reads as empty.
        /// </summary>
        private DeviceChecklist Checklist(int number)
        {
            return number <= Checklists.Count ? Checklists[number - 1] : new DeviceChecklist();
        }

        private static DeviceColumns Columns(int? item, int? user, int? date, int? reading, int? high, int? low, int? note, int? spare)
        {
            return new DeviceColumns
            {
                Item = DeviceColumns.Of(item), User = DeviceColumns.Of(user), Date = DeviceColumns.Of(date), Reading = DeviceColumns.Of(reading),
                High = DeviceColumns.Of(high), Low = DeviceColumns.Of(low), Note = DeviceColumns.Of(note), Spare = DeviceColumns.Of(spare)
            };
        }

        /// <summary>
        /// The other direction of Columns: sets a checklist or configuration packet's eight column
        /// positions, which both name alike (Item..., High...Limit...), from the checklist's columns.
        /// </summary>
        private static T WithColumns<T>(T packet, DeviceColumns columns)
        {
            foreach (var column in typeof(DeviceColumns).GetFields())
            {
                var property = typeof(T).GetProperty(column.Name + "ColumnPosition") ?? typeof(T).GetProperty(column.Name + "LimitColumnPosition");
                property.SetValue(packet, DeviceColumns.At((int)column.GetValue(columns)));
            }
            return packet;
        }

        private static DeviceItem Item(SAFTitemList.Item item, bool delay)
        {
            return new DeviceItem { Name = item.Name, High = Text(item.HighLimit), Low = Text(item.LowLimit), Delay = delay };
        }

        private SAFTitemList.Item Item(DeviceItem item)
        {
            return new SAFTitemList.Item { Name = item.Name, HighLimit = Temperature(item.High), LowLimit = Temperature(item.Low) };
        }

        private SAFTExtendedLargeSavedItemList.SavedItem Saved(DeviceReading reading)
        {
            return new SAFTExtendedLargeSavedItemList.SavedItem((byte)reading.User, Temperature(reading.Value), reading.Time, reading.Item)
            {
                ChecklistNumber = (byte)reading.Checklist,
                RemedialNumber = (byte)reading.Remedial
            };
        }

        private DeviceItem ItemOf(DeviceReading reading)
        {
            var items = Checklist(reading.Checklist).Items;
            return reading.Item < items.Count ? items[reading.Item] : new DeviceItem();
        }

        private bool IsHigh(DeviceReading reading)
        {
            var value = Temperature(reading.Value);
            var high = Temperature(ItemOf(reading).High);
            return value.isReadingValid && high.isReadingValid && value.ToDecimal() > high.ToDecimal();
        }

        private bool IsLow(DeviceReading reading)
        {
            var value = Temperature(reading.Value);
            var low = Temperature(ItemOf(reading).Low);
            return value.isReadingValid && low.isReadingValid && value.ToDecimal() < low.ToDecimal();
        }

        private static bool IsNo(DeviceReading reading)
        {
            return reading.Value == "No";
        }

        private static void Set<T>(List<T> list, int index, T value)
        {
            Resize(list, index + 1, value);
            list[index] = value;
        }

        private static void Resize<T>(List<T> list, int count, T filler)
        {
            if (list.Count > count)
                list.RemoveRange(count, list.Count - count);
            while (list.Count < count)
                list.Add(filler);
        }

        private static void Put(byte[] report, int offset, int count)
        {
            Array.Copy(BitConverter.GetBytes((ushort)count), 0, report, offset, 2);
        }

        /// <summary>
        /// A report as it crosses USB: its number, then the payload, cut or padded to the
        /// report's length by the program's own report reader.
        /// </summary>
        private static byte[] Frame(byte reportId, byte[] payload)
        {
            var report = new byte[1344];
            report[0] = reportId;
            Array.Copy(payload, 0, report, 1, Math.Min(payload.Length, report.Length - 1));
            return report;
        }

        private static byte[] Unframe(byte reportId, byte[] payload)
        {
            return new ReportReceivedEventArgs(Frame(reportId, payload)).GetReport() ?? payload;
        }

        #endregion
    }
}
