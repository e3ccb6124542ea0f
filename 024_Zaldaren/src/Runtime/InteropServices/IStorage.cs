/*
 * Declares the COM structured-storage interface so managed code can drive an unmanaged storage
 * object through its vtable. Through it, callers create or open child streams and substorages,
 * copy or move elements, commit or revert changes, enumerate entries, and read element statistics.
 * The runtime marshals each name as a BSTR and wraps each returned stream, storage or enumerator
 * as a managed interface reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;


namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown binds each method to a vtable slot in declaration order,
    /// after the three IUnknown slots, so members must not be reordered, inserted or removed.
    /// </summary>
    [ComImport]
    [GuidAttribute("0000000B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    public interface IStorage
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT surfaces as an exception, so ppstm can be used
        /// whenever the call returns normally.
        /// </summary>
        void CreateStream([MarshalAs(UnmanagedType.BStr)] String pwcsName, [MarshalAs(UnmanagedType.U4)]STGM grfMode,
                          [MarshalAs(UnmanagedType.U4)] UInt32 reserved1, [MarshalAs(UnmanagedType.U4)] UInt32 reserved2,
                          [MarshalAs(UnmanagedType.Interface)] out IStream ppstm);

        /// <summary>
        /// PreserveSig returns the raw HRESULT instead of throwing, so callers must check it
        /// themselves (zero means success) before touching ppstm.
        /// </summary>
        [PreserveSig]
        UInt32 OpenStream([MarshalAs(UnmanagedType.BStr)] String pwcsName, IntPtr reserved1,
                          [MarshalAs(UnmanagedType.U4)] STGM grfMode, [MarshalAs(UnmanagedType.U4)] UInt32 reserved2,
                          [MarshalAs(UnmanagedType.Interface)] out IStream ppstm);

        void CreateStorage([MarshalAs(UnmanagedType.BStr)] String pwcsName, [MarshalAs(UnmanagedType.U4)]STGM grfMode,
                           [MarshalAs(UnmanagedType.U4)] UInt32 reserved1, [MarshalAs(UnmanagedType.U4)] UInt32 reserved2,
                           [MarshalAs(UnmanagedType.Interface)] out IStorage ppstg);

        void OpenStorage([MarshalAs(UnmanagedType.BStr)] String pwcsName, IntPtr pstgPriority,
                         [MarshalAs(UnmanagedType.U4)] STGM grfMode, IntPtr snbExclude, [MarshalAs(UnmanagedType.U4)] UInt32 reserved,
                         [MarshalAs(UnmanagedType.Interface)] out IStorage ppstg);

        void CopyTo(int ciidExclude, [MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude, IntPtr snbExclude,
                    [MarshalAs(UnmanagedType.Interface)] IStorage pstgDest);

        void MoveElementTo([MarshalAs(UnmanagedType.BStr)] String pwcsName, [MarshalAs(UnmanagedType.Interface)] IStorage pstgDest,
                           [MarshalAs(UnmanagedType.BStr)] String pwcsNewName, [MarshalAs(UnmanagedType.U4)] STGMOVE grfFlags);

        /// <summary>
        /// In a transacted storage, changes stay pending until Commit writes them; Revert discards
        /// them instead.
        /// </summary>
        void Commit(STGC grfCommitFlags);

        void Revert();

        void EnumElements([MarshalAs(UnmanagedType.U4)] UInt32 reserved1, IntPtr reserved2, [MarshalAs(UnmanagedType.U4)] UInt32 reserved3,
                          [MarshalAs(UnmanagedType.Interface)] out IEnumSTATSTG ppenum);

        [PreserveSig]
        void DestroyElement([MarshalAs(UnmanagedType.BStr)] String pwcsName);

        void RenameElement([MarshalAs(UnmanagedType.BStr)] String pwcsOldName, [MarshalAs(UnmanagedType.BStr)] String pwcsNewName);

        void SetElementTimes([MarshalAs(UnmanagedType.BStr)] String pwcsName, System.Runtime.InteropServices.ComTypes.FILETIME pctime,
                             System.Runtime.InteropServices.ComTypes.FILETIME patime, System.Runtime.InteropServices.ComTypes.FILETIME pmtime);

        void SetClass(ref Guid clsid);

        void SetStateBits(uint grfStateBits, uint grfMask);

        void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pStatStg, uint grfStatFlag);
    }
}
