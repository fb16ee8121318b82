namespace Progress
{
    /// <summary>
    /// The columns of the result list. The numbers are what a stored column order holds
    /// (ResultColumnHeader.ParseColumns).
    /// </summary>
    public enum Stage
    {
        Name = 0,
        Local = 1,
        Remote = 2,
        Length = 3,
        Comment = 4,
        Connect = 5,
    }
}
