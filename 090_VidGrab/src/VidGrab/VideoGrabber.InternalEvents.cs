/*
 * Exposes a native video engine object, held as the handle m_VideoGrabber, through this WinForms
 * control: P/Invoke declarations reach the engine's frame-resize and zoom entry points, zoom
 * properties pass values straight through to them, and public events connect engine callbacks to
 * .NET subscribers. Each public event shown keeps its subscribers in a private backing event and a
 * managed callback delegate in a field, and registers that delegate with the engine through the
 * m_VideoGrabber handle. The handle must be valid before any zoom property or event accessor here
 * is used, since every one of them passes it to native code.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.Win32;

namespace VidGrab
{
    public partial class VideoGrabber : UserControl
    {
        # region Imports

        /// <summary>
        /// Each import takes the engine handle as its first argument; the bool results report
        /// whether the engine accepted the call.
        /// </summary>
        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _ResizeVideoFrame(IntPtr pObj, uint uWidth, uint uHeight);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetZoomCoeff(IntPtr pObj, int uCoeff);

        /// <summary>
        /// The zoom getters return the engine's current value on every call; nothing is cached on
        /// the managed side, so a value read here always reflects the engine's state.
        /// </summary>
        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetZoomCoeff(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetZoomXCenter(IntPtr pObj, int uCoeff);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetZoomXCenter(IntPtr pObj);

        [DllImport(VidGrabDLL.DLL)]
        private static extern bool _SetZoomYCenter(IntPtr pObj, int uCoeff);

        [DllImport(VidGrabDLL.DLL)]
        private static extern int _GetZoomYCenter(IntPtr pObj);

        # endregion // Imports


        #region Zoom properties
        /// <summary>
        /// Browsable(true) lists the property in the designer's Properties window; reading or
        /// writing it there also goes through the native calls below.
        /// </summary>
        [Browsable(true)]
        public int ZoomCoeff
        {
            // A read is a native call each time, so polling this property in a tight loop costs
            // one P/Invoke per read.
            get
            {
                return _GetZoomCoeff(m_VideoGrabber);
            }
            // No range check happens here, and the bool result from the engine is not passed on;
            // reading ZoomCoeff back shows the value the engine actually kept.
            set
            {
                _SetZoomCoeff(m_VideoGrabber, value);
            }
        }

        /// <summary>
        /// ZoomXCenter and ZoomYCenter follow the same pass-through pattern as ZoomCoeff, each with
        /// its own native getter and setter and no managed state.
        /// </summary>
        [Browsable(true)]
        public int ZoomXCenter
        {
            get
            {
                return _GetZoomXCenter(m_VideoGrabber);
            }
            set
            {
                _SetZoomXCenter(m_VideoGrabber, value);
            }
        }

        [Browsable(true)]
        public int ZoomYCenter
        {
            get
            {
                return _GetZoomYCenter(m_VideoGrabber);
            }
            set
            {
                _SetZoomYCenter(m_VideoGrabber, value);
            }
        }
        #endregion


        #region Callback implementations
        /// <summary>
        /// These fields hold the delegates handed to native code; keeping them in fields of the
        /// control keeps them reachable, so the garbage collector cannot reclaim a delegate while
        /// the engine still holds its function pointer.
        /// </summary>
        private VideoGrabber.TOnAudioDeviceSelectedCb m_OnAudioDeviceSelectedCb;
        private VideoGrabber.TOnAudioPeakCb m_OnAudioPeakCb;
        private VideoGrabber.TOnAuthenticationNeededCb m_OnAuthenticationNeededCb;
        private VideoGrabber.TOnAVIDurationUpdatedCb m_OnAVIDurationUpdatedCb;
        private VideoGrabber.TOnBacktimedFramesCountReachedCb m_OnBacktimedFramesCountReachedCb;
        private VideoGrabber.TOnBitmapsLoadingProgressCb m_OnBitmapsLoadingProgressCb;
        private VideoGrabber.TOnClickCb m_OnClickCb;
        #endregion


        #region Internal events
        /// <summary>
        /// Backing events store the actual subscribers; the public events with custom accessors add
        /// to and remove from these, and the callback methods raise them.
        /// </summary>
        private event EventHandler OnAudioDeviceSelected_;
        private event OnAudioPeakEventHandler OnAudioPeak_;
        private event OnAuthenticationNeededEventHandler OnAuthenticationNeeded_;
        private event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated_;
        private event EventHandler OnBacktimedFramesCountReached_;
        private event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress_;
        private event EventHandler OnClick_;
        private event OnClientConnectionEventHandler OnClientConnection_;
        private event OnColorKeyChangeEventHandler OnColorKeyChange_;
        private event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted_;
        private event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress_;
        private event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted_;
        private event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted_;
        private event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress_;
        private event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted_;
        private event EventHandler OnDblClick_;
        private event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval_;
        private event EventHandler OnDeviceLost_;
        private event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl_;
        private event EventHandler OnDiskFull_;
        private event OnDragDropEventHandler OnDragDrop_;
        private event OnDragOverEventHandler OnDragOver_;
        private event OnDVCommandCompletedEventHandler OnDVCommandCompleted_;
        private event OnDVDiscontinuityEventHandler OnDVDiscontinuity_;
        private event OnEnumerateWindowsEventHandler OnEnumerateWindows_;
        private event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted_;
        private event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC_;
        private event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB_;
        private event OnFrameProgressEventHandler OnFrameProgress_;
        private event EventHandler OnGraphBuilt_;
        private event EventHandler OnInactive_;
        private event OnKeyPressEventHandler OnKeyPress_;
        private event EventHandler OnLastCommandCompleted_;
        private event OnLogEventHandler OnLog_;
        private event OnMotionDetectedEventHandler OnMotionDetected_;
        private event OnMotionNotDetectedEventHandler OnMotionNotDetected_;
        private event OnMouseDownEventHandler OnMouseDown_;
        private event OnMouseMoveEventHandler OnMouseMove_;
        private event OnMouseUpEventHandler OnMouseUp_;
        private event OnMouseWheelEventHandler OnMouseWheel_;
        private event EventHandler OnNoVideoDevices_;
        private event OnPlayerBufferingDataEventHandler OnPlayerBufferingData_;
        private event EventHandler OnPlayerEndOfPlaylist_;
        private event EventHandler OnPlayerEndOfStream_;
        private event EventHandler OnPlayerOpened_;
        private event OnPlayerStateChangedEventHandler OnPlayerStateChanged_;
        private event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition_;
        private event EventHandler OnPreviewStarted_;
        private event OnRawAudioSampleEventHandler OnRawAudioSample_;
        private event OnRawVideoSampleEventHandler OnRawVideoSample_;
        private event OnRecordingCompletedEventHandler OnRecordingCompleted_;
        private event EventHandler OnRecordingPaused_;
        private event EventHandler OnRecordingReadyToStart_;
        private event OnRecordingStartedEventHandler OnRecordingStarted_;
        private event OnReencodingCompletedEventHandler OnReencodingCompleted_;
        private event OnReencodingProgressEventHandler OnReencodingProgress_;
        private event OnReencodingStartedEventHandler OnReencodingStarted_;
        private event EventHandler OnReinitializing_;
        private event OnResizeVideoEventHandler OnResizeVideo_;
        private event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected_;
        private event EventHandler OnTVChannelScanCompleted_;
        private event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted_;
        private event OnTVChannelSelectedEventHandler OnTVChannelSelected_;
        private event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings_;
        private event EventHandler OnVideoDeviceSelected_;
        private event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded_;
        #endregion


        #region Public events
        /// <summary>
        /// Add stores the handler in the private event first, then makes sure the engine calls back
        /// into this control. Remove drops the handler, then clears the engine callback once no
        /// handler remains.
        /// </summary>
        public event EventHandler OnAudioDeviceSelected
        {
            // Every add registers the callback with the engine again, even when one is already
            // registered, so a second subscriber triggers a second identical
            // _SetOnAudioDeviceSelected call.
            add
            {
                OnAudioDeviceSelected_ += value;
                // The delegate is built once and reused; after the last handler is removed and
                // later a new one is added, the same delegate instance is registered again rather
                // than a fresh one.
                if (m_OnAudioDeviceSelectedCb == null)
                {
                    m_OnAudioDeviceSelectedCb = new VideoGrabber.TOnAudioDeviceSelectedCb(OnAudioDeviceSelectedCb);
                }
                // Registration happens after the handler is stored, so if the engine fires right
                // away, the callback already finds a subscriber to raise.
                _SetOnAudioDeviceSelected(m_VideoGrabber, m_OnAudioDeviceSelectedCb);
            }
            remove
            {
                // Removing a handler that was never added leaves the backing event unchanged, as
                // with any multicast delegate.
                OnAudioDeviceSelected_ -= value;
                // The engine is told to stop calling back only when the backing event becomes
                // empty; with two subscribers, removing one keeps the callback active. The
                // delegate field is not cleared, so it stays alive for reuse.
                if (OnAudioDeviceSelected_ == null)
                    _SetOnAudioDeviceSelected(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Same accessor pattern as OnAudioDeviceSelected, bound to the engine's audio-peak
        /// callback; because peak notifications can be frequent, clearing the callback when no
        /// handler remains keeps the engine from calling into managed code for nothing.
        /// </summary>
        public event OnAudioPeakEventHandler OnAudioPeak
        {
            add
            {
                OnAudioPeak_ += value;
                if (m_OnAudioPeakCb == null)
                {
                    m_OnAudioPeakCb = new VideoGrabber.TOnAudioPeakCb(OnAudioPeakCb);
                }
                _SetOnAudioPeak(m_VideoGrabber, m_OnAudioPeakCb);
            }
            remove
            {
                OnAudioPeak_ -= value;
                if (OnAudioPeak_ == null)
                    _SetOnAudioPeak(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Same accessor pattern, bound to the engine's authentication-needed callback through
        /// m_OnAuthenticationNeededCb.
        /// </summary>
        public event OnAuthenticationNeededEventHandler OnAuthenticationNeeded
        {
            add
            {
                OnAuthenticationNeeded_ += value;
                if (m_OnAuthenticationNeededCb == null)
                {
                    m_OnAuthenticationNeededCb = new VideoGrabber.TOnAuthenticationNeededCb(OnAuthenticationNeededCb);
                }
                _SetOnAuthenticationNeeded(m_VideoGrabber, m_OnAuthenticationNeededCb);
            }
            remove
            {
                OnAuthenticationNeeded_ -= value;
                if (OnAuthenticationNeeded_ == null)
                    _SetOnAuthenticationNeeded(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Same accessor pattern, bound to the engine's AVI-duration-updated callback; the handler
        /// type carries the event's own arguments rather than a plain EventArgs.
        /// </summary>
        public event OnAVIDurationUpdatedEventHandler OnAVIDurationUpdated
        {
            add
            {
                OnAVIDurationUpdated_ += value;
                if (m_OnAVIDurationUpdatedCb == null)
                {
                    m_OnAVIDurationUpdatedCb = new VideoGrabber.TOnAVIDurationUpdatedCb(OnAVIDurationUpdatedCb);
                }
                _SetOnAVIDurationUpdated(m_VideoGrabber, m_OnAVIDurationUpdatedCb);
            }
            remove
            {
                OnAVIDurationUpdated_ -= value;
                if (OnAVIDurationUpdated_ == null)
                    _SetOnAVIDurationUpdated(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Same accessor pattern with a plain EventHandler; the native callback type is
        /// TOnBacktimedFramesCountReachedCb and its delegate is kept in
        /// m_OnBacktimedFramesCountReachedCb.
        /// </summary>
        public event EventHandler OnBacktimedFramesCountReached
        {
            add
            {
                OnBacktimedFramesCountReached_ += value;
                if (m_OnBacktimedFramesCountReachedCb == null)
                {
                    m_OnBacktimedFramesCountReachedCb = new VideoGrabber.TOnBacktimedFramesCountReachedCb(OnBacktimedFramesCountReachedCb);
                }
                _SetOnBacktimedFramesCountReached(m_VideoGrabber, m_OnBacktimedFramesCountReachedCb);
            }
            remove
            {
                OnBacktimedFramesCountReached_ -= value;
                if (OnBacktimedFramesCountReached_ == null)
                    _SetOnBacktimedFramesCountReached(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Same accessor pattern, bound to the engine's bitmaps-loading-progress callback through
        /// m_OnBitmapsLoadingProgressCb.
        /// </summary>
        public event OnBitmapsLoadingProgressEventHandler OnBitmapsLoadingProgress
        {
            add
            {
                OnBitmapsLoadingProgress_ += value;
                if (m_OnBitmapsLoadingProgressCb == null)
                {
                    m_OnBitmapsLoadingProgressCb = new VideoGrabber.TOnBitmapsLoadingProgressCb(OnBitmapsLoadingProgressCb);
                }
                _SetOnBitmapsLoadingProgress(m_VideoGrabber, m_OnBitmapsLoadingProgressCb);
            }
            remove
            {
                OnBitmapsLoadingProgress_ -= value;
                if (OnBitmapsLoadingProgress_ == null)
                    _SetOnBitmapsLoadingProgress(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// This OnClick event is declared alongside the control's inherited Control.Click, and it
        /// follows the engine's own click callback through m_OnClickCb rather than the WinForms
        /// click message path.
        /// </summary>
        public event EventHandler OnClick
        {
            add
            {
                OnClick_ += value;
                if (m_OnClickCb == null)
                {
                    m_OnClickCb = new VideoGrabber.TOnClickCb(OnClickCb);
                }
                // As in the other add accessors, the callback is registered on every subscription,
                // so subscribing twice registers the same delegate twice in a row.
                _SetOnClick(m_VideoGrabber, m_OnClickCb);
            }
            remove
            {
                OnClick_ -= value;
                // When the last click handler is removed, null is sent so the engine stops calling
                // OnClickCb; if the backing event was already empty, a remove still sends null to
                // the engine.
                if (OnClick_ == null)
                    _SetOnClick(m_VideoGrabber, null);
            }
        }
        #endregion
    }
}
