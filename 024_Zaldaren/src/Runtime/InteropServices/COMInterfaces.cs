using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System;
#pragma warning disable CA1401 // P/Invokes should not be visible

namespace Zaldaren.Runtime.InteropServices
{
    #region Shell32

    /// <summary>
    /// The IOleInPlaceObject interface controls the activation and deactivation of the object as well as its display and clipping regions.
    /// </summary>
    [ComImport]
    [Guid("00000113-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceObject
    {
        /// <summary>
        /// Returns the window handle used by the in-place object to draw and receive messages.
        /// </summary>
        [PreserveSig]
        [Obsolete("Not reviewed for x64", error: true)]
        int GetWindow(out IntPtr hwnd);

        /// <summary>
        /// Determines whether context-sensitive help mode should be entered during an in-place activation session.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void ContextSensitiveHelp(int fEnterMode);

        /// <summary>
        /// Deactivates the in-place object and discards the undo state.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void InPlaceDeactivate();

        /// <summary>
        /// Deactivates and removes the user interface (UI) for in-place editing.
        /// </summary>
        [PreserveSig]
        [Obsolete("Not reviewed for x64", error: true)]
        int UIDeactivate();

        /// <summary>
        /// Sets the display size for the in-place active object.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void SetObjectRects(
            [In] COMRECT lprcPosRect,
            [In] COMRECT lprcClipRect);

        /// <summary>
        /// Reactivates the object after it has been suspended with the IOleObject::Close method or by an asynchronous
        /// DoVerb call.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void ReactivateAndUndo();
    }

    /// <summary>
    /// The IOleInPlaceUIWindow interface governs the tools and menus (both visible and invisible) for an in-place
    /// active object and the border space, or toolspace, around the document window.
    /// </summary>
    [ComImport]
    [Guid("00000115-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceUIWindow
    {
        /// <summary>
        /// Returns the window handle used by the in-place active object.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        IntPtr GetWindow();

        /// <summary>
        /// Determines whether context-sensitive help mode should be entered during an in-place activation session.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void ContextSensitiveHelp(int fEnterMode);

        /// <summary>
        /// Retrieves the rectangle in which the container is willing to negotiate for border space.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void GetBorder([Out] COMRECT lprectBorder);

        /// <summary>
        /// Asks the container if it can allocate specified space for a toolbar.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void RequestBorderSpace(
            [In] COMRECT pborderwidths);

        /// <summary>
        /// Allocates the specified amount of border space on the appropriate side of the document window for the requesting 
        /// object.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void SetBorderSpace(
         [In] COMRECT pborderwidths);

        /// <summary>
        /// Installs the specified in-place frame and the controlling in-place active object for an in-place object.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void SetActiveObject(
          [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceActiveObject pActiveObject,
          [In, MarshalAs(UnmanagedType.LPWStr)] string? pszObjName);
    }
    /// <summary>
    /// A property set storage object that contains the high-level functions the Shell uses to manipulate 
    /// infotips (stored in the object).
    /// </summary>
    [ComImport()]
    [Guid("0000013A-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    public interface IPropertySetStorage
    {
        /// <summary>
        /// This method has no PreserveSig, so a failing HRESULT surfaces as a COMException.
        /// IntPtr.Zero can be passed for pclsid when no class identifier is wanted.
        /// </summary>
        uint Create(
            [In] ref Guid rfmtid,
            [In] IntPtr pclsid,
            [In] PROPSETFLAG grfFlags,
            [In] STGM grfMode,
            ref IPropertyStorage ppPropStg);

        /// <summary>
        /// PreserveSig returns the raw HRESULT as uint instead of throwing, so the caller must
        /// check it. Zero means success, and failure codes have the high bit set, so they are
        /// 0x80000000 or above.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        uint Open(
            [In] ref Guid rfmtid,
            [In] STGM grfMode,
            ref IPropertyStorage propertyStorage);
    }

    /// <summary>
    /// Methods in this IUnknown-based interface map to vtable slots by declaration order, so none
    /// may be removed or reordered. The members marked obsolete must keep their place even though
    /// calling them fails at compile time.
    /// </summary>
    [ComImport]
    [Guid("00000138-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    public interface IPropertyStorage
    {
        /// <summary>
        /// cpspec is the number of entries read from rgpspec. rgpropvar needs at least that many
        /// elements and receives each value at the same index as its spec. A failing HRESULT is
        /// thrown because PreserveSig is absent.
        /// </summary>
        int ReadMultiple
        (
            int cpspec,
            [MarshalAs(UnmanagedType.LPArray)] PROPSPEC[] rgpspec,
            [MarshalAs(UnmanagedType.LPArray), Out] PropVariant[] rgpropvar
        );

        /// <summary>
        /// cpspec, rgpspec and rgPropvar are paired by index, the same as in ReadMultiple.
        /// Properties given by name rather than by ID are assigned IDs counting up from
        /// propidNameFirst.
        /// </summary>
        int WriteMultiple
        (
            int cpspec,
            [MarshalAs(UnmanagedType.LPArray)] PROPSPEC[] rgpspec,
            [MarshalAs(UnmanagedType.LPArray)] PropVariant[] rgPropvar,
            int propidNameFirst
        );

        /// <summary>
        /// Every member marked with an error-level Obsolete cannot be called from managed code. The
        /// declaration remains only to keep the following slots, such as Enum and Stat, at their
        /// native positions.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void DeleteMultiple
        (
            int cpspec,
            ref PROPSPEC rgpspec
        );

        /// <summary>
        /// For this member, the count and the ref arguments describe parallel lists of property IDs
        /// and names.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void ReadPropertyNames
        (
            int cpropid,
            [In] ref int rgpropidp,
            [MarshalAs(UnmanagedType.LPWStr)] out string rglpwstrName
        );

        /// <summary>
        /// For this member, the count and the ref arguments describe parallel lists of property IDs
        /// and names.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void WritePropertyNames
        (
            int cpropid,
            ref int rgpropid,
            [MarshalAs(UnmanagedType.LPWStr), In] ref string rglpwstrName
        );

        /// <summary>
        /// cpropid gives the number of IDs starting at rgpropid.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void DeletePropertyNames
        (
            int cpropid,
            [In] ref int rgpropid
        );

        /// <summary>
        /// STGC flags select how pending writes are committed to the underlying storage.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void Commit(STGC grfCommitFlags);

        /// <summary>
        /// Discards changes made since the last commit.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void Revert();

        /// <summary>
        /// This member is not marked obsolete and is callable. It is not PreserveSig, so a failing
        /// HRESULT throws. The returned IEnumSTATPROPSTG is a COM object that the caller releases
        /// when done.
        /// </summary>
        int Enum(ref IEnumSTATPROPSTG ppenum);

        /// <summary>
        /// Each long holds a FILETIME value, which counts 100-nanosecond ticks since January 1,
        /// 1601 UTC. The three values are creation, access and modification time, in that order, so
        /// they must not be swapped.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void SetTimes
        (
            [In] ref long pctime,
            [In] ref long patime,
            [In] ref long pmtime
        );

        /// <summary>
        /// Stamps the property set with a class identifier.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void SetClass(ref Guid clsid);

        /// <summary>
        /// Fills a STATPROPSETSTG describing the whole property set.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void Stat(out STATPROPSETSTG pstatpsstg);

    }

    /// <summary>
    /// This interface has only one member after IUnknown. Adding a method before SwitchToFile would
    /// shift its slot.
    /// </summary>
    [ComImport]
    [Guid("00000012-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    public interface IRootStorage
    {
        /// <summary>
        /// Saves the open storage into the named file and continues working against that file. A
        /// failing HRESULT is thrown as an exception.
        /// </summary>
        void SwitchToFile([MarshalAs(UnmanagedType.BStr)] string pszFile);
    }
    /// <summary>
    /// The ISharedBitmap interface enables DocPane and Explorer to share memory for bitmaps.
    /// </summary>
    [ComImport]
    [Guid("091162a4-bc96-411f-aae8-c5122cd03363")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISharedBitmap
    {
        /// <summary>
        /// The returned HBITMAP is still owned by the shared bitmap. The caller must not delete it,
        /// and it stays valid only while this object keeps it.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void GetSharedBitmap(out IntPtr phbm);

        /// <summary>
        /// Reports the bitmap dimensions in pixels.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void GetSize(out SIZE pSize);

        /// <summary>
        /// The alpha type tells a consumer whether to treat the alpha channel as meaningful when
        /// drawing.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void GetFormat(out WTS_ALPHATYPE pat);

        /// <summary>
        /// Hands hbm to this object together with its alpha type. After this call, the caller
        /// should treat the handle as owned by the shared bitmap.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void InitializeBitmap(
            [In] IntPtr hbm,
            [In] WTS_ALPHATYPE wtsAT);

        /// <summary>
        /// Detaching moves ownership of the HBITMAP to the caller, who must then free it with
        /// DeleteObject. The shared bitmap no longer refers to the handle afterwards.
        /// </summary>
        [Obsolete("Not reviewed for x64", error: true)]
        void Detach(out IntPtr phbm);
    }

    /// <summary>
    /// The IShellExtInit interface is used to initialize a Shell extension object.
    /// </summary>
    [ComImport]
    [Guid("000214e8-0000-0000-c000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellExtInit
    {
        /// <summary>
        /// Initializes a context-menu handler, drag-and-drop handler, or property sheet extension object.
        /// </summary>
        [PreserveSig]
        [Obsolete("Not reviewed for x64", error: true)]
        int Initialize(
            [MarshalAs(UnmanagedType.LPArray)][In] IntPtr[]? apidl,
            IntPtr lpdobj,
            uint hKeyProgID);
    }

    /// <summary>
    /// The IShellFolder interface is used to manage folders.
    /// </summary>
    [ComImport]
    [Guid("000214E6-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss]
    public interface IShellFolder
    {
        /// <summary>
        /// Translates a file object's or folder's display name into an ITEMIDLIST structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ParseDisplayName(
            IntPtr hwnd,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IBindCtx pbc,
            [In, MarshalAs(UnmanagedType.LPWStr)] string? pszDisplayName,
            out uint pchEaten,

            out IntPtr ppidl,
            [In, Out] ref uint pdwAttributes);

        /// <summary>
        /// Allows a client to determine the contents of a folder by creating an item identifier enumeration object and 
        /// returning its IEnumIDList interface.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        int EnumObjects(
            [In] IntPtr hwnd,
            [In] SHCONT grfFlags,
            [MarshalAs(UnmanagedType.Interface)] out IEnumIDList? ppenumIDList);

        /// <summary>
        /// Retrieves an IShellFolder object for a subfolder.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int BindToObject(
            [In] IntPtr pidl,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IBindCtx pbc,
            [In] ref Guid riid,
            [MarshalAs(UnmanagedType.Interface)] out IShellFolder ppv);

        /// <summary>
        /// Requests a pointer to an object's storage interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void BindToStorage(
            [In] ref IntPtr pidl,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IBindCtx pbc,
            [In] ref Guid riid,
            out IntPtr ppv);

        /// <summary>
        /// Determines the relative order of two file objects or folders, given their item ID lists.
        /// This method is called when the folder receives a notification that an item has changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void CompareIDs(
            [In] IntPtr lParam,
            [In] ref IntPtr pidl1,
            [In] ref IntPtr pidl2);

        /// <summary>
        /// Requests an object that can be used to obtain information from or interact with a folder object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void CreateViewObject(
            [In] IntPtr hwndOwner,
            [In] ref Guid riid,
            out IntPtr ppv);

        /// <summary>
        /// Retrieves the attributes of one or more file objects or subfolders.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void GetAttributesOf(
            [In] uint cidl,
            [In] IntPtr apidl,
            [In, Out] ref uint rgfInOut);

        /// <summary>
        /// Retrieves an OLE interface that can be used to carry out actions on the specified file objects or folders.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUIObjectOf(
            [In] IntPtr hwndOwner,
            [In] uint cidl,
            [In] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl,
            [In] ref Guid riid,
            [In, Out] ref uint rgfReserved,
            out IntPtr ppv);

        /// <summary>
        /// Retrieves the display name for the specified file object or subfolder.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void GetDisplayNameOf(
            [In] ref IntPtr pidl,
            [In] uint uFlags,
            out IntPtr pName);

        /// <summary>
        /// Set the display name of a file object or subfolder, changing the item identifier in the process.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [Obsolete("Not reviewed for x64", error: true)]
        void SetNameOf(
            [In] IntPtr hwnd,
            [In] ref IntPtr pidl,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszName,
            [In] uint uFlags,
            [Out] IntPtr ppidlOut);
    }

    /// <summary>
    /// IShellItem is a basic interface with which an application can perform operations on a Shell object.<br/>
    /// Shell items are the Shell's fundamental objects.
    /// </summary>
    [ComImport]
    [Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItem
    {
        /// <summary>
        /// Gets the handler for this shell item.
        /// </summary>
        /// <remarks>
        /// Common handlers, and the interface they return, include BHID_EnumItems (IEnumShellItems), 
        /// BHID_Stream (IStream), BHID_SFObject (IShellFolder), BHID_SFUIObject (IContextMenu), 
        /// BHID_StorageEnum (IEnumShellItems), and BHID_Storage, (implemented by systems providing storage, such 
        /// as the file system and ZIP folder support, for example IStorage, IPropertySetStorage, IDataObject, 
        /// IInitializeWithFile, or IInitializeWithStream).
        /// </remarks>
        [PreserveSig]
        HResult BindToHandler(
            IntPtr pbc,
            in Guid bhid,
            in Guid riid,
            out IntPtr ppv);

        /// <summary>
        /// This method gets the parent of an IShellItem object. This is the same item you would be retrieved if you 
        /// either did a directory or folder walk.
        /// </summary>
        [PreserveSig]
        HResult GetParent(out IShellItem ppsi);

        /// <summary>
        /// This method gets the display name of the IShellItem object. 
        /// </summary>
        [PreserveSig]
        HResult GetDisplayName(
            SIGDN sigdnName,
            [MarshalAs(UnmanagedType.LPWStr)] out string ppszName);

        /// <summary>
        /// This method provides some IShellFolder::GetAttributesOf information about an item.
        /// </summary>
        [PreserveSig]
        HResult GetAttributes(uint sfgaoMask, out uint psfgaoAttribs);

        /// <summary>
        /// This method allows for the comparison of two IShellItem objects using IShellFolder::CompareIDs.
        /// </summary>
        [PreserveSig]
        HResult Compare(
            IShellItem psi,
            uint hint,
            out int piOrder);
    }

    /// <summary>
    /// Gets an HBITMAP representations of shell items.
    /// </summary>
    [ComImport, Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItemImageFactory
    {
        /// <summary>
        /// Returns an HBITMAP for the Shell item at the size specified.
        /// </summary>
        /// <param name="size">The maximum size the bitmap to be returned. For thumbnails this will be the (x,y) pixel size and the function will
        /// attempt to make the largest image with the same aspect ratio as the original image file that will fit within the specified bounding box.</param>
        /// <param name="flags">Sets options for image retrieval.</param>
        /// <param name="phbm">A HBITMAP is returned. If the current thread has a Thread Desktop then this HBITMAP will be tied to the Thread Desktop,
        /// thus, when the thread closes this handle will be implicitly destroyed.
        /// To avoid leaks this HBITMAP needs to be destroyed once it's no longer needed using DeleteObject.</param>
        /// <returns>If this function succeeds, it returns S_OK. Otherwise, it returns an HRESULT error code.</returns>
        [PreserveSig]
        [Obsolete("Not reviewed for x64", error: true)]
        int GetImage(
            [In, MarshalAs(UnmanagedType.Struct)] SIZE size,
            [In] SIIGBF flags,
            out IntPtr phbm);
    }
    #endregion
}
#pragma warning restore CA1401 // P/Invokes should not be visible
