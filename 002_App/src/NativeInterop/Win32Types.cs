/*
 * Declares managed layouts of native structures for platform invoke, each nested in the partial
 * Win32Types class. Field order carries the meaning: sequential layout places fields in
 * declaration order, and Pack, CharSet and MarshalAs decide padding, string encoding and inline
 * buffer sizes. Sequential layout is the default for C# structs and is set explicitly on the
 * classes here. Several structures embed others inline, such as HandleRecord inside StatusRecord,
 * BoundsInfo and CompositeInfo. ComboBoxInfo is the one shown in use: ComboBoxWindow sets its
 * Size, passes it to GetComboBoxInfo and compares its handles with a message's WParam.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace NativeInterop
{
    public partial class Win32Types
    {
        /// <summary>
        /// A class rather than a struct, so it is passed as a reference when marshaled and can be
        /// null. ByteSize is filled by a field initializer on each new instance. Nine 4-byte ints
        /// plus two 2-byte shorts sharing one 4-byte slot give 40 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class WindowClassInfo
        {
            public int ByteSize = Marshal.SizeOf(typeof(WindowClassInfo));
            public int Style;
            public int ExtendedStyle;
            public short Priority;
            public short Flags;
            public int Left;
            public int Top;
            public int Reserved;
            public int Right;
            public int Bottom;
            public int Extra;
        }

        /// <summary>
        /// The state words are read bitwise: bit value 1 is the set bit, bit value 2 the flag bit,
        /// and bits 12 to 15 the range nibble. For FirstState 0x3003 and SecondState 0,
        /// HasFirstFlag, IsFirstSet and HasFirstRange are true, and so are IsOnlyFirst,
        /// IsFirstUnset and IsFirstRangeOnly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct StatusRecord
        {
            public HandleRecord Header;
            public int Index;
            public int Count;
            public uint FirstState;
            public uint SecondState;
            public uint Mask;
            public NativePoint Position;
            public IntPtr Handle;

            /// <summary>
            /// True when the 2 bit of FirstState is set, whatever the other bits hold; 0x0002 and
            /// 0xF00E both give true.
            /// </summary>
            public bool HasFirstFlag
            {
                get { return (FirstState & 2u) == 2u; }
            }
            public bool HasSecondFlag
            {
                get { return (SecondState & 2u) == 2u; }
            }
            public bool HasFirstRange
            {
                get
                {
                    try
                    {
                        // The range is the top nibble of the low 16 bits, true when it is neither
                        // 0 nor 1; for 0x3000 the nibble is 3, so the result is true, while 0x1000
                        // gives 1 and false. A nibble of 0 skips the subtraction, so it never
                        // wraps.
                        return (FirstState & 0xF000u) >= 0x1000u ? ((FirstState & 0xF000u) >> 12) - 1u != 0u : false;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// Same nibble test as HasFirstRange, applied to SecondState; 0xF000 gives nibble 15
            /// and true, while 0x1FFF gives nibble 1 and false.
            /// </summary>
            public bool HasSecondRange
            {
                get
                {
                    try
                    {
                        return (SecondState & 0xF000u) >= 0x1000u ? ((SecondState & 0xF000u) >> 12) - 1u != 0u : false;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// Tests only bit 0, independent of the 2 flag bit: a FirstState of 2 yields false here
            /// even though HasFirstFlag is true.
            /// </summary>
            public bool IsFirstSet
            {
                get { return (FirstState & 1u) == 1u; }
            }
            public bool IsSecondSet
            {
                get { return (SecondState & 1u) == 1u; }
            }
            /// <summary>
            /// Each paired property below is true when its test holds on one side and not the
            /// other, so both true or both false give false.
            /// </summary>
            public bool IsOnlyFirst
            {
                get { return !HasSecondFlag && HasFirstFlag; }
            }
            public bool IsOnlySecond
            {
                get { return HasSecondFlag && !HasFirstFlag; }
            }
            /// <summary>
            /// True when FirstState has bit 0 set and SecondState does not, for instance 1 and 0;
            /// with both set it is false.
            /// </summary>
            public bool IsFirstUnset
            {
                get { return !IsSecondSet && IsFirstSet; }
            }
            public bool IsSecondOnly
            {
                get { return IsSecondSet && !IsFirstSet; }
            }
            public bool IsFirstRangeOnly
            {
                get { return !HasSecondRange && HasFirstRange; }
            }
            public bool IsSecondRangeOnly
            {
                get { return HasSecondRange && !HasFirstRange; }
            }
        }

        /// <summary>
        /// Two ints in order, 8 bytes; the Point constructor takes X and Y as they are.
        /// </summary>
        public struct NativePoint
        {
            public int X;
            public int Y;

            public NativePoint(Point point)
            {
                X = point.X;
                Y = point.Y;
            }

            public NativePoint(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Stores edges, not a size: from a Rectangle at 10, 20 sized 30 by 40, Right becomes 40
        /// and Bottom 60.
        /// </summary>
        public struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public NativeRect(Rectangle rect)
            {
                Left = rect.Left;
                Top = rect.Top;
                Right = rect.Right;
                Bottom = rect.Bottom;
            }
        }

        /// <summary>
        /// Both strings marshal as pointers to ANSI text. The constructor gives a zero handle, id
        /// and flags, and empty strings in place of null.
        /// </summary>
        public struct TextItemInfo
        {
            public IntPtr Handle;
            public int Id;
            public uint Flags;
            [MarshalAs(UnmanagedType.LPStr)]
            public string Text;
            [MarshalAs(UnmanagedType.LPStr)]
            public string Description;

            public TextItemInfo(bool initialize)
            {
                Handle = IntPtr.Zero;
                Id = 0;
                Flags = 0u;
                Text = "";
                Description = "";
            }
        }

        /// <summary>
        /// With no CharSet given, its strings marshal as ANSI string pointers. The single byte Tag
        /// is followed by fill bytes so that Ticks stays on a 4-byte boundary.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ProcessDetails
        {
            public int Id;
            public string Name;
            public string Path;
            public string Description;
            public int Priority;
            public int Status;
            public int Count;
            public int Offset;
            public int Length;
            public int Reserved;
            public int Mode;
            public int Kind;
            public ushort Major;
            public ushort Minor;
            public byte Tag;
            public int Ticks;
            public int Timeout;
            public int Limit;
        }

        /// <summary>
        /// Holds a position plus a size, not edges as in NativeRect; as a class it is passed by
        /// reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CoordinateBlock
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct HeaderInfo
        {
            public int Size;
            public int Version;
            public int Flags;
            public int Count;
            public int Extra;
        }

        /// <summary>
        /// HeaderInfo's five ints take 20 bytes and Length ends at 24, so padding starts at offset
        /// 24 with no fill and the struct marshals to 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct ExtendedHeader
        {
            public HeaderInfo Header;
            public int Length;
            private ulong padding;
        }

        /// <summary>
        /// Bytes is marshaled inline as a block of 260 bytes after Length rather than as a pointer.
        /// </summary>
        public struct PathBuffer
        {
            public int Length;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            public byte[] Bytes;
        }

        public struct NetworkConfig
        {
            public int Id;
            public NativeModels.ObjectHandle Kind;
            public NativeModels.ItemKind Address;
            public NativeModels.ItemState Mask;
            public int Flags;
            public IntPtr Gateway;
            public IntPtr Dns;
            public IntPtr Wins;
            public int Metric;
            public IntPtr Handle;
            public int State;
            public IntPtr Context;
        }

        public struct VersionInfo
        {
            public uint Major;
            public uint Minor;
            public uint Build;
        }

        public struct MappedRegion
        {
            public NativeModels.SourceRef Source;
            public uint Flags;
            public NativeModels.TargetRef Target;
            public int Length;
            public NativeModels.OptionSet Options;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct MemoryBlockInfo
        {
            public int Size;
            public int Flags;
            public IntPtr BaseAddress;
            public IntPtr Reserved;
            public IntPtr Handle;
            public IntPtr Context;
            public int State;
            public int Protect;
            public IntPtr Type;
        }

        public struct ProcessStatInfo
        {
            public uint Id;
            public uint Threads;
            public uint Handles;
            public uint Memory;
            public int Priority;
            public int Base;
            public int Start;
            public int Exit;
            public int Flags;
            public string Name;
            public uint Ticks;
            public int Status;
        }

        /// <summary>
        /// The file size is split across two words: the full size is SizeHigh times 2^32 plus
        /// SizeLow, so SizeHigh 1 and SizeLow 5 give 4294967301. FileName and AlternateName are
        /// fixed inline character buffers of 260 and 14, whose character width follows
        /// CharSet.Auto.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct FileFindData
        {
            public uint Attributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME Created;
            public System.Runtime.InteropServices.ComTypes.FILETIME Accessed;
            public System.Runtime.InteropServices.ComTypes.FILETIME Written;
            public uint SizeHigh;
            public uint SizeLow;
            public uint Reserved0;
            public uint Reserved1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string AlternateName;
        }

        public struct ShellInfo
        {
            public NativeModels.HeaderRef Header;
            public int Flags;
            public int Show;
            public NativeModels.PointRef MinPosition;
            public NativeModels.PointRef MaxPosition;
            public string Title;
            public int Left;
            public int Top;
            public IntPtr Owner;
            public int Extra;
        }

        public struct ListColumnInfo
        {
            public int Mask;
            public int Format;
            public int Width;
            public string Text;
            public int TextMax;
            public int Image;
            public int Order;
            public int Extra;
        }

        public struct WindowRegion
        {
            public NativePoint Origin;
            public int Width;
            public int Height;
            public int Flags;
        }

        public struct HitTestInfo
        {
            public NativePoint Point;
            public NativeModels.TargetKind Target;
            public int Flags;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct ShellEntry
        {
            public NativeModels.HeaderKind Header;
            public int Flags;
            public IntPtr Owner;
            public IntPtr Parent;
            public int Left;
            public int Top;
            public int Width;
            public int Height;
            public int Extra;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct CompositeInfo
        {
            public HandleRecord Header;
            public ShellInfo Shell;
        }

        public struct ExtendedProcessInfo
        {
            public int Id;
            public NativeModels.AddressKind Kind;
            public IntPtr Handle;
            public string Name;
            public string Path;
            public string Arguments;
            public string Directory;
            public NativeModels.RouteKind Priority;
            public IntPtr Parent;
            public IntPtr Token;
            public int Flags;
            public int Session;
            public int Status;
            public IntPtr Environment;
            public IntPtr Desktop;
        }

        /// <summary>
        /// CharSet.Unicode and LPWStr make Text a pointer to UTF-16 text. The ushort Length is
        /// followed by 2 fill bytes so that Kind lands on a 4-byte boundary.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct WideTextBlock
        {
            public IntPtr Handle;
            public uint Flags;
            public IntPtr Reserved;
            public IntPtr Context;
            public ushort Length;
            public int Kind;
            public IntPtr Extra;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Text;
        }

        /// <summary>
        /// Pack = 1 places the four fields back to back with no alignment fill, so Flags starts
        /// right after the embedded HandleRecord.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PackedRecord
        {
            public HandleRecord Header;
            public int Flags;
            public int Length;
            public ShellEntry Body;
        }

        /// <summary>
        /// Seven 4-byte fields, so with Pack = 1 it marshals to 28 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FileTimeInfo
        {
            public uint Flags;
            public int Year;
            public int Month;
            public uint Day;
            public uint Hour;
            public uint Minute;
            public uint Second;
        }

        public struct EntryList
        {
            public KeyEntry[] Items;
        }

        public struct SizeInfo
        {
            public int Width;
            public int Height;
        }

        /// <summary>
        /// A handle followed by two ints: 16 bytes in a 64-bit process and 12 in a 32-bit one.
        /// </summary>
        public struct HandleRecord
        {
            public IntPtr Handle;
            public int Flags;
            public int Extra;
        }

        /// <summary>
        /// Title is an inline block of 1024 bytes at the end of the structure.
        /// </summary>
        public struct ConsoleInfo
        {
            public int Size;
            public int CursorX;
            public int CursorY;
            public short Attributes;
            public short Window;
            public int MaxWidth;
            public int MaxHeight;
            public int Reserved;
            public int Left;
            public int Top;
            public int Right;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public byte[] Title;
        }

        /// <summary>
        /// Nests BoundsInfo, which itself nests HandleRecord, so all three layouts are laid out
        /// inline in turn.
        /// </summary>
        public struct TokenInfo
        {
            public BoundsInfo Header;
            public uint Flags;
            public uint Mask;
            public int Length;
        }

        public struct BoundsInfo
        {
            public HandleRecord Header;
            public int Flags;
            public IntPtr Handle;
            public NativeRect Bounds;
            public uint Style;
            public uint ExtendedStyle;
            public IntPtr Owner;
        }

        public struct WindowInfo
        {
            public BoundsInfo Header;
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public int Style;
            public int ExtendedStyle;
            public int Status;
            public int Window;
            public int Reserved;
            public NativeRect Client;
            public uint Border;
        }

        /// <summary>
        /// A ushort and a byte; default alignment pads the byte, so Marshal.SizeOf reports 4.
        /// </summary>
        public struct KeyEntry
        {
            public ushort Code;
            public byte Flags;
        }

        public struct DisplayInfo
        {
            public IntPtr Handle;
            public int Flags;
            public IntPtr Parent;
            public IntPtr Owner;
            public int Width;
            public int Height;
            public int Depth;
        }

        /// <summary>
        /// Bounds is a System.Drawing.Rectangle, which holds a position plus width and height
        /// rather than the right and bottom edges that NativeRect stores.
        /// </summary>
        public struct MonitorInfo
        {
            public IntPtr Handle;
            public int Index;
            public Rectangle Bounds;
            public int Work;
            public int Flags;
            public int DpiX;
            public int DpiY;
            public int Orientation;
            public int Scale;
            public int Reserved;
            public int Left;
            public int Middle;
            public int Right;
        }

        public struct LayoutInfo
        {
            public uint Size;
            public NativeModels.ModeKind Mode;
            public IntPtr Handle;
            public uint Flags;
        }

        /// <summary>
        /// Initializing sets Size to this struct's marshaled size before GetComboBoxInfo. That size
        /// is 40 bytes of fields ahead of the three handles plus the handles themselves: 52 bytes
        /// in a 32-bit process and 64 in a 64-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct ComboBoxInfo
        {
            public uint Size;
            public NativeRect ItemBounds;
            public NativeRect ButtonBounds;
            public int ButtonState;
            public IntPtr ComboHandle;
            public IntPtr EditHandle;
            public IntPtr ListHandle;
        }

        /// <summary>
        /// Values is an inline array of six uints, 24 bytes, placed after the fixed fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct TrackingInfo
        {
            public uint Size;
            public NativeRect Bounds;
            public int Flags;
            public int Width;
            public int Height;
            public int Extra;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public uint[] Values;
        }

        /// <summary>
        /// Four bytes with no fill, so it marshals to exactly 4 bytes in the order First to Fourth.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ByteQuad
        {
            public byte First;
            public byte Second;
            public byte Third;
            public byte Fourth;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct PopupInfo
        {
            public uint Size;
            public uint Flags;
            public uint Style;
            public NativePoint Position;
            public NativePoint Offset;
            public NativeRect Bounds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        public struct AccessInfo
        {
            public uint Size;
            public uint Flags;
            public int Width;
            public int Height;
            public uint Mask;
            public int Left;
            public int Top;
        }
    }
}
