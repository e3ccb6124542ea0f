/*
 * Declares COM interop types: two enums of image formats and status codes, an IDispatch event
 * interface with its delegates, a sink, an event provider, and a dual interface for handling
 * project files. Subscribing to AbortConversion or Progress on the provider finds a connection
 * point on the COM container the first time, wraps the handler in a new sink helper, advises it
 * and keeps the returned cookie. When the COM side raises an event, the sink passes its ref
 * arguments to the stored delegate, so whatever the handler writes goes back to the caller.
 * Unsubscribing unadvises that sink by its cookie. Once the last sink is gone, the provider
 * releases the connection point.
 */
namespace PowerPointExport
{
    using System.Runtime.InteropServices;

    using System;
    using System.Runtime;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices.ComTypes;
    #pragma warning disable 1591
    
    
    /// <summary>
    /// Image formats as integer values visible to COM; a COM caller sees the explicit numbers, not
    /// the names, so the numbers must stay stable.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("2CD9EC60-9504-4216-AFAD-F4486040D389")]
    public enum ImageFormatType
    {
        
        GIF = 0,
        
        JPG = 1,
        
        PNG = 2,
        
        BMP = 3,
        
        WMF = 4,
        
        EMF = 5,
    }
    
    /// <summary>
    /// Result codes with ERR_SUCCESS as 0 and each failure as a distinct value from 1 to 11; COM
    /// callers get only the integer, so renumbering changes what existing results mean.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("B4BC9A64-EEFC-46D3-AADD-D60989EEA768")]
    public enum StatusCode
    {
        
        ERR_SUCCESS = 0,
        
        ERR_POWERPOINT_NOT_INSTALLED = 1,
        
        ERR_NO_ACTIVE_PRESENTATION = 2,
        
        ERR_POWERPOINT_NOT_VISIBLE = 3,
        
        ERR_PRESENTATION_OPEN_FAILED = 4,
        
        ERR_PRESENTATION_EXPORT_FAILURE = 5,
        
        ERR_DIALOG_OPEN = 6,
        
        ERR_USER_CANCEL = 7,
        
        ERR_READ_ONLY = 8,
        
        ERR_COM_EXCEPTION = 9,
        
        ERR_ELEVATION_REQUIRED = 10,
        
        ERR_PASSWORD_PROTECTED_OPEN_FAILED = 11,
    }
    
    /// <summary>
    /// Source interface whose methods the COM object calls on a subscriber; it is dispatch-only, so
    /// calls arrive through IDispatch by DispId 1 and 2.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D6E3D012-739C-4111-ADD2-D4C9985C594D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    public interface __PPTInfo
    {
        
        /// <summary>
        /// PreserveSig keeps the declared void signature as written instead of turning a failing
        /// HRESULT into an exception; Cancel is passed by reference so the receiver can set it and
        /// the COM side reads the new value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void AbortConversion([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref bool Cancel);
        
        /// <summary>
        /// Current and Max travel by reference in both directions, so a handler can read them and
        /// also overwrite them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void Progress([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Current, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Max);
    }
    
    /// <summary>
    /// Handler shape for AbortConversion; ComVisible false keeps the delegate type hidden from COM,
    /// while the ref parameter still carries the handler's answer back through the sink.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void __PPTInfo_AbortConversionEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref bool Cancel);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void __PPTInfo_ProgressEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Current, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Max);
    
