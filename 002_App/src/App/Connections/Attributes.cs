/*
 * Defines bit flags for an entry's access and kind and for the operations that apply to it,
 * combined with bitwise or.
 */
using System;

namespace App.Connections
{
    [Flags]
    public enum Attributes
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
        Hidden = 8,
        Archive = 16,
        // 処理の種類
        ListDirectory = 32,
        ChangeDirectory = 64,
        Local = 128,
        Remote = 256,
        Delete = 512,
        Upload = 1024,
    }
}
