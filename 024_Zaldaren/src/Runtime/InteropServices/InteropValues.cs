using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Zaldaren.Runtime.InteropServices
{
    #region Theme

    // Defines the custom draw return flags used by toolbar controls.
    public enum TBCDRF : int
    {
        /// <summary>
        /// These flags occupy the high word so they can be OR-ed with the generic custom-draw
        /// return values in the low word.
        /// </summary>
        TBCDRF_NOEDGES = 0x10000,
        TBCDRF_HILITEHOTTRACK = 0x20000,
        TBCDRF_NOOFFSET = 0x40000,
        TBCDRF_NOMARK = 0x80000,
        TBCDRF_NOETCHEDEFFECT = 0x100000,
        TBCDRF_BLENDICON = 0x200000,
        TBCDRF_NOBACKGROUND = 0x400000,
    }

    // Defines the notification codes sent by toolbar controls.
    public enum ToolBarNotifications : int
    {
        /// <summary>
        /// Notification codes count downward from TBN_FIRST, so every member is TBN_FIRST minus an
        /// offset; TBN_LAST is the lowest value in the range, not the highest.
        /// </summary>
        TBN_FIRST = -700,
        TBN_LAST = -720,
        TBN_GETBUTTONINFOA = (TBN_FIRST - 0),
        /// <summary>
        /// The wide variant sits at offset 20, far from its ANSI twin at offset 0, so the two
        /// cannot be told apart by adding one.
        /// </summary>
        TBN_GETBUTTONINFOW = (TBN_FIRST - 20),
        TBN_BEGINDRAG = (TBN_FIRST - 1),
        TBN_ENDDRAG = (TBN_FIRST - 2),
        TBN_BEGINADJUST = (TBN_FIRST - 3),
        TBN_ENDADJUST = (TBN_FIRST - 4),
        TBN_RESET = (TBN_FIRST - 5),
        TBN_QUERYINSERT = (TBN_FIRST - 6),
        TBN_QUERYDELETE = (TBN_FIRST - 7),
        TBN_TOOLBARCHANGE = (TBN_FIRST - 8),
        TBN_CUSTHELP = (TBN_FIRST - 9),
        TBN_DROPDOWN = (TBN_FIRST - 10),
        TBN_GETOBJECT = (TBN_FIRST - 12),
        TBN_HOTITEMCHANGE = (TBN_FIRST - 13),
        TBN_DRAGOUT = (TBN_FIRST - 14),
        TBN_DELETINGBUTTON = (TBN_FIRST - 15),
        TBN_GETDISPINFOA = (TBN_FIRST - 16),
        TBN_GETDISPINFOW = (TBN_FIRST - 17),
        TBN_GETINFOTIPA = (TBN_FIRST - 18),
        TBN_GETINFOTIPW = (TBN_FIRST - 19),
    }

    // Defines the values that describe the type of scroll event.
    public enum ScrollBarEvent : int
    {
        LineLeft = 0,
        LineRight = 1,
        PageLeft = 2,
        PageRight = 3,
        ThumbPosition = 4,
        ThumbTrack = 5,
        Left = 6,
        Right = 7,
        EndScroll = 8,
    }

    // Defines parts that let you to specify parameters in themes.
    public enum SpinParts : int
    {
        Filler = 0,
        Up = 1,
        Down = 2,
        UpHorz = 3,
        DownHorz = 4,
    }

    // Defines parts that let you to specify parameters in themes.
    public enum TrackBarParts : int
    {
        Filler0 = 0,
        Track = 1,
        TrackVert = 2,
        Thumb = 3,
        ThumbBottom = 4,
        ThumbTop = 5,
        ThumbVert = 6,
        ThumbLeft = 7,
        ThumbRight = 8,
        Tics = 9,
        TicsVert = 10,
    }

    // Defines part values that let you to specify parameters in themes.
    public enum ThemeSizeType : int
    {
        Minimum = 0,
        True = 1,
        Draw = 2,
    }

    // Defines the tooltip delay times that can be queried or set.
    public enum ToolTipDelayTime : int
    {
        Automatic = 0,
        Reshow = 1,
        AutoPop = 2,
        Initial = 3,
    }

    #endregion Theme

    #region Shell

    // Defines how recent documents are added to the Shell's Document folder.
    public enum ShellAddRecentDocs : int
    {
        /// <summary>
        /// These are distinct values, not bit flags, and must not be combined; PATHA and PATHW tell
        /// the shell whether the passed path is ANSI or wide.
        /// </summary>
        PIDL = 0x00000001,
        PATHA = 0x00000002,
        PATHW = 0x00000003,
    }

    #endregion Shell

    #region RichTextBox

    // Defines the colors of underlining.
    public enum UnderlineColor : int
    {
        Black,
        /// <summary>
        /// Colours occupy bits 4 to 7, leaving the low nibble free for the underline style; Black
        /// is 0, so it is also the value when no colour bits are set.
        /// </summary>
        Blue = 0x10,
        Cyan = 0x20,
        LimeGreen = 0x30,
        Magenta = 0x40,
        Red = 0x50,
        Yellow = 0x60,
        White = 0x70,
        DarkBlue = 0x80,
        DarkCyan = 0x90,
        Green = 0xa0,
        DarkMagenta = 0xb0,
        Brown = 0xc0,
        OliveGreen = 0xd0,
        DarkGray = 0xe0,
        Gray = 0xf0,
        // Colour 0 draws the underline in the text's colour; the colours are the high nibble.
        Auto = Black,
        Mask = 0xf0,
    }

    // Defines how the source of a character set translation is interpreted.
    public enum TranslateCharsetInfoSource : uint
    {
        SrcCharSet = 1,
        SrcCodePage = 2,
        SrcFontSig = 3,
    }

    #endregion RichTextBox

    #region ShCore

    // Defines the storage file formats.
    public enum STGFMT : int
    {
        STORAGE = 0,
        NATIVE = 1,
        /// <summary>
        /// Value 2 is not defined here, so a cast from 2 yields an unnamed member.
        /// </summary>
        FILE = 3,
        ANY = 4,
        DOCFILE = 5,
    }

    // Defines whether a storage element is moved or copied.
    public enum STGMOVE : int
    {
        MOVE = 0,
        COPY = 1,
        SHALLOWCOPY = 2,
    }

    // Defines the types of storage elements.
    public enum STGTY : int
    {
        STORAGE = 0x1,
        STREAM = 0x2,
        LOCKBYTES = 0x3,
        PROPERTY = 0x4,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TTPOLYGONHEADER
    {
        /// <summary>
        /// cb is the byte size of this header plus every curve record after it, so the reader can
        /// find the next polygon.
        /// </summary>
        public int cb;
        public int dwType;

        [MarshalAs(UnmanagedType.Struct)]
        public POINTFX pfxStart;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TTPOLYCURVEHEADER
    {
        public short wType;
        /// <summary>
        /// cpfx counts the POINTFX entries that follow this header in the buffer, not fields of
        /// this struct.
        /// </summary>
        public short cpfx;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct STATPROPSTG
    {
        /// <summary>
        /// The string pointer is allocated by the callee and must be read and freed by the caller.
        /// </summary>
        public IntPtr lpwstrName;
        public int propid;
        public short vt;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct STATPROPSETSTG
    {
        public Guid fmtid;
        public Guid clsid;
        public int grfFlags;
        /// <summary>
        /// The three times are FILETIME values held as 64-bit integers; Sequential layout keeps
        /// native order, so field order must not change.
        /// </summary>
        public long mtime;
        public long ctime;
        public long atime;
        public int dwOSVersion;
    }

    // Defines a structure that can contain a handle to the storage or stream used in data transfer.
    [StructLayout(LayoutKind.Sequential)]
    public struct STGMEDIUM
    {
        /// <summary>
        /// tymed tells which member of the native union the data pointer holds, so data is read
        /// according to its value.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public int tymed;
        public IntPtr data;

        /// <summary>
        /// When non-null, this object is used to release the medium instead of the default release
        /// for its tymed.
        /// </summary>
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnkForRelease;
    }

    // Public interface for dealing with Shell Process DPI Awareness
    public static class ShCore
    {
        // Retrieves a monitors scale factor.
        [DllImport("shcore.dll")]
        public static extern int GetScaleFactorForMonitor(IntPtr hMon, out DEVICE_SCALE_FACTOR pScale);

        // Retrieves the DPI awareness of a process.
        [DllImport("shcore.dll")]
        public static extern int GetProcessDpiAwareness(IntPtr hProcess, out PROCESS_DPI_AWARENESS processDpiAwareness);
    }

    // Public interface for dealing with Shell Folders
    [SuppressUnmanagedCodeSecurity]
    public static class ShFolder
    {
        // Retrieves the path of a special folder.
        [DllImport("shfolder.dll", SetLastError = false, CharSet = CharSet.Auto)]
        public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags, StringBuilder lpszPath);
    }

    #endregion ShCore

    #region Security

    // Manifest elevated security level definitions
    [StructLayout(LayoutKind.Sequential)]
    public struct TOKEN_ELEVATION
    {
        /// <summary>
        /// Nonzero means the token is elevated; zero means it is not.
        /// </summary>
        public uint TokenIsElevated;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TOKEN_MANDATORY_LABEL
    {
        public SID_AND_ATTRIBUTES Label;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TOKEN_USER
    {
        public SID_AND_ATTRIBUTES User;
    }

    // @see http://msdn.microsoft.com/en-us/library/bb530716(v=VS.85).aspx
    public enum TOKEN_ELEVATION_TYPE : int
    {
        /// <summary>
        /// Default means the token is neither split nor limited, which is how it looks when UAC is
        /// off or the account is standard.
        /// </summary>
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull = 2,
        TokenElevationTypeLimited = 3
    }

    // Defines the supported token object types.
    public enum TOKEN_TYPE : int
    {
        TokenPrimary = 1,
        TokenImpersonation = 2
    }

    #endregion Security

    #region RichTextBox

    [StructLayout(LayoutKind.Sequential)]
    public struct TEXTRANGE
    {
        /// <summary>Specifies a CHARRANGE structure that specifies the character range.</summary>
        public CHARRANGE chrg;

        /// <summary>Character buffer that receives the text.</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public String lpstrText;
    }

    #endregion RichTextBox
}
