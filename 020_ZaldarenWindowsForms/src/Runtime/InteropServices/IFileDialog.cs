using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The common item dialog (IModalWindow's Show first, then IFileDialog's methods in vtable order).
    /// </summary>
    [ComImport]
    [Guid("42f85136-db7e-439c-85f1-e4075d135fc8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialog
    {
        [PreserveSig]
        HResult Show(nint parent);

        [PreserveSig]
        HResult SetFileTypes(uint cFileTypes, [MarshalAs(UnmanagedType.LPArray)] COMDLG_FILTERSPEC[] rgFilterSpec);

        [PreserveSig]
        HResult SetFileTypeIndex(uint iFileType);

        [PreserveSig]
        HResult GetFileTypeIndex(out uint piFileType);

        [PreserveSig]
        HResult Advise([MarshalAs(UnmanagedType.Interface)] IFileDialogEvents pfde, out uint pdwCookie);

        [PreserveSig]
        HResult Unadvise(uint dwCookie);

        [PreserveSig]
        HResult SetOptions(FileOpenDialogOptions fos);

        [PreserveSig]
        HResult GetOptions(ref FileOpenDialogOptions pfos);

        [PreserveSig]
        HResult SetDefaultFolder([MarshalAs(UnmanagedType.Interface)] IShellItem psi);

        [PreserveSig]
        HResult SetFolder([MarshalAs(UnmanagedType.Interface)] IShellItem psi);

        [PreserveSig]
        HResult GetFolder([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);

        [PreserveSig]
        HResult GetCurrentSelection([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);

        [PreserveSig]
        HResult SetFileName([MarshalAs(UnmanagedType.LPWStr)] string pszName);

        [PreserveSig]
        HResult GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string pszName);

        [PreserveSig]
        HResult SetTitle([MarshalAs(UnmanagedType.LPWStr)] string pszTitle);

        [PreserveSig]
        HResult SetOkButtonLabel([MarshalAs(UnmanagedType.LPWStr)] string pszText);

        [PreserveSig]
        HResult SetFileNameLabel([MarshalAs(UnmanagedType.LPWStr)] string pszLabel);

        [PreserveSig]
        HResult GetResult([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);

        [PreserveSig]
        HResult AddPlace([MarshalAs(UnmanagedType.Interface)] IShellItem psi, int fdap);

        [PreserveSig]
        HResult SetDefaultExtension([MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);

        [PreserveSig]
        HResult Close(HResult hr);

        [PreserveSig]
        HResult SetClientGuid(in Guid guid);

        [PreserveSig]
        HResult ClearClientData();

        [PreserveSig]
        HResult SetFilter(IntPtr pFilter);
    }
}
