/*
 * Renders composition frames for a window. Each render goes through a pooled, reference-counted
 * Request that records the target position. Immediate renders (refresh, heartbeat and resize) are
 * marked as ready to present at once, while filter-driven renders are not. A background loop waits
 * on _encoderTiming and raises FrameRendered with the last presented position. Disposal stops both
 * threads before any of the events and locks they use are released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Encoder;

namespace Zaldaren.Replay.Platform
{
    partial class ComposerVideoRenderer : ComposerVideoRendererFilterHandler, IProjectEncoder
    {
        #region Request nested class

        internal sealed partial class Request : PoolCounted<Request>
        {
            #region Static fields

            /// <summary>
            /// Negative sentinel positions that no real frame time can take. They mark a request as
            /// a refresh or heartbeat rather than a seek.
            /// </summary>
            public static readonly TimeSpan RefreshPosition = TimeSpan.FromDays(-1);
            public static readonly TimeSpan HeartbeatPosition = TimeSpan.FromDays(-2);

            #endregion

            #region Instance fields and constructor

            /// <summary>
            /// Starts unsignaled. SignalPresent sets it, and Deallocate clears it again.
            /// </summary>
            private readonly ManualResetEvent _ready = new ManualResetEvent(false);

            #endregion

            #region Properties

            public TimeSpan Position { get; set; }
            public WaitHandle PresentSignal { get { return _ready; } }
            #endregion

            #region Implementation of PoolCounted<Request>

            public void SignalPresent()
            {
                _ready.Set();
            }

            #endregion

            #region Overrides of PoolCounted<Request>

            /// <summary>
            /// Clears the ready event before the request goes back to the pool, so a reused request
            /// never starts out already signaled.
            /// </summary>
            protected sealed override void Deallocate()
            {
                _ready.Reset();
                base.Deallocate();
            }
            /// <summary>
            /// The base is released first and the event last. The nested finally blocks make sure
            /// the event is disposed even if the base throws.
            /// </summary>
            protected sealed override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                    }
                    finally
                    {
                        try
                        {
                            base.Dispose(true);
                        }
                        finally
                        {
                            _ready.Dispose();
                        }
                    }
                }
                else
                    base.Dispose(false);
            }

            #endregion
        }

        #endregion

        #region Request "pool" nested class

        /// <summary>
        /// Pool that creates Request objects, each tied to the pool's collector.
        /// </summary>
        class RequestPool : CountedPool<Request>
        {
            #region Constructors

            public RequestPool()
                : base(0)
            {
            }
            #endregion

            #region Overrides of CountedPool<V>
            protected override Request Create(IPoolCountedCollector<Request> collector)
            {
                return new Request(collector);
            }

            #endregion
        }

        #endregion

        #region Job nested class

        class Job : EncoderJobBase
        {
            public Job(IEncoderParameters parameters)
                : base(parameters)
            {
            }

            /// <summary>
            /// Runs one encoder step of this job on the given device and composition and returns
            /// EncodeStep's result.
            /// </summary>
            public bool DoStep(Device device, IComposition composition)
            {
                return EncodeStep(device, composition);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                }
                else
                    base.Dispose(disposing);
            }
        }

        #endregion

        #region Fields

        readonly IComposition _composition;

        readonly unsafe HWND__* _window;

        readonly DeviceOptions _options;

        readonly ManualResetEvent _shutdown;

        readonly AutoResetEvent _playSignal;

        readonly ManualResetEvent _exited;

        /// <summary>
        /// These critical sections, and the events above, are released one by one at the end of
        /// Dispose.
        /// </summary>
        readonly AutoCritSec _renderLock;

        readonly AutoCritSec _queueLock;

        readonly RequestHandle _currentRequest;

        readonly RequestPool outputQueue;
        
        readonly Queue<Job> _encoderQueue;
        readonly Thread _encoderThread;
        readonly AutoResetEvent _encoderTiming;

        
        /// <summary>
        /// Holds the position waiting to be reported. TimeSpan.MinValue means nothing is pending.
        /// Render() reads and clears it under a lock on _encoderTiming.
        /// </summary>
        TimeSpan frame_presented;

        readonly Thread _thread;

        /// <summary>
        /// Set to false by OnResize, marking the current size as out of date.
        /// </summary>
        bool _sizeValid;

        #endregion

        #region Methods

        /// <summary>
        /// Signals both threads, then waits for the encoder thread and the render thread in that
        /// order. After this returns, no thread is still using the fields.
        /// </summary>
        void Shutdown()
        {
            _shutdown.Set();
            _encoderThread.Join();
            _thread.Join();
        }

        public void Refresh()
        {
            RenderImmediate(Request.RefreshPosition);
        }

        /// <summary>
        /// Wrapping the pooled request in a RequestHandle adds a reference, and leaving the using
        /// block removes it. The request is marked present before Render so that it is treated as
        /// ready to show.
        /// </summary>
        public void RenderImmediate(TimeSpan position)
        {
            using (var r = new RequestHandle(outputQueue.Allocate()))
            {
                r.Get().Position = position;
                r.Get().SignalPresent();
                Render(r.Get());
            }
        }

        #endregion

        #region Events

        public event EventHandler<ComposerStateEventArgs> FrameRendered;
        protected void raise_FrameRendered(object sender, ComposerStateEventArgs e)
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            var eh = FrameRendered;
            if (eh != null)
                eh(sender, e);
        }

        #endregion

        #region IProjectEncoder Members

        public void OnResize()
        {
            // Marks the size as stale, then forces a refresh render so the window is redrawn at
            // the new size.
            _sizeValid = false;
            RenderImmediate(Request.RefreshPosition);
        }

        public void Heartbeat()
        {
            RenderImmediate(Request.HeartbeatPosition);
        }

        #endregion

        #region Overrides of ComposerVideoRendererFilterHandler

        /// <summary>
        /// Unlike RenderImmediate, this does not mark the request as present.
        /// </summary>
        protected unsafe override void OnPrepare(TimeSpan position, void* abortEvent)
        {
            using (var r = new RequestHandle(outputQueue.Allocate()))
            {
                r.Get().Position = position;
                Render(r.Get());
            }
        }

        #endregion

        #region Internal methods

        void Render()
        {
            // If both events are set at once, WaitAny returns the lowest index, so shutdown always
            // wins over a pending timing signal.
            var handles = new WaitHandle[] { _shutdown, _encoderTiming };
            while (true)
            {
                switch (WaitHandle.WaitAny(handles, TimeSpan.FromSeconds(1), false))
                {
                    case 1:
                        {
                            TimeSpan newPosition;
                            lock (_encoderTiming)
                            {
                                newPosition = frame_presented;
                                // A negative value, including the MinValue "nothing pending"
                                // marker, skips the event. Continue here restarts the outer wait
                                // loop, not the switch.
                                if (TimeSpan.Zero > newPosition)
                                    continue;
                                // Clears the pending position under the lock so that the same
                                // frame is reported only once.
                                frame_presented = TimeSpan.MinValue;
                            }
                            // The event is raised outside the lock, so a slow handler never blocks
                            // whoever updates frame_presented.
                            var args = new ComposerStateEventArgs(newPosition, true, false);
                            var eh = FrameRendered;
                            if (eh != null)
                                eh(this, args);
                        }
                        break;
                    // The one-second timeout just loops back to wait again. Only the shutdown
                    // signal ends the loop.
                    case WaitHandle.WaitTimeout:
                        break;
                    default:
                        return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Threads are stopped before anything they wait on is disposed. The chain of
                    // finally blocks then gives each resource its own chance to be released, even
                    // if an earlier release throws.
                    Shutdown();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            _encoderTiming.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                outputQueue.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    _currentRequest.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        _queueLock.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            _renderLock.Dispose();
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                _exited.Dispose();
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    _playSignal.Dispose();
                                                }
                                                finally
                                                {
                                                    try
                                                    {
                                                        _shutdown.Dispose();
                                                    }
                                                    finally
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
                base.Dispose(disposing);
        }

        #endregion
    }
}
