using System;
using System.Runtime.InteropServices;


namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Values are passed as integers to native calls, so Small must stay 0 and Large must stay 1.
    /// </summary>
    public enum IconSize : int
    {
        Small = 0,
        Large = 1
    }

    /// <summary>
    /// Options for drawing an image with an ImageList
    /// </summary>
    public enum ImageListDrawFlags
    {
        /// <summary>
        /// Draw the icon using the mask.
        /// </summary>
        Normal = 0x0,
        /// <summary>
        /// Draw the icon transparently.
        /// </summary>
        Transparent = 0x1,
        /// <summary>
        /// Draws the icon blended with 25% of the foreground color.
        /// </summary>
        Blend25 = 0x2,
        /// <summary>
        /// Focus, Selected and Blend are aliases that share bits with the blend flags, so they
        /// cannot be told apart once combined.
        /// </summary>
        Focus = Blend25,
        /// <summary>
        /// Draws the icon blended with 50% of the foreground color.
        /// </summary>
        Blend50 = 0x4,
        Selected = Blend50,
        Blend = Blend50,
        /// <summary>
        /// Valid only if gIL_PERITEMMIRROR has been specified in the list. Draws the foreground using the mirrored mask if the list item is marked with LVIS_MIRRORED.
        /// </summary>
        Mask = 0x10,
        /// <summary>
        /// Draw the image.
        /// </summary>
        Image = 0x0020,
        /// <summary>
        /// Draw with specified raster operation code. The existing destination image is not stretched. If the entire image is clipped, the raster operation code is not performed.
        /// </summary>
        ROP = 0x40,
        /// <summary>
        /// Combines the color and transparency of the image to be drawn with the color set as the overlay.
        /// </summary>
        OverlayMask = 0xF00,
        /// <summary>
        /// Maintains the color and transparency of the image.Alpha channel images always maintain the color and transparency no matter what flags are set. 
        /// Valid only if using comctl32.dll version 6.0 or later and if the image list has the color format ILC_COLOR32.
        /// </summary>
        PreserveAlpha = 0x1000,
        /// <summary>
        /// Causes the image to be scaled to the cx and cy dimensions. Valid only if using comctl32.dll version 6.0 or later.
        /// A style cannot be applied to an image whose size is different than the image list's size. 
        /// Transparency flags, such as gIL_TRANSPARENT, are ignored when used with gIL_SCALE. The image will always be drawn with transparency.
        /// </summary>
        Scale = 0x2000,
        /// <summary>
        /// Windows 10: Scales the overlay image along with the base image if gIL_DPISCALE is also passed.
        /// </summary>
        DPIScale = 0x4000,
    }

    /// <summary>
    /// View type of FileListView and FileTreeView
    /// </summary>
    /// <remarks>
    /// Funny how the control we call "Details view"
    /// Microsoft now refer to it as "Report view". Both mean the same thing!
    /// </remarks>
    public enum ListViewMode : int
    {
        /// <summary>
        /// The numbers are the native list view mode codes, not a display order. Details is 1
        /// because it maps to report view.
        /// </summary>
        LargeIcon = 0,
        Details = 1,
        SmallIcon = 2,
        List = 3,
        Tile = 4
    }

    /// <summary>
    /// Uses sequential layout with ANSI strings. Field order and sizes must match the native MAPI
    /// message record.
    /// </summary>
    public struct MAPIMessage
    {
        /// <summary>
        /// Must be zero.
        /// </summary>
        public System.UInt32 ulReserved;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszSubject;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszNoteText;
        public System.IntPtr lpszMessageType;
        public System.IntPtr lpszDateReceived;
        public System.IntPtr lpszConversationID;
        public System.UInt32 ulFlags;
        public System.IntPtr lpOriginator;
        /// <summary>
        /// nRecipCount gives the number of recipient records at lpRecips. With a count of zero, the
        /// pointer may be IntPtr.Zero.
        /// </summary>
        public System.UInt32 nRecipCount;
        public System.IntPtr lpRecips;
        /// <summary>
        /// nFileCount gives the number of file records at lpFiles, in the same way as the recipient
        /// count.
        /// </summary>
        public System.UInt32 nFileCount;
        public System.IntPtr lpFiles;
    }

    public struct MARGINS
    {
        public int cxLeftWidth;
        public int cxRightWidth;
        public int cyTopHeight;
        public int cyBottomHeight;
    }

    /// <summary>
    /// Each element is a fixed-point value, so an identity transform needs eM11 and eM22 set to one
    /// in that format, not as plain integers.
    /// </summary>
    public struct MAT2
    {
        [MarshalAs(UnmanagedType.Struct)] public FIXED eM11;
        [MarshalAs(UnmanagedType.Struct)] public FIXED eM12;
        [MarshalAs(UnmanagedType.Struct)] public FIXED eM21;
        [MarshalAs(UnmanagedType.Struct)] public FIXED eM22;
    }

    public struct METAFILEPICT
    {
        public int mm;
        public int xExt;
        public int yExt;
        /// <summary>
        /// This is a native handle. The struct does not own it, so whoever created it must release
        /// it.
        /// </summary>
        public System.IntPtr hMF;
    }

    public enum METRICSFORMAT : int
    {
        GGO_NATIVE = 0x0002,
        /// <summary>
        /// These are bit flags that callers combine with OR.
        /// </summary>
        GGO_GLYPH_INDEX = 0X0080,
    }

    public struct MINMAXINFO
    {
        /// <summary>
        /// Field order follows the native layout. ptReserved must stay first even though it is
        /// unused.
        /// </summary>
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    /// <summary>
    /// Although marked as flags, these are exclusive choices, and combining them gives no sensible
    /// meaning.
    /// </summary>
    [Flags]
    public enum MONITOR : uint
    {
        MONITOR_DEFAULTTONULL = 0,
        MONITOR_DEFAULTTOPRIMARY = 1,
        MONITOR_DEFAULTTONEAREST = 2
    }

    /// <summary>
    /// The overlapping layout lets mouse input share offset 0 with other input kinds. Only the
    /// mouse member is declared here.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct MOUSEKEYBOARD_HWINPUT
    {
        [FieldOffset(0)] public MOUSE_INPUT mouseInput;
    }

    public struct MOUSE_INPUT
    {
        public int dx;
        public int dy;
        public uint mouseData;
        public uint dwFlags;
        public uint time;
        /// <summary>
        /// Pointer sized, so the struct size differs between 32-bit and 64-bit processes.
        /// </summary>
        public IntPtr dwExtraInfo;
    }

    public struct MapiFileDesc
    {
        public System.UInt32 ulReserved;
        public System.UInt32 ulFlags;
        /// <summary>
        /// A value of -1 means the attachment is not placed inside the note text.
        /// </summary>
        public System.Int32 ulPosition;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszPathName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszFileName;
        public System.IntPtr lpFileType;
    }

    /// <summary>
    /// cbTags and cbEncoding give the byte lengths of the data at lpTag and lpEncoding.
    /// </summary>
    public struct MapiFileTagExt
    {
        public UInt32 ulReserved;
        public UInt32 cbTags;
        public IntPtr lpTag;
        public UInt32 cbEncoding;
        public IntPtr lpEncoding;
    }

    /// <summary>
    /// Uses ANSI strings. Entry ID bytes are at lpEntryID, with their length in ulEIDSize.
    /// </summary>
    public struct MapiRecipDesc
    {
        public System.UInt32 ulReserved;
        public System.UInt32 ulRecipClass;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszAddress;
        public System.UInt32 ulEIDSize;
        public System.IntPtr lpEntryID;
    }
}
