namespace App.Listing2
{
    /// <summary>
    /// Higher value means higher priority.
    /// </summary>
    public enum Priority
    {
        Lowest = 0,
        Low = 1,
        Normal = 2,
        High = 3,
        Highest = 4,

        // The same values name the list columns (SortableColumnHeader.ColumnKind).
        _name = 0,
        _size = 1,
        _date = 2,
        _attr = 3,
        _auto = 4,
    }
}
