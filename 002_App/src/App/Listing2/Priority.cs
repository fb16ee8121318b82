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
    }
}
