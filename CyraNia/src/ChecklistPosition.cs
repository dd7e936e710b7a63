namespace CyraNia
{
    /// <summary>
    /// The position of a checklist on the device: One is checklist 1, up to the seven a
    /// multi-checklist device holds.
    /// </summary>
    public enum ChecklistPosition
    {
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven
    }
}
