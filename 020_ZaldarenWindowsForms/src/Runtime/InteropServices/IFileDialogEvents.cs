using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// Callbacks of a common item dialog (vtable order).
    /// </summary>
    [ComImport]
    [Guid("973510db-7d7f-452b-8975-74a85828d354")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialogEvents
    {
        [PreserveSig] HResult OnFileOk([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd);
        [PreserveSig] HResult OnFolderChanging([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd, [MarshalAs(UnmanagedType.Interface)] IShellItem psiFolder);
        [PreserveSig] HResult OnFolderChange([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd);
        [PreserveSig] HResult OnSelectionChange([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd);
        [PreserveSig] HResult OnShareViolation([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd, [MarshalAs(UnmanagedType.Interface)] IShellItem psi, out FileDialogShareViolationResponse pResponse);
        [PreserveSig] HResult OnTypeChange([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd);
        [PreserveSig] HResult OnOverwrite([MarshalAs(UnmanagedType.Interface)] IFileDialog pfd, [MarshalAs(UnmanagedType.Interface)] IShellItem psi, out FileDialogOverwriteResponse pResponse);
    }
}
