/*
 * Describes one saved reading: the checklist and reading number it belongs to, who took it, of
 * which item, when, its limits and value, notes and the remedial action chosen.
 */
using System;

namespace CyraNia
{
    /// <summary>
    /// Saved CyraNia Item
    /// </summary>
    public interface ISavedItem
    {
        string RemedialChosen { get; set; }

        ChecklistPosition ChecklistNumber { get; set; }
        int ReadingNo { get; set; }
        string User { get; set; }
        string Item { get; set; }
        TORLANOR.CyraNia.Packets.SAFTTemperature HighLimit { get; set; }
        TORLANOR.CyraNia.Packets.SAFTTemperature LowLimit { get; set; }
        TORLANOR.CyraNia.Packets.SAFTTemperature Reading { get; set; }
        DateTime TakenAt { get; set; }
        string Notes { get; set; }
    }
}