    /// <summary>
    /// Receiver object handed to IConnectionPoint.Advise; ClassInterfaceType.None means COM reaches
    /// it only through the __PPTInfo interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __PPTInfo_SinkHelper : __PPTInfo
    {
        
        /// <summary>
        /// Each sink holds only one of the two delegates, set by whichever event's add created it;
        /// the other stays null, so calls for that event on this sink do nothing.
        /// </summary>
        public __PPTInfo_AbortConversionEventHandler m_AbortConversionDelegate;
        
        public __PPTInfo_ProgressEventHandler m_ProgressDelegate;

        /// <summary>
        /// Cookie returned by Advise; remove passes it to Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Passes the COM call to the delegate by reference, so a handler that sets a to true is
        /// seen by the caller; with no delegate the call returns without effect.
        /// </summary>
        public void AbortConversion(ref bool a)
        {
            if ((m_AbortConversionDelegate != null))
            {
                m_AbortConversionDelegate(ref a);
                return;
            }
        }
        
        public void Progress(ref int a, ref int b)
        {
            if ((m_ProgressDelegate != null))
            {
                m_ProgressDelegate(ref a, ref b);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks; all three fields start empty
        /// until add fills them after Advise succeeds.
        /// </summary>
        internal __PPTInfo_SinkHelper()
        {
            m_dwCookie = 0;
            m_AbortConversionDelegate = null;
            m_ProgressDelegate = null;
        }
    }
    
    
    internal sealed partial class __PPTInfo_EventProvider : __PPTInfo_Event, System.IDisposable
    {

        /// <summary>
        /// Held weakly so the provider does not keep the COM container alive; its target is read
        /// only in Init.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One sink per subscription, in the order they were added; null before the first add and
        /// again after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove; add takes null as the signal
        /// to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point of the event interface named by the Guid
        /// built from bytes, then starts an empty sink list. Both add accessors call it only when
        /// m_ConnectionPoint is null, so the new list never replaces one that still holds sinks.
        /// </summary>
        void Init()
        {
            IConnectionPoint pCP = null;
            Guid _uuid = new Guid(new byte[] {
                18,
                208,
                227,
                214,
                156,
                115,
                17,
                65,
                173,
                210,
                212,
                201,
                152,
                92,
                89,
                77});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref _uuid, out pCP);
            m_ConnectionPoint = ((IConnectionPoint)(pCP));
            m_aEventSinkHelpers = new ArrayList();
        }

        public event __PPTInfo_AbortConversionEventHandler AbortConversion
        {
            add
            {
                // Locking this serializes add and remove across threads, so Init, Advise and the
                // list update happen as one step.
                lock (this)
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    // Every add creates and advises its own sink, even for a delegate already
                    // subscribed; adding the same handler twice gives two sinks and two calls per
                    // event.
                    __PPTInfo_SinkHelper _SinkHelper = new __PPTInfo_SinkHelper();
                    int cookie = 0;
                    // Advise must succeed before the sink is stored; if it throws, nothing is
                    // added and the lock is released.
                    m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                    _SinkHelper.m_dwCookie = cookie;
                    _SinkHelper.m_AbortConversionDelegate = value;
                    m_aEventSinkHelpers.Add(_SinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Null means nothing is subscribed, so remove does nothing; the same holds for
                    // a delegate that was never added, because no sink matches.
                    if ((m_aEventSinkHelpers != null))
                    {
                        int limit = m_aEventSinkHelpers.Count;
                        // Finds the first sink whose AbortConversion delegate equals value and
                        // removes only that one, so a handler added twice needs two removes.
                        for (int i = 0; (i < limit); i++)
                        {
                            __PPTInfo_SinkHelper _SinkHelper = ((__PPTInfo_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((_SinkHelper.m_AbortConversionDelegate != null) 
                                        && _SinkHelper.m_AbortConversionDelegate.Equals(value))))
                            {
                                // limit is the count before RemoveAt, and the loop breaks right
                                // after, so the shrinking list is never indexed past its end.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                // limit <= 1 means the removed sink was the last, e.g. a list of 1
                                // becomes 0: the connection point is released and both fields go
                                // back to null, so the next add runs Init again.
                                if ((limit <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same subscription scheme as AbortConversion, but it stores and matches
        /// m_ProgressDelegate; both events share the one connection point and sink list.
        /// </summary>
        public event __PPTInfo_ProgressEventHandler Progress
        {
            add
            {
                lock (this)
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    __PPTInfo_SinkHelper _SinkHelper = new __PPTInfo_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                    _SinkHelper.m_dwCookie = cookie;
                    _SinkHelper.m_ProgressDelegate = value;
                    m_aEventSinkHelpers.Add(_SinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int limit = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < limit); i++)
                        {
                            __PPTInfo_SinkHelper _SinkHelper = ((__PPTInfo_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((_SinkHelper.m_ProgressDelegate != null) 
                                        && _SinkHelper.m_ProgressDelegate.Equals(value))))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                // limit counts sinks of both events, so the connection point is
                                // kept while any AbortConversion or Progress sink remains.
                                if ((limit <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The container must implement IConnectionPointContainer, otherwise this cast throws;
        /// false means the weak reference does not track the object after finalization.
        /// </summary>
        public __PPTInfo_EventProvider(System.Object container)
        {
            m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(container)), false);
        }
        
        public void Dispose()
        {
            // Invokes Finalize through reflection, which dispatches to this object's override if
            // there is one, then SuppressFinalize stops the runtime from finalizing it a second
            // time.
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Dual interface of a project file handler, callable through the vtable or through IDispatch;
    /// dispatch calls are bound by the DispIds given, so those numbers must match the COM side.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FFAA3452-4C70-4093-ACC2-79605880C05B")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)((((System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    public interface _cProjectFileHandler
    {
        
        /// <summary>
        /// String arguments here are BStr passed by reference, so the COM side may replace the
        /// value and the new string comes back in the caller's variable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809349)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ExtractNarration([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AudioFilename);
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809350)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ExtractWO([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string FolderName);
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809351)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ExtractMovie([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string MovieName);
        
        /// <summary>
        /// Obj is marshaled as an IDispatch pointer, so the object passed must support IDispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809352)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void SetPPTInstance([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] ref object Obj);
        
        /// <summary>
        /// Handle is a property exposed as a get_ and set_ pair that share DispId 1745027073;
        /// SpecialName marks both methods as accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        int get_Handle();
        
        /// <summary>
        /// The setter takes rhs by reference, as the COM declaration does, so a caller must pass a
        /// variable rather than a literal.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Handle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int rhs);
        
        /// <summary>
        /// ProjectFilename follows the same pattern under DispId 1745027072, returning and taking
        /// BStr strings.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ProjectFilename();
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_ProjectFilename([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string rhs);
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void HideProgress();
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        double GetFileTime([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string szFilename);
        
        /// <summary>
        /// The SAFEARRAY of VT_UI1 comes back as a managed byte array. truncateToByte is -1 when
        /// omitted; C# writes the default into each call site, so changing it reaches callers only
        /// after they are rebuilt.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809368)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI1)]
        byte[] GetFileBytes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Path, [System.Runtime.InteropServices.InAttribute()] int truncateToByte = -1);
    }
    #pragma warning restore 1591
}
