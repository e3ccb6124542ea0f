/*
 * Bridges a COM logging object into .NET: callers write messages through IFBLog, and the object
 * reports info, warning and error messages back through the IFBLogEvents dispatch interface.
 * IFBLogEvents_EventProvider turns each .NET event subscription into a connection-point advisory,
 * creating one IFBLogEvents_SinkHelper per handler and keeping it in a list with its cookie. When
 * the COM source calls a sink method, the helper forwards the string to the one delegate it holds.
 * The connection point is looked up lazily on the first subscription and released once the last
 * helper is removed, so add and remove must be paired with equal delegates.
 */
namespace ValnoNo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sink object handed to the connection point; each instance carries one handler in one of its
    /// three delegate fields, and the other two stay null.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IFBLogEvents_SinkHelper : IFBLogEvents
    {
        public IFBLogEvents_LogInfoEventHandler m_LogInfoDelegate;

        public IFBLogEvents_LogWarningEventHandler m_LogWarningDelegate;

        public IFBLogEvents_LogErrorEventHandler m_LogErrorDelegate;

        /// <summary>
        /// Cookie returned by Advise for this sink, later passed to Unadvise to end this one
        /// subscription; 0 until the event provider stores it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source for info messages; the null check makes a helper that holds a
        /// warning or error handler ignore this call.
        /// </summary>
        public void LogInfo(string a)
        {
            if (m_LogInfoDelegate != null)
            {
                m_LogInfoDelegate(a);
            }
        }

        /// <summary>
        /// Same forwarding as LogInfo, reaching only a helper created for a warning handler.
        /// </summary>
        public void LogWarning(string a)
        {
            if (m_LogWarningDelegate != null)
            {
                m_LogWarningDelegate(a);
            }
        }

        /// <summary>
        /// Same forwarding as LogInfo, reaching only a helper created for an error handler.
        /// </summary>
        public void LogError(string a)
        {
            if (m_LogErrorDelegate != null)
            {
                m_LogErrorDelegate(a);
            }
        }

        /// <summary>
        /// Internal, so helpers are created only inside this assembly; the event provider fills in
        /// the cookie and one delegate after Advise.
        /// </summary>
        internal IFBLogEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_LogInfoDelegate = null;
            m_LogWarningDelegate = null;
            m_LogErrorDelegate = null;
        }
    }

    internal sealed partial class IFBLogEvents_EventProvider : IFBLogEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Live sink helpers in subscription order; null before the first add and again after the
        /// last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null doubles as the not-initialised flag that each add accessor checks before calling
        /// Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point for the event interface identified by the fixed GUID below
        /// and starts an empty helper list; both must exist before Advise can run.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            System.Guid tmpGuid;
            tmpGuid = new System.Guid(new byte[] { 0x53, 0xA1, 0x27, 0x29, 0x37, 0x92, 0xE6, 0x4E, 0xB5, 0x11, 0x79, 0xA6, 0x3A, 0x2F, 0xA9, 0x16 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event IFBLogEvents_LogInfoEventHandler LogInfo
        {
            add
            {
                // Locks on the provider so add and remove for all three events serialize on the
                // same helper list and connection point.
                lock (this)
                {
                    // Runs on the first add and again after the last handler was removed, because
                    // removal resets the connection point to null.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IFBLogEvents_SinkHelper tmp;
                    tmp = new IFBLogEvents_SinkHelper();
                    int cookie;
                    // Each handler gets its own sink and its own advisory, so three subscribed
                    // handlers mean three separate connections and three cookies.
                    m_ConnectionPoint.Advise(tmp, out cookie);
                    tmp.m_dwCookie = cookie;
                    tmp.m_LogInfoDelegate = value;
                    // The helper is recorded only after Advise returns; if Advise throws, the list
                    // is left unchanged.
                    m_aEventSinkHelpers.Add(tmp);
                }
            }
            remove
            {
                lock (this)
                {
                    // Removing when nothing was added, or after everything was removed, finds a
                    // null list and does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        int sinkHelperIndex;
                        int count;
                        count = m_aEventSinkHelpers.Count;
                        for (sinkHelperIndex = 0; sinkHelperIndex < count; sinkHelperIndex++)
                        {
                            IFBLogEvents_SinkHelper tmp;
                            tmp = (IFBLogEvents_SinkHelper)(m_aEventSinkHelpers[sinkHelperIndex]);
                            // Delegate Equals matches on target and method, so a new delegate
                            // built from the same method and object removes the earlier
                            // subscription; only the first match is removed if the same handler
                            // was added twice.
                            if ((tmp.m_LogInfoDelegate != null) && tmp.m_LogInfoDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(sinkHelperIndex);
                                m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                                // count is read before RemoveAt, so 1 means the list is now empty:
                                // with two handlers, the first removal sees 2 and keeps the
                                // connection, the second sees 1 and releases it.
                                if (count == 1)
                                {
                                    // Releasing and nulling both fields returns the provider to
                                    // its initial state, so the next add calls Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                //break the loop, removed sucessful
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same add and remove scheme as LogInfo, but the handler is stored in
        /// m_LogWarningDelegate, so only warning callbacks reach it and only helpers holding it can
        /// match on removal.
        /// </summary>
        public event IFBLogEvents_LogWarningEventHandler LogWarning
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IFBLogEvents_SinkHelper tmp;
                    tmp = new IFBLogEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(tmp, out cookie);
                    tmp.m_dwCookie = cookie;
                    tmp.m_LogWarningDelegate = value;
                    m_aEventSinkHelpers.Add(tmp);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int sinkHelperIndex;
                        int count;
                        count = m_aEventSinkHelpers.Count;
                        for (sinkHelperIndex = 0; sinkHelperIndex < count; sinkHelperIndex++)
                        {
                            IFBLogEvents_SinkHelper tmp;
                            tmp = (IFBLogEvents_SinkHelper)(m_aEventSinkHelpers[sinkHelperIndex]);
                            if ((tmp.m_LogWarningDelegate != null) && tmp.m_LogWarningDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(sinkHelperIndex);
                                m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                                if (count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                //break the loop, removed sucessful
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme again for errors, keyed on m_LogErrorDelegate; a handler added here cannot
        /// be removed through LogInfo or LogWarning.
        /// </summary>
        public event IFBLogEvents_LogErrorEventHandler LogError
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IFBLogEvents_SinkHelper tmp;
                    tmp = new IFBLogEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(tmp, out cookie);
                    tmp.m_dwCookie = cookie;
                    tmp.m_LogErrorDelegate = value;
                    m_aEventSinkHelpers.Add(tmp);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int sinkHelperIndex;
                        int count;
                        count = m_aEventSinkHelpers.Count;
                        for (sinkHelperIndex = 0; sinkHelperIndex < count; sinkHelperIndex++)
                        {
                            IFBLogEvents_SinkHelper tmp;
                            tmp = (IFBLogEvents_SinkHelper)(m_aEventSinkHelpers[sinkHelperIndex]);
                            if ((tmp.m_LogErrorDelegate != null) && tmp.m_LogErrorDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(sinkHelperIndex);
                                m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                                if (count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                //break the loop, removed sucessful
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if the given object does not support
        /// IConnectionPointContainer, so a bad container fails at construction rather than on the
        /// first add.
        /// </summary>
        public IFBLogEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }
        /// <summary>
        /// Calls Cleanup first, then tells the runtime not to run this object's finalizer after an
        /// explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runtime-callable wrapper for the COM class with this CLSID; ComSourceInterfaces names
    /// IFBLogEvents as the interface whose callbacks surface as the three .NET events.
    /// </summary>
    [ComImport]
    [ComSourceInterfaces("ValnoNo.IFBLogEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2AE289F8-4649-4A07-BD3A-57086BBCBA39")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FBLogClass : IFBLog, IFBLogEvents_Event
    {
        /// <summary>
        /// Extern InternalCall members have no .NET body: each call goes to the COM object, with
        /// the string marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void AddInfo([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void AddError([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void AddWarning([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        /// <summary>
        /// The int is marshaled in both directions, so the caller's value goes in and the callee's
        /// value comes back in the same variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void GetObjectPointer([In][Out] ref int ppointer);
        /// <summary>
        /// These events have no .NET storage here; adding and removing handlers is handled by the
        /// runtime's COM interop.
        /// </summary>
        public virtual extern event IFBLogEvents_LogInfoEventHandler LogInfo;
        public virtual extern event IFBLogEvents_LogWarningEventHandler LogWarning;
        public virtual extern event IFBLogEvents_LogErrorEventHandler LogError;
    }

    /// <summary>
    /// Dual interface, so its methods can be reached both through the vtable and through IDispatch
    /// by the DispIds given on each member.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("E31FAF17-7139-4213-B37D-2DDF17CD34FA")]
    public interface IFBLog
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void AddInfo([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void AddError([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void AddWarning([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void GetObjectPointer([In][Out] ref int ppointer);
    }
    /// <summary>
    /// Dispatch-only callback interface the COM object calls on each advised sink;
    /// IFBLogEvents_SinkHelper implements it, and DispIds 1 to 3 select info, warning and error.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("2927A153-9237-4EE6-B511-79A63A2FA916")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFBLogEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void LogInfo([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void LogWarning([In][MarshalAs(UnmanagedType.BStr)] string logstr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void LogError([In][MarshalAs(UnmanagedType.BStr)] string logstr);
    }

}
