/*
 * Declares two contracts: a read-only view of an instrument's identity, clock, stored counts,
 * configuration, calibration and checklists, and an editable checklist item with temperature
 * limits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLANOR.CyraNia.Packets;

namespace CyraNia
{
    /// <summary>
    /// Every member is read-only except FileNote, so callers can only attach notes per checklist
    /// position.
    /// </summary>
    public interface IProcessSAFT
    {
        String InstrumentName { get; }
        DateTime RealTimeClock { get; }
        Version PCSoftwareVersion { get; }
        Version InstrumentFirmwareVersion { get; }
        UInt16 NumberOfReadingsStored { get; }
        UInt16 NumberOfHighAlarmsStored { get; }
        UInt16 NumberOfLowAlarmsStored { get; }
        UInt16 NumberOfNoReadingsStored { get; }
        Byte BatteryLevelPercentage { get; }
        byte[] MD5ImageHash { get; }
        SAFTconfigPacket.UnitsType MeasurementUnits { get; }
        SAFTconfigPacket.DateFormat DateFormat { get; }
        SAFTconfigPacket.TimeFormat TimeFormat { get; }
        Byte NumberOfConfigurationsValid { get; }
        Byte TotalNumberOfConfigurationsSupported { get; }
        decimal Calibration0 { get; }
        decimal Calibration1000 { get; }
        UInt16 CalibrationCJC { get; }
        UInt16 LastCJCRead { get; }
        UInt16 LastSensor1RawRead { get; }
        DateTime LastTurnOnTime { get; }
        Byte SelectedChecklist { get; }
        UInt16 SelectedItem { get; }
        Byte SelectedUser { get; }
        Byte[] HeaderImage { get; }
        decimal InstrumentTrim { get; }
        DateTime InstrumentTrimDate { get; }
        /// <summary>
        /// Keyed by ChecklistPosition, the same key type as FileNote, so a note and a checklist can
        /// be matched by position.
        /// </summary>
        Dictionary<ChecklistPosition, IProcessSAFTChecklist> Checklists { get; }
        DateTime Captured { get; }
        IList<Synchronisation.SavedItem> MapOfSavedItems { get; }
        /// <summary>
        /// Being a Dictionary, assigning a position again through its indexer replaces the earlier
        /// note, while Add throws on a duplicate.
        /// </summary>
        Dictionary<ChecklistPosition, String> FileNote { get; set; }
    }

    /// <summary>
    /// Every member is settable, so an item can be edited in place.
    /// </summary>
    public interface IChecklistItem
    {
        /// <summary>
        /// Nothing here enforces any order between HighLimit and LowLimit.
        /// </summary>
        SAFTTemperature HighLimit { get; set; }
        SAFTTemperature LowLimit { get; set; }
        String Name { get; set; }
        Boolean DelayApplied { get; set; }
    }
}
