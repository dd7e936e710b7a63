/*
 * Builds a summary of a device and its checklists from one of three kinds of device read. Each
 * public constructor chains to the private one, which stores the device-wide values and allocates
 * every per-checklist array. Each constructor then fills the slots it knows through SetChecklist.
 * SetChecklist drops any index outside the arrays, so a constructor can pass device numbering
 * straight through without checking it first.
 */
using System;
using System.Collections.Generic;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// A summary of what a device holds: its name, units and trim, how many checklists it takes
    /// and holds, and the counts of saved readings per checklist. Index 0 of each array is
    /// checklist 1.
    /// </summary>
    internal class UpdateStatisticsEventArgs : EventArgs
    {
        /// <summary>
        /// Every per-checklist array has this length, whatever NumberOfChecklists says. An index of
        /// this value or more never reaches an array.
        /// </summary>
        private const int MaximumChecklists = 7;

        /// <summary>
        /// From a completed read. A single checklist takes the device's totals, several take each
        /// checklist's own counts.
        /// </summary>
        public UpdateStatisticsEventArgs(RetrievedCyraNiaInformation info)
            : this(info.InstrumentName, info.MeasurementUnits, info.InstrumentTrim, info.InstrumentTrimDate,
                   info.TotalNumberOfConfigurationsSupported, info.NumberOfConfigurationsValid)
        {
            // With exactly one valid checklist, slot 0 takes the device's overall totals rather
            // than checklist One's own counts. If NumberOfChecklists is 1 but key One is absent,
            // the code falls through to the loop below.
            if (NumberOfChecklists == 1 && info.CheckLists.ContainsKey(ChecklistPosition.One))
            {
                SetChecklist(0, info.CheckLists[ChecklistPosition.One].ChecklistName, info.NumberOfReadingsStored,
                             info.NumberOfHighAlarmsStored, info.NumberOfLowAlarmsStored, info.NumberOfNoReadingsStored);
                return;
            }

            foreach (var checklist in info.CheckLists)
            {
                // The key's integer value is used as the array index with no shift. A value of 7
                // or more is silently dropped by SetChecklist.
                SetChecklist((int)checklist.Key, checklist.Value.ChecklistName,
                             checklist.Value.NumberOfReadingsSavedInChecklist,
                             checklist.Value.NumberOfHighAlarmReadingsSavedInChecklist,
                             checklist.Value.NumberOfLowAlarmReadingsSavedInChecklist,
                             checklist.Value.NumberOfNoReadingsSavedInChecklist);
            }
        }

        /// <summary>
        /// From the single configuration of a protocol 0x0301 device, which counts no "no" answers.
        /// </summary>
        public UpdateStatisticsEventArgs(SAFTconfigPacket config)
            : this(config.DeviceName, config.Units, config.Trim, DateTime.MinValue, 1, 1)
        {
            // The no-reading count is always 0 here, because this packet carries no such count.
            SetChecklist(0, config.ConfigurationName, config.NumberOfSavedReadings, config.NumberOfHighAlarms,
                         config.NumberOfLowAlarms, 0);
        }

        /// <summary>
        /// From the core configuration, checklist 1 and the other checklists keyed by their
        /// number, of a protocol 0x0302 device.
        /// </summary>
        public UpdateStatisticsEventArgs(SaftInstrumentCoreConfig core, SAFTChecklistPacket checklist,
                                         Dictionary<int, SAFTChecklistPacket> otherChecklists)
            : this(core.DeviceName, core.MeasurementUnits, core.InstrumentTrim, core.InstrumentTrimmedAt,
                   core.NumberOfConfigurationsSupported, core.NumberOfConfigurationsValid)
        {
            // Checklist 1 is appended after the dictionary's packets, so it is written last. If
            // the dictionary also holds a packet with the same ChecklistNumber, this packet's
            // values overwrite it.
            var checklists = new List<SAFTChecklistPacket>(otherChecklists.Values) { checklist };
            foreach (var packet in checklists)
            {
                // ChecklistNumber counts from 1, so checklist 3 fills index 2. A number of 0 gives
                // -1 and is ignored.
                SetChecklist(packet.ChecklistNumber - 1, packet.ChecklistName, packet.NumberOfReadingsSavedInChecklist,
                             packet.NumberOfHighAlarmReadingsSavedInChecklist,
                             packet.NumberOfLowAlarmReadingsSavedInChecklist, packet.NumberOfNoReadingsSavedInChecklist);
            }
        }

        /// <summary>
        /// The trim date arrives as DateTime.MinValue when the source packet has no date.
        /// </summary>
        private UpdateStatisticsEventArgs(string name, SAFTconfigPacket.UnitsType units, decimal trim, DateTime trimmedAt,
                                          int checklistsSupported, uint checklists)
        {
            InstrumentName = name;
            InstrumentUnits = units;
            InstrumentTrim = trim;
            InstrumentTrimmedAt = trimmedAt;
            NumberOfChecklistsSupported = checklistsSupported;
            NumberOfChecklists = checklists;
            // All five arrays are allocated here before any SetChecklist call, so the public
            // constructors can index them straight away. Slots that are never set keep a null name
            // and zero counts.
            ChecklistName = new string[MaximumChecklists];
            NumberOfSavedReadings = new uint[MaximumChecklists];
            NumberOfHighAlarms = new uint[MaximumChecklists];
            NumberOfLowAlarms = new uint[MaximumChecklists];
            NumberOfNoItems = new uint[MaximumChecklists];
        }

        public string InstrumentName { get; private set; }

        public SAFTconfigPacket.UnitsType InstrumentUnits { get; private set; }

        public decimal InstrumentTrim { get; private set; }

        public DateTime InstrumentTrimmedAt { get; private set; }

        public int NumberOfChecklistsSupported { get; private set; }

        public uint NumberOfChecklists { get; private set; }

        public string[] ChecklistName { get; private set; }

        public uint[] NumberOfSavedReadings { get; private set; }

        public uint[] NumberOfHighAlarms { get; private set; }

        public uint[] NumberOfLowAlarms { get; private set; }

        public uint[] NumberOfNoItems { get; private set; }

        /// <summary>
        /// A checklist number outside 1 to 7 is ignored.
        /// </summary>
        private void SetChecklist(int index, string name, uint saved, uint highAlarms, uint lowAlarms, uint noItems)
        {
            // Examples: an index of -1 or 7 returns here and leaves all five arrays unchanged.
            if (index < 0 || index >= MaximumChecklists)
            {
                return;
            }

            ChecklistName[index] = name;
            NumberOfSavedReadings[index] = saved;
            NumberOfHighAlarms[index] = highAlarms;
            NumberOfLowAlarms[index] = lowAlarms;
            NumberOfNoItems[index] = noItems;
        }
    }
}
