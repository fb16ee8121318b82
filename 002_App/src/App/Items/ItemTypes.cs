/*
 * Declares the event delegates, state and option enums, event argument classes and sort-settings
 * interface used by the item lists.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace App.Items
{
    public delegate void ItemStartedHandler(object sender, StartedArgs e);
    public delegate void ItemFailedHandler(object sender, FailedArgs e);
    public delegate void ItemFinishedHandler(object sender, FinishedArgs e);
    public delegate void ItemChangedHandler(object sender, ChangedArgs e);

    [Serializable]
    public enum Status
    {
        Idle = 0,
        Running = 1,
        Paused = 2,
        Stopped = 3,
        Failed = 4,
        /// <summary>
        /// Besides the run states, Added and Removed let ChangedArgs report list changes.
        /// </summary>
        Added = 5,
        Removed = 6,
    }

    [Serializable]
    public enum Direction
    {
        Upload = 0,
        Download = 1,
        Both = 2,
        None = 3,
    }

    [Serializable]
    public enum Level
    {
        Info = 0,
        Warning = 1,
        Error = 2,
    }

    [Serializable]
    public enum SortKey
    {
        Name = 0,
        Size = 1,
        /// <summary>
        /// Type and Date are declared out of numeric order; anything that stores or compares these
        /// keys uses the numbers, not the declaration order.
        /// </summary>
        Type = 3,
        Date = 2,
        Permission = 4,
    }

    [Serializable]
    [Flags]
    internal enum AccessMode
    {
        None = 0,
        Read = 1,
        Write = 2,
        /// <summary>
        /// ReadWrite equals Read | Write, so it carries both bits.
        /// </summary>
        ReadWrite = 3,
    }

    /// <summary>
    /// Names the item that was added, removed or expanded, and what happened to it.
    /// </summary>
    public class ChangedArgs : EventArgs
    {
        public readonly ListItem Item;
        public readonly Status Status;

        public ChangedArgs(ListItem item, Status status)
        {
            Item = item;
            Status = status;
        }
    }

    /// <summary>
    /// Raised when an item has finished expanding and shows its children.
    /// </summary>
    public class FinishedArgs : ChangedArgs
    {
        /// <summary>
        /// Adds no members; handlers can tell it from a plain ChangedArgs only by its type.
        /// </summary>
        public FinishedArgs(ListItem item, Status status) : base(item, status)
        {
        }
    }

    /// <summary>
    /// Combines a comparer with the sort direction and the column index it sorts by.
    /// </summary>
    public interface ISortSettings : IComparer
    {
        SortOrder Order { get; set; }
        int Column { get; set; }
    }
}
