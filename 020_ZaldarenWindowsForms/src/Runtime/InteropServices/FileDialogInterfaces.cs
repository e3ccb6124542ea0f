using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The file type filter entry handed to <see cref="IFileDialog.SetFileTypes"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct COMDLG_FILTERSPEC
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszName;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszSpec;
    }

    /// <summary>
    /// The FOS_* options of the common item dialog.
    /// </summary>
    [Flags]
    public enum FileOpenDialogOptions : uint
    {
        OverwritePrompt = 0x00000002,
        StrictFileTypes = 0x00000004,
        NoChangeDirectory = 0x00000008,
        PickFolders = 0x00000020,
        ForceFileSystem = 0x00000040,
        AllNonStorageItems = 0x00000080,
        NoValidate = 0x00000100,
        AllowMultiSelect = 0x00000200,
        PathMustExist = 0x00000800,
        FileMustExist = 0x00001000,
        CreatePrompt = 0x00002000,
        ShareAware = 0x00004000,
        NoReadOnlyReturn = 0x00008000,
        NoTestFileCreate = 0x00010000,
        HideMruPlaces = 0x00020000,
        HidePinnedPlaces = 0x00040000,
        NoDereferenceLinks = 0x00100000,
        DontAddToRecent = 0x02000000,
        ForceShowHidden = 0x10000000,
        DefaultNoMiniMode = 0x20000000,
    }

    /// <summary>FDE_SHAREVIOLATION_RESPONSE.</summary>
    public enum FileDialogShareViolationResponse
    {
        UseDefault = 0,
        Accept = 1,
        Refuse = 2,
    }

    /// <summary>FDE_OVERWRITE_RESPONSE.</summary>
    public enum FileDialogOverwriteResponse
    {
        UseDefault = 0,
        Accept = 1,
        Refuse = 2,
    }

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

    /// <summary>
    /// Adds controls to a common item dialog (vtable order).
    /// </summary>
    [ComImport]
    [Guid("e6fdd21a-163f-4975-9c8c-a69f1ba37034")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialogCustomize
    {
        [PreserveSig] HResult EnableOpenDropDown(uint dwIDCtl);
        [PreserveSig] HResult AddMenu(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult AddPushButton(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult AddComboBox(uint dwIDCtl);
        [PreserveSig] HResult AddRadioButtonList(uint dwIDCtl);
        [PreserveSig] HResult AddCheckButton(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult AddEditBox(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult AddSeparator(uint dwIDCtl);
        [PreserveSig] HResult AddText(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult SetControlLabel(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult GetControlState(uint dwIDCtl, out int pdwState);
        [PreserveSig] HResult SetControlState(uint dwIDCtl, int dwState);
        [PreserveSig] HResult GetEditBoxText(uint dwIDCtl, out IntPtr ppszText);
        [PreserveSig] HResult SetEditBoxText(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszText);
        [PreserveSig] HResult GetCheckButtonState(uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] out bool pbChecked);
        [PreserveSig] HResult SetCheckButtonState(uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult AddControlItem(uint dwIDCtl, int dwIDItem, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult RemoveControlItem(uint dwIDCtl, int dwIDItem);
        [PreserveSig] HResult RemoveAllControlItems(uint dwIDCtl);
        [PreserveSig] HResult GetControlItemState(uint dwIDCtl, int dwIDItem, out int pdwState);
        [PreserveSig] HResult SetControlItemState(uint dwIDCtl, int dwIDItem, int dwState);
        [PreserveSig] HResult GetSelectedControlItem(uint dwIDCtl, out int pdwIDItem);
        [PreserveSig] HResult SetSelectedControlItem(uint dwIDCtl, int dwIDItem);
        [PreserveSig] HResult StartVisualGroup(uint dwIDCtl, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        [PreserveSig] HResult EndVisualGroup();
        [PreserveSig] HResult MakeProminent(uint dwIDCtl);
        [PreserveSig] HResult SetControlItemText(uint dwIDCtl, int dwIDItem, [MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
    }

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

    /// <summary>
    /// Callbacks of the controls added through <see cref="IFileDialogCustomize"/> (vtable order).
    /// </summary>
    [ComImport]
    [Guid("36116642-d713-4b97-9b83-7484a9d00433")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileDialogControlEvents
    {
        [PreserveSig] HResult OnItemSelected([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl, uint dwIDItem);
        [PreserveSig] HResult OnButtonClicked([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl);
        [PreserveSig] HResult OnCheckButtonToggled([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl, [MarshalAs(UnmanagedType.Bool)] bool bChecked);
        [PreserveSig] HResult OnControlActivating([MarshalAs(UnmanagedType.Interface)] IFileDialogCustomize pfdc, uint dwIDCtl);
    }

    /// <summary>The shell's FileOpenDialog coclass.</summary>
    [ComImport]
    [Guid("dc1c5a9c-e88a-4dde-a5a1-60f82a20aef7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FileOpenDialog
    {
    }

    /// <summary>The shell's FileSaveDialog coclass.</summary>
    [ComImport]
    [Guid("c0b4e2f3-ba21-4773-8dba-335ec946eb8b")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FileSaveDialog
    {
    }
}
