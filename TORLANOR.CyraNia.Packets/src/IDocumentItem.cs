namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// A checklist item as a document holds it: its name and its limits in °C, or decimal.MaxValue
    /// and decimal.MinValue for a yes/no item.
    /// </summary>
    public interface IDocumentItem
    {
        string Name { get; }

        decimal HighLimit { get; }

        decimal LowLimit { get; }
    }
}
