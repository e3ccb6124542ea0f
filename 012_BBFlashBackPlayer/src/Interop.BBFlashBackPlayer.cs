/*
 * Connects .NET event handlers to the COM player's event connection point. The provider wraps an
 * object that implements IConnectionPointContainer and looks up the event connection point lazily,
 * on the first subscription. For each added handler it creates a new sink helper, registers it
 * with Advise, and keeps it in a list along with its cookie. The COM source then calls the sink's
 * interface methods, and each sink forwards the call to the one delegate it holds. Removing the
 * last handler releases the connection point, so the next subscription starts again from Init.
 */
namespace BBFlashBackPlayer
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM sees the sink only
    /// through the event interface it implements. FHidden keeps the type out of type library
    /// browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IFBPlayerEvents_SinkHelper : _IFBPlayerEvents
    {
        /// <summary>
        /// Within the provider, an add accessor assigns exactly one of these delegate fields on
        /// each sink and leaves the rest null. A sink therefore ignores the COM calls for every
        /// event except the one it was created for.
        /// </summary>
        public _IFBPlayerEvents_OnLoadingEventHandler m_OnLoadingDelegate;
        public _IFBPlayerEvents_OnPauseEventHandler m_OnPauseDelegate;
        public _IFBPlayerEvents_OnFrameWithObjectEventHandler m_OnFrameWithObjectDelegate;
        public _IFBPlayerEvents_OnCurrentFrameChangedEventHandler m_OnCurrentFrameChangedDelegate;
        public _IFBPlayerEvents_OnMouseDownEventHandler m_OnMouseDownDelegate;
        public _IFBPlayerEvents_OnMouseUpEventHandler m_OnMouseUpDelegate;
        public _IFBPlayerEvents_OnMouseMoveEventHandler m_OnMouseMoveDelegate;
        public _IFBPlayerEvents_OnMouseDblClickEventHandler m_OnMouseDblClickDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards both integers unchanged. With no delegate assigned, the call returns and the
        /// COM source sees no effect.
        /// </summary>
        public void OnLoading(int a, int b)
        {
            if (this.m_OnLoadingDelegate != null)
            {
                this.m_OnLoadingDelegate(a, b);
            }
        }

        /// <summary>
        /// Forwards the pause notification's single integer to the subscribed handler, if there is
        /// one.
        /// </summary>
        public void OnPause(int a)
        {
            if (this.m_OnPauseDelegate != null)
            {
                this.m_OnPauseDelegate(a);
            }
        }

        /// <summary>
        /// Called by the COM source on every advised sink, but only the sink created by the
        /// OnFrameWithObject add accessor holds a non-null delegate here.
        /// </summary>
        public void OnFrameWithObject(int a)
        {
            if (this.m_OnFrameWithObjectDelegate != null)
            {
                this.m_OnFrameWithObjectDelegate(a);
            }
        }

        /// <summary>
        /// Relays the current-frame notification. Sinks created for other events drop it.
        /// </summary>
        public void OnCurrentFrameChanged(int a)
        {
            if (this.m_OnCurrentFrameChangedDelegate != null)
            {
                this.m_OnCurrentFrameChangedDelegate(a);
            }
        }

        /// <summary>
        /// The COM caller's by-ref flag is handed to the handler as an out parameter, so the
        /// handler must assign it, and that value flows back to the COM caller. With no delegate, d
        /// keeps the value the caller passed in.
        /// </summary>
        public void OnMouseDown(int a, int b, int c, ref bool d)
        {
            if (this.m_OnMouseDownDelegate != null)
            {
                this.m_OnMouseDownDelegate(a, b, c, out d);
            }
        }

        /// <summary>
        /// Same write-back rule as OnMouseDown: whatever the handler assigns to its out flag
        /// becomes the value of d seen by the COM caller.
        /// </summary>
        public void OnMouseUp(int a, int b, int c, ref bool d)
        {
            if (this.m_OnMouseUpDelegate != null)
            {
                this.m_OnMouseUpDelegate(a, b, c, out d);
            }
        }

        /// <summary>
        /// Mouse move carries two integers instead of three, then the by-ref flag the handler sets
        /// through its out parameter.
        /// </summary>
        public void OnMouseMove(int a, int b, ref bool c)
        {
            if (this.m_OnMouseMoveDelegate != null)
            {
                this.m_OnMouseMoveDelegate(a, b, out c);
            }
        }

        /// <summary>
        /// Double-click follows the three-integer-plus-flag shape of mouse down and mouse up.
        /// </summary>
        public void OnMouseDblClick(int a, int b, int c, ref bool d)
        {
            if (this.m_OnMouseDblClickDelegate != null)
            {
                this.m_OnMouseDblClickDelegate(a, b, c, out d);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the provider's add accessors, creates
        /// sinks. The cookie stays 0 until the add accessor stores the one Advise returns.
        /// </summary>
        internal _IFBPlayerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnLoadingDelegate = null;
            this.m_OnPauseDelegate = null;
            this.m_OnFrameWithObjectDelegate = null;
            this.m_OnCurrentFrameChangedDelegate = null;
            this.m_OnMouseDownDelegate = null;
            this.m_OnMouseUpDelegate = null;
            this.m_OnMouseMoveDelegate = null;
            this.m_OnMouseDblClickDelegate = null;
        }
    }

    internal sealed partial class _IFBPlayerEvents_EventProvider : _IFBPlayerEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor from the caller's object. Init queries it each time the
        /// connection point has to be looked up again.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds every advised sink, in subscription order. It is null before the first add and
        /// again after the last remove, and Init recreates it.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means "not connected". Every add accessor checks this field to decide whether Init
        /// must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from add accessors while the provider's lock is held. It requires
        /// m_ConnectionPointContainer to be set by the constructor.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Interface identifier of the event source interface, built from the 16 bytes the
            // Guid(byte[]) constructor requires. It must match an interface the container exposes,
            // or the lookup fails.
            Guid riid = new Guid(new byte[] { 0x2b, 0x7f, 0xe2, 0xc7, 0x3b, 0x9b, 0xe4, 0x42, 0xa2, 0x83, 0xde, 4, 0x30, 0xe0, 0xed, 0x7e });
            // If the container reports failure, the interop call throws, m_ConnectionPoint stays
            // null, and the next add attempts Init again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh list replaces the null left behind when the last handler was removed.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribing registers a separate sink with its own cookie for each handler, even when
        /// the same delegate is added twice. Unsubscribing detaches one matching sink at a time.
        /// </summary>
        public event _IFBPlayerEvents_OnLoadingEventHandler OnLoading
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                // Locks on the provider instance, because every event's accessors share
                // m_ConnectionPoint and the sink list. The finally block releases the lock even
                // when Advise or Init throws.
                Monitor.Enter(this);
                try
                {
                    // Lazy connection: the first subscription to any event, or the first after all
                    // handlers were removed, performs the lookup.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    // Advise is called before the delegate is stored. If it throws, the sink is
                    // neither kept nor added to the list.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnLoadingDelegate = value;
                    // The sink is listed only after Advise has succeeded, so every entry in the
                    // list has a valid cookie to unadvise.
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // Null list means nothing is subscribed, so removing any handler is a no-op.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Count is read before any removal. The loop breaks right after RemoveAt,
                        // so indices never run past the shrunken list.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Delegate equality compares target and method, so a new delegate over
                            // the same instance method still matches. A handler that was never
                            // added matches nothing and changes nothing.
                            if ((helper.m_OnLoadingDelegate != null) && helper.m_OnLoadingDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise uses the cookie stored at subscription, which detaches
                                // only this sink from the COM source.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count is the size before removal, so this runs when the removed
                                // sink was the last one. For example, with two handlers added, the
                                // first remove sees count 2 and keeps the connection; the second
                                // sees count 1 and releases it.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Only the first matching sink is removed. A delegate added twice
                                // needs two removes.
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Identical protocol to OnLoading, but the sink's m_OnPauseDelegate is the field filled
        /// and matched.
        /// </summary>
        public event _IFBPlayerEvents_OnPauseEventHandler OnPause
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    // Each pause subscription gets its own cookie from the shared connection
                    // point, even if other events already advised sinks there.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPauseDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnPauseDelegate != null) && helper.m_OnPauseDelegate.Equals(value))
                            {
                                // The sink leaves the list before Unadvise runs. If Unadvise
                                // throws, the sink is already gone from the list.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscriptions for the frame-with-object event store their handler in
        /// m_OnFrameWithObjectDelegate. Removal searches only sinks whose field matches.
        /// </summary>
        public event _IFBPlayerEvents_OnFrameWithObjectEventHandler OnFrameWithObject
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    // Init runs here only if no handler for any event is currently connected.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnFrameWithObjectDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnFrameWithObjectDelegate != null) && helper.m_OnFrameWithObjectDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Sinks for all eight events share one list, so this releases the
                                // connection only when the last sink of any kind is removed.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscriptions to current-frame changes use m_OnCurrentFrameChangedDelegate on a
        /// dedicated sink.
        /// </summary>
        public event _IFBPlayerEvents_OnCurrentFrameChangedEventHandler OnCurrentFrameChanged
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnCurrentFrameChangedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Sinks created for other events have this field null and are skipped
                            // by the null check before Equals.
                            if ((helper.m_OnCurrentFrameChangedDelegate != null) && helper.m_OnCurrentFrameChangedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// A mouse-down handler is given an out flag that is written back to the COM caller through
        /// the sink.
        /// </summary>
        public event _IFBPlayerEvents_OnMouseDownEventHandler OnMouseDown
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    // The sink is advised as an implementation of the event interface. The COM
                    // source will call all eight of its methods, but only OnMouseDown reaches a
                    // delegate.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMouseDownDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnMouseDownDelegate != null) && helper.m_OnMouseDownDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    // ReleaseComObject drops the runtime wrapper's reference to
                                    // the connection point. Nulling the field afterwards makes the
                                    // next add look it up again.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Mouse-up subscriptions follow the same per-handler sink pattern, storing into
        /// m_OnMouseUpDelegate.
        /// </summary>
        public event _IFBPlayerEvents_OnMouseUpEventHandler OnMouseUp
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMouseUpDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // The removal search walks the list from the front, so the earliest
                            // matching mouse-up sink is the one detached.
                            if ((helper.m_OnMouseUpDelegate != null) && helper.m_OnMouseUpDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Mouse-move subscriptions store into m_OnMouseMoveDelegate. That handler receives two
        /// integers and an out flag.
        /// </summary>
        public event _IFBPlayerEvents_OnMouseMoveEventHandler OnMouseMove
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMouseMoveDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // A mouse-move handler registered twice has two sinks here. This match
                            // removes only the first of them.
                            if ((helper.m_OnMouseMoveDelegate != null) && helper.m_OnMouseMoveDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Double-click subscriptions store into m_OnMouseDblClickDelegate and, like mouse down and
        /// mouse up, supply an out flag.
        /// </summary>
        public event _IFBPlayerEvents_OnMouseDblClickEventHandler OnMouseDblClick
        {
            add
            {
                _IFBPlayerEvents_SinkHelper helper;
                int cookie;
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    helper = new _IFBPlayerEvents_SinkHelper();
                    cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The delegate is assigned after Advise has returned. A call arriving before
                    // this line would find the field null and be ignored.
                    helper.m_OnMouseDblClickDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFBPlayerEvents_SinkHelper helper = (_IFBPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnMouseDblClickDelegate != null) && helper.m_OnMouseDblClickDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // After this, both the list and the connection point are null,
                                    // which matches the state right after construction.
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. No COM call is made until the first add.
        /// </summary>
        public _IFBPlayerEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            // Uses reflection to find the non-public Finalize declared on object, then invokes it
            // on this provider instance.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Tells the garbage collector not to run this instance's finalizer later.
            GC.SuppressFinalize(this);
        }
    }
}
