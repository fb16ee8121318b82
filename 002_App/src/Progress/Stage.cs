namespace Progress
{
    /// <summary>
    /// Values are in pipeline order from 0 to 5.
    /// </summary>
    public enum Stage
    {
        Idle = 0,
        Connecting = 1,
        Listing = 2,
        Transferring = 3,
        Verifying = 4,
        Done = 5,
    }
}
