using System;

namespace App.Connections
{
    /// <summary>
    /// Bit flags; values combine, e.g. Write | Execute = 6.
    /// </summary>
    [Flags]
    public enum Attributes
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
        Hidden = 8,
        Archive = 16,
    }
}
