/*
 * COM interop declaration of IMLangCodePages, bound by its IID and derived from IUnknown. Methods
 * must stay in vtable order, or calls reach the wrong slot. Three methods are marked obsolete with
 * error set to true, so any call to them fails to compile.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Text.MultiLanguage
{
    /// <summary>
    /// COM interface for accessing CodePages
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("359F3443-BD4A-11D0-B188-00AA0038C969")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMLangCodePages
    {
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr GetCharCodePages([MarshalAs(UnmanagedType.U2)] char chSrc, out uint pdwCodePages);
        /// <summary>
        /// With PreserveSig, the HRESULT comes back as int rather than an exception; the out
        /// parameters receive a code-page mask and a character count.
        /// </summary>
        [PreserveSig]
        int GetStrCodePages(
                      string pszSrc,
                                              Int32 cchSrc, 
            uint             dwPriorityCodePages, 
            out uint pdwCodePages, 
            out int pcchCodePages);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr CodePageToCodePages(uint uCodePage, out uint pdwCodePages);
        [PreserveSig]
        [Obsolete("Not reviewed for x64", true)]
        IntPtr CodePagesToCodePage(uint dwCodePages, uint uDefaultCodePage, out uint puCodePage);
    }
}
