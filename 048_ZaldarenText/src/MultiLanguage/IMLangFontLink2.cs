/*
 * Declares the MLang IMLangFontLink2 COM interface for runtime interop, plus the two structs its
 * font-range and script-font methods fill. Because the interface is ComImport and IUnknown-based,
 * the runtime calls members by vtable slot in declaration order, so methods cannot be reordered,
 * removed or inserted even when unused. Each member has PreserveSig, so a failing HRESULT comes
 * back as the return value instead of an exception. Members marked Obsolete with error set to true
 * keep their slots but fail to compile if called.
 */
using System;
using System.Runtime.InteropServices;
namespace Zaldaren.Text.MultiLanguage
{
    [ComImport, Guid("DCCFC162-2B38-11D2-B7EC-00C04F8F5D9A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMLangFontLink2 
    {
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr GetCharCodePages([MarshalAs(UnmanagedType.U2)] char chSrc, out uint pdwCodePages);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr GetStrCodePages(
            string pszSrc,
            Int32 cchSrc,
            uint dwPriorityCodePages,
            out uint pdwCodePages,
            out Int32 pcchCodePages);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr CodePageToCodePages(uint uCodePage, out uint pdwCodePages);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr CodePagesToCodePage(
            uint dwCodePages, 
            uint uDefaultCodePage, 
            out uint puCodePage);
        /// <summary>
        /// Returns an HRESULT; pdwCodePages receives a bit set of the code pages the font in hFont
        /// supports.
        /// </summary>
        [PreserveSig]
        int GetFontCodePages(IntPtr hdc, IntPtr hFont, out uint pdwCodePages);
        [PreserveSig]
        int ReleaseFont(IntPtr hFont);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr ResetFontMapping(); 
        /// <summary>
        /// On success pFont holds a font handle able to draw chSrc; hand it back through
        /// ReleaseFont when done.
        /// </summary>
        [PreserveSig]
        int MapFont(
            IntPtr hdc, 
            uint dwCodePages, 
            [MarshalAs(UnmanagedType.U2)] char chSrc, 
            out IntPtr pFont);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr GetFontUnicodeRanges(
            IntPtr hdc,
            ref uint puiRanges,
            out UnicodeRange pUranges);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr GetScriptFontInfo(
            byte sid,
            uint dwFlags,
            ref uint puiFonts,
            out ScriptFontInfo pScriptFont);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr CodePageToScriptID(
            uint uiCodePage,
            out byte pSid
        );
    }
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct ScriptFontInfo
    {
        public Int64 scripts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
        public UInt16[] wszFont;
    }
    [StructLayout(LayoutKind.Sequential, Pack=2)]
    public struct UnicodeRange
    {
          public UInt16 wcFrom;
          public UInt16 wcTo;
     }
}
