/*
 * Turns the engine's notifications into ordinary .NET events on VideoGrabber. Each event's add
 * accessor appends the handler to a private backing delegate. It then builds the engine-facing
 * callback delegate once, keeps it in an m_…Cb field, and registers it through the matching _Set…
 * call for m_VideoGrabber. The remove accessor passes null to that call once the last handler is
 * gone. When the engine fires, the private …Cb method checks the backing delegate, copies the
 * parameters into an event-args object, and raises the event with this instance as sender. For ref
 * parameters, values the handlers change are copied back after the call, so the engine receives
 * their answer; the first int argument, Object, is never read by any method here.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace VidGrabNoForm
{
    public partial class VideoGrabber : System.MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Handlers receive a TOnDVCommandCompletedEventArgs built by OnDVCommandCompletedCb below.
        /// It carries the engine's sender id and the new state both as a number and as a label.
        /// </summary>
        public event OnDVCommandCompletedEventHandler OnDVCommandCompleted
        {
            add
            {
                _OnDVCommandCompleted += value;
                // The callback delegate is created only once per instance, and later adds reuse
                // the same object. The field keeps that delegate reachable for as long as this
                // VideoGrabber is.
                if (m_OnDVCommandCompletedCb == null)
                {
                    m_OnDVCommandCompletedCb = new TOnDVCommandCompletedCb(OnDVCommandCompletedCb);
                }
                // This runs on every add, not only the first. Removing the last handler clears the
                // engine's callback, so a later subscribe has to register it again.
                _SetOnDVCommandCompleted(m_VideoGrabber, m_OnDVCommandCompletedCb);
            }
            remove
            {
                // If value was never subscribed, -= leaves the list unchanged, so the engine
                // registration stays unless the list was already empty. If it was empty, null is
                // handed to the engine again.
                _OnDVCommandCompleted -= value;
                if (_OnDVCommandCompleted == null) _SetOnDVCommandCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Through this event a handler can answer the engine: OnDVDiscontinuityCb passes
        /// DeliverNewFrame in and writes the handler's value back to the engine's ref parameter.
        /// </summary>
        public event OnDVDiscontinuityEventHandler OnDVDiscontinuity
        {
            add
            {
                // Traced with handlers A and B: adding A creates and registers the callback, and
                // adding B registers the same delegate again. Removing A leaves B, so nothing is
                // cleared; removing B empties the list and hands null to the engine.
                _OnDVDiscontinuity += value;
                if (m_OnDVDiscontinuityCb == null)
                {
                    m_OnDVDiscontinuityCb = new TOnDVDiscontinuityCb(OnDVDiscontinuityCb);
                }
                _SetOnDVDiscontinuity(m_VideoGrabber, m_OnDVDiscontinuityCb);
            }
            remove
            {
                _OnDVDiscontinuity -= value;
                if (_OnDVDiscontinuity == null) _SetOnDVDiscontinuity(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnEnumerateWindowsCb turns each engine call into one raise. The window handle arrives as
        /// an int, with the name and class strings beside it.
        /// </summary>
        public event OnEnumerateWindowsEventHandler OnEnumerateWindows
        {
            add
            {
                _OnEnumerateWindows += value;
                if (m_OnEnumerateWindowsCb == null)
                {
                    m_OnEnumerateWindowsCb = new TOnEnumerateWindowsCb(OnEnumerateWindowsCb);
                }
                _SetOnEnumerateWindows(m_VideoGrabber, m_OnEnumerateWindowsCb);
            }
            remove
            {
                _OnEnumerateWindows -= value;
                if (_OnEnumerateWindows == null) _SetOnEnumerateWindows(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The handler can veto through rejectFilter on the args, which OnFilterSelectedCb copies
        /// back to the engine after all handlers have run.
        /// </summary>
        public event OnFilterSelectedEventHandler OnFilterSelected
        {
            add
            {
                // Adding the same handler twice puts it in the list twice. It then runs twice per
                // notification and must be removed twice before the engine registration is
                // cleared.
                _OnFilterSelected += value;
                if (m_OnFilterSelectedCb == null)
                {
                    m_OnFilterSelectedCb = new TOnFilterSelectedCb(OnFilterSelectedCb);
                }
                _SetOnFilterSelected(m_VideoGrabber, m_OnFilterSelectedCb);
            }
            remove
            {
                _OnFilterSelected -= value;
                if (_OnFilterSelected == null) _SetOnFilterSelected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Because the type is the plain EventHandler, handlers get only this instance and an
        /// EventArgs, with no engine data.
        /// </summary>
        public event EventHandler OnFirstFrameReceived
        {
            add
            {
                _OnFirstFrameReceived += value;
                if (m_OnFirstFrameReceivedCb == null)
                {
                    m_OnFirstFrameReceivedCb = new TOnFirstFrameReceivedCb(OnFirstFrameReceivedCb);
                }
                _SetOnFirstFrameReceived(m_VideoGrabber, m_OnFirstFrameReceivedCb);
            }
            remove
            {
                _OnFirstFrameReceived -= value;
                if (_OnFirstFrameReceived == null) _SetOnFirstFrameReceived(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Two delegate types meet here. Callers subscribe with OnFrameBitmapEventHandler, while
        /// the engine is handed TOnFrameBitmapCb, which wraps the private OnFrameBitmapCb method.
        /// </summary>
        public event OnFrameBitmapEventHandler OnFrameBitmap
        {
            add
            {
                // The handler joins _OnFrameBitmap before the engine registration. A notification
                // that arrives right after registering therefore already finds a non-null list.
                _OnFrameBitmap += value;
                if (m_OnFrameBitmapCb == null)
                {
                    m_OnFrameBitmapCb = new TOnFrameBitmapCb(OnFrameBitmapCb);
                }
                _SetOnFrameBitmap(m_VideoGrabber, m_OnFrameBitmapCb);
            }
            remove
            {
                _OnFrameBitmap -= value;
                // The engine is cleared only when the list becomes null; removing one of several
                // handlers leaves the callback in place.
                if (_OnFrameBitmap == null) _SetOnFrameBitmap(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The accessors use the same triple throughout: _OnFrameCaptureCompleted,
        /// m_OnFrameCaptureCompletedCb and _SetOnFrameCaptureCompleted. Mixing in another event's
        /// field or setter would register or clear the wrong engine callback.
        /// </summary>
        public event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted
        {
            add
            {
                _OnFrameCaptureCompleted += value;
                if (m_OnFrameCaptureCompletedCb == null)
                {
                    m_OnFrameCaptureCompletedCb = new TOnFrameCaptureCompletedCb(OnFrameCaptureCompletedCb);
                }
                _SetOnFrameCaptureCompleted(m_VideoGrabber, m_OnFrameCaptureCompletedCb);
            }
            remove
            {
                _OnFrameCaptureCompleted -= value;
                if (_OnFrameCaptureCompleted == null) _SetOnFrameCaptureCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This registration is independent of OnFrameOverlayUsingDIB. Subscribing to one does not
        /// register the other with the engine.
        /// </summary>
        public event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC
        {
            add
            {
                _OnFrameOverlayUsingDC += value;
                if (m_OnFrameOverlayUsingDCCb == null)
                {
                    m_OnFrameOverlayUsingDCCb = new TOnFrameOverlayUsingDCCb(OnFrameOverlayUsingDCCb);
                }
                _SetOnFrameOverlayUsingDC(m_VideoGrabber, m_OnFrameOverlayUsingDCCb);
            }
            remove
            {
                _OnFrameOverlayUsingDC -= value;
                if (_OnFrameOverlayUsingDC == null) _SetOnFrameOverlayUsingDC(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The DIB variant keeps its own backing list, callback field and setter, apart from the DC
        /// variant above.
        /// </summary>
        public event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB
        {
            add
            {
                _OnFrameOverlayUsingDIB += value;
                if (m_OnFrameOverlayUsingDIBCb == null)
                {
                    m_OnFrameOverlayUsingDIBCb = new TOnFrameOverlayUsingDIBCb(OnFrameOverlayUsingDIBCb);
                }
                _SetOnFrameOverlayUsingDIB(m_VideoGrabber, m_OnFrameOverlayUsingDIBCb);
            }
            remove
            {
                _OnFrameOverlayUsingDIB -= value;
                if (_OnFrameOverlayUsingDIB == null) _SetOnFrameOverlayUsingDIB(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnFrameProgress and OnFrameProgress2 register separate callbacks. A caller that needs
        /// both must subscribe to each.
        /// </summary>
        public event OnFrameProgressEventHandler OnFrameProgress
        {
            add
            {
                _OnFrameProgress += value;
                if (m_OnFrameProgressCb == null)
                {
                    m_OnFrameProgressCb = new TOnFrameProgressCb(OnFrameProgressCb);
                }
                _SetOnFrameProgress(m_VideoGrabber, m_OnFrameProgressCb);
            }
            remove
            {
                _OnFrameProgress -= value;
                if (_OnFrameProgress == null) _SetOnFrameProgress(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// It has its own delegate types, TOnFrameProgress2Cb and OnFrameProgress2EventHandler,
        /// distinct from OnFrameProgress.
        /// </summary>
        public event OnFrameProgress2EventHandler OnFrameProgress2
        {
            add
            {
                _OnFrameProgress2 += value;
                if (m_OnFrameProgress2Cb == null)
                {
                    m_OnFrameProgress2Cb = new TOnFrameProgress2Cb(OnFrameProgress2Cb);
                }
                _SetOnFrameProgress2(m_VideoGrabber, m_OnFrameProgress2Cb);
            }
            remove
            {
                _OnFrameProgress2 -= value;
                if (_OnFrameProgress2 == null) _SetOnFrameProgress2(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers get only this instance and an EventArgs, since the type is the standard
        /// EventHandler.
        /// </summary>
        public event EventHandler OnGraphBuilt
        {
            add
            {
                _OnGraphBuilt += value;
                if (m_OnGraphBuiltCb == null)
                {
                    m_OnGraphBuiltCb = new TOnGraphBuiltCb(OnGraphBuiltCb);
                }
                _SetOnGraphBuilt(m_VideoGrabber, m_OnGraphBuiltCb);
            }
            remove
            {
                _OnGraphBuilt -= value;
                // After the last handler leaves, the field m_OnGraphBuiltCb still holds the
                // delegate. A later add reuses it instead of building a new one.
                if (_OnGraphBuilt == null) _SetOnGraphBuilt(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Each add calls _SetOnInactive again, even when the engine already holds this same
        /// callback.
        /// </summary>
        public event EventHandler OnInactive
        {
            add
            {
                _OnInactive += value;
                if (m_OnInactiveCb == null)
                {
                    m_OnInactiveCb = new TOnInactiveCb(OnInactiveCb);
                }
                _SetOnInactive(m_VideoGrabber, m_OnInactiveCb);
            }
            remove
            {
                _OnInactive -= value;
                if (_OnInactive == null) _SetOnInactive(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The type is a plain EventHandler, so subscribers learn only that the engine raised it,
        /// not any details.
        /// </summary>
        public event EventHandler OnLastCommandCompleted
        {
            add
            {
                _OnLastCommandCompleted += value;
                if (m_OnLastCommandCompletedCb == null)
                {
                    m_OnLastCommandCompletedCb = new TOnLastCommandCompletedCb(OnLastCommandCompletedCb);
                }
                _SetOnLastCommandCompleted(m_VideoGrabber, m_OnLastCommandCompletedCb);
            }
            remove
            {
                _OnLastCommandCompleted -= value;
                if (_OnLastCommandCompleted == null) _SetOnLastCommandCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The engine gets a callback only while at least one handler is subscribed. With none,
        /// _SetOnLog has last been given null.
        /// </summary>
        public event OnLogEventHandler OnLog
        {
            add
            {
                _OnLog += value;
                if (m_OnLogCb == null)
                {
                    m_OnLogCb = new TOnLogCb(OnLogCb);
                }
                _SetOnLog(m_VideoGrabber, m_OnLogCb);
            }
            remove
            {
                _OnLog -= value;
                if (_OnLog == null) _SetOnLog(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This is independent of OnMotionNotDetected: each has its own list, callback field and
        /// engine registration.
        /// </summary>
        public event OnMotionDetectedEventHandler OnMotionDetected
        {
            add
            {
                _OnMotionDetected += value;
                if (m_OnMotionDetectedCb == null)
                {
                    m_OnMotionDetectedCb = new TOnMotionDetectedCb(OnMotionDetectedCb);
                }
                _SetOnMotionDetected(m_VideoGrabber, m_OnMotionDetectedCb);
            }
            remove
            {
                _OnMotionDetected -= value;
                if (_OnMotionDetected == null) _SetOnMotionDetected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The counterpart of OnMotionDetected. It must be subscribed on its own to receive its
        /// notifications.
        /// </summary>
        public event OnMotionNotDetectedEventHandler OnMotionNotDetected
        {
            add
            {
                _OnMotionNotDetected += value;
                if (m_OnMotionNotDetectedCb == null)
                {
                    m_OnMotionNotDetectedCb = new TOnMotionNotDetectedCb(OnMotionNotDetectedCb);
                }
                _SetOnMotionNotDetected(m_VideoGrabber, m_OnMotionNotDetectedCb);
            }
            remove
            {
                _OnMotionNotDetected -= value;
                if (_OnMotionNotDetected == null) _SetOnMotionNotDetected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnMouseWheelEventHandler is the public form, and TOnMouseWheelCb wrapping OnMouseWheelCb
        /// is what the engine calls.
        /// </summary>
        public event OnMouseWheelEventHandler OnMouseWheel
        {
            add
            {
                _OnMouseWheel += value;
                if (m_OnMouseWheelCb == null)
                {
                    m_OnMouseWheelCb = new TOnMouseWheelCb(OnMouseWheelCb);
                }
                _SetOnMouseWheel(m_VideoGrabber, m_OnMouseWheelCb);
            }
            remove
            {
                _OnMouseWheel -= value;
                if (_OnMouseWheel == null) _SetOnMouseWheel(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers receive only this instance and an EventArgs.
        /// </summary>
        public event EventHandler OnNoVideoDevices
        {
            add
            {
                _OnNoVideoDevices += value;
                if (m_OnNoVideoDevicesCb == null)
                {
                    m_OnNoVideoDevicesCb = new TOnNoVideoDevicesCb(OnNoVideoDevicesCb);
                }
                _SetOnNoVideoDevices(m_VideoGrabber, m_OnNoVideoDevicesCb);
            }
            remove
            {
                _OnNoVideoDevices -= value;
                if (_OnNoVideoDevices == null) _SetOnNoVideoDevices(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This follows the same add/remove pattern as the other events. The buffering data arrives
        /// through OnPlayerBufferingDataEventHandler's args, built in OnPlayerBufferingDataCb.
        /// </summary>
        public event OnPlayerBufferingDataEventHandler OnPlayerBufferingData
        {
            add
            {
                _OnPlayerBufferingData += value;
                if (m_OnPlayerBufferingDataCb == null)
                {
                    m_OnPlayerBufferingDataCb = new TOnPlayerBufferingDataCb(OnPlayerBufferingDataCb);
                }
                _SetOnPlayerBufferingData(m_VideoGrabber, m_OnPlayerBufferingDataCb);
            }
            remove
            {
                _OnPlayerBufferingData -= value;
                if (_OnPlayerBufferingData == null) _SetOnPlayerBufferingData(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnPlayerEndOfPlaylist, OnPlayerEndOfStream and OnPlayerOpened are separate EventHandler
        /// events, each with its own engine registration.
        /// </summary>
        public event EventHandler OnPlayerEndOfPlaylist
        {
            add
            {
                _OnPlayerEndOfPlaylist += value;
                if (m_OnPlayerEndOfPlaylistCb == null)
                {
                    m_OnPlayerEndOfPlaylistCb = new TOnPlayerEndOfPlaylistCb(OnPlayerEndOfPlaylistCb);
                }
                _SetOnPlayerEndOfPlaylist(m_VideoGrabber, m_OnPlayerEndOfPlaylistCb);
            }
            remove
            {
                _OnPlayerEndOfPlaylist -= value;
                if (_OnPlayerEndOfPlaylist == null) _SetOnPlayerEndOfPlaylist(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The last remove hands null to _SetOnPlayerEndOfStream, so the engine stops calling into
        /// this object for this notification.
        /// </summary>
        public event EventHandler OnPlayerEndOfStream
        {
            add
            {
                _OnPlayerEndOfStream += value;
                if (m_OnPlayerEndOfStreamCb == null)
                {
                    m_OnPlayerEndOfStreamCb = new TOnPlayerEndOfStreamCb(OnPlayerEndOfStreamCb);
                }
                _SetOnPlayerEndOfStream(m_VideoGrabber, m_OnPlayerEndOfStreamCb);
            }
            remove
            {
                _OnPlayerEndOfStream -= value;
                if (_OnPlayerEndOfStream == null) _SetOnPlayerEndOfStream(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Subscribing registers m_OnPlayerOpenedCb with the engine immediately, not at the next
        /// use of the player.
        /// </summary>
        public event EventHandler OnPlayerOpened
        {
            add
            {
                _OnPlayerOpened += value;
                if (m_OnPlayerOpenedCb == null)
                {
                    m_OnPlayerOpenedCb = new TOnPlayerOpenedCb(OnPlayerOpenedCb);
                }
                _SetOnPlayerOpened(m_VideoGrabber, m_OnPlayerOpenedCb);
            }
            remove
            {
                _OnPlayerOpened -= value;
                if (_OnPlayerOpened == null) _SetOnPlayerOpened(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Unlike the neighbouring player events, this one has its own handler type, so handlers
        /// receive state data instead of a bare EventArgs.
        /// </summary>
        public event OnPlayerStateChangedEventHandler OnPlayerStateChanged
        {
            add
            {
                _OnPlayerStateChanged += value;
                if (m_OnPlayerStateChangedCb == null)
                {
                    m_OnPlayerStateChangedCb = new TOnPlayerStateChangedCb(OnPlayerStateChangedCb);
                }
                _SetOnPlayerStateChanged(m_VideoGrabber, m_OnPlayerStateChangedCb);
            }
            remove
            {
                _OnPlayerStateChanged -= value;
                if (_OnPlayerStateChanged == null) _SetOnPlayerStateChanged(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers take the engine's data through OnPlayerUpdateTrackbarPositionEventHandler's
        /// args. The pairing of field, callback and setter follows the same pattern as every other
        /// event here.
        /// </summary>
        public event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition
        {
            add
            {
                _OnPlayerUpdateTrackbarPosition += value;
                if (m_OnPlayerUpdateTrackbarPositionCb == null)
                {
                    m_OnPlayerUpdateTrackbarPositionCb = new TOnPlayerUpdateTrackbarPositionCb(OnPlayerUpdateTrackbarPositionCb);
                }
                _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, m_OnPlayerUpdateTrackbarPositionCb);
            }
            remove
            {
                _OnPlayerUpdateTrackbarPosition -= value;
                if (_OnPlayerUpdateTrackbarPosition == null) _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers receive only this instance and an EventArgs.
        /// </summary>
        public event EventHandler OnPreviewStarted
        {
            add
            {
                _OnPreviewStarted += value;
                if (m_OnPreviewStartedCb == null)
                {
                    m_OnPreviewStartedCb = new TOnPreviewStartedCb(OnPreviewStartedCb);
                }
                _SetOnPreviewStarted(m_VideoGrabber, m_OnPreviewStartedCb);
            }
            remove
            {
                _OnPreviewStarted -= value;
                if (_OnPreviewStarted == null) _SetOnPreviewStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnRawAudioSample and OnRawVideoSample are registered separately. Subscribing to one
        /// leaves the other's engine callback unset.
        /// </summary>
        public event OnRawAudioSampleEventHandler OnRawAudioSample
        {
            add
            {
                _OnRawAudioSample += value;
                if (m_OnRawAudioSampleCb == null)
                {
                    m_OnRawAudioSampleCb = new TOnRawAudioSampleCb(OnRawAudioSampleCb);
                }
                _SetOnRawAudioSample(m_VideoGrabber, m_OnRawAudioSampleCb);
            }
            remove
            {
                _OnRawAudioSample -= value;
                if (_OnRawAudioSample == null) _SetOnRawAudioSample(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The callback delegate is created on the first add and kept in m_OnRawVideoSampleCb for
        /// all later registrations.
        /// </summary>
        public event OnRawVideoSampleEventHandler OnRawVideoSample
        {
            add
            {
                _OnRawVideoSample += value;
                if (m_OnRawVideoSampleCb == null)
                {
                    m_OnRawVideoSampleCb = new TOnRawVideoSampleCb(OnRawVideoSampleCb);
                }
                _SetOnRawVideoSample(m_VideoGrabber, m_OnRawVideoSampleCb);
            }
            remove
            {
                _OnRawVideoSample -= value;
                if (_OnRawVideoSample == null) _SetOnRawVideoSample(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// It has its own args type, unlike OnRecordingPaused and OnRecordingReadyToStart below,
        /// which are plain EventHandler events.
        /// </summary>
        public event OnRecordingCompletedEventHandler OnRecordingCompleted
        {
            add
            {
                _OnRecordingCompleted += value;
                if (m_OnRecordingCompletedCb == null)
                {
                    m_OnRecordingCompletedCb = new TOnRecordingCompletedCb(OnRecordingCompletedCb);
                }
                _SetOnRecordingCompleted(m_VideoGrabber, m_OnRecordingCompletedCb);
            }
            remove
            {
                _OnRecordingCompleted -= value;
                if (_OnRecordingCompleted == null) _SetOnRecordingCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers get only this instance and an EventArgs.
        /// </summary>
        public event EventHandler OnRecordingPaused
        {
            add
            {
                _OnRecordingPaused += value;
                if (m_OnRecordingPausedCb == null)
                {
                    m_OnRecordingPausedCb = new TOnRecordingPausedCb(OnRecordingPausedCb);
                }
                _SetOnRecordingPaused(m_VideoGrabber, m_OnRecordingPausedCb);
            }
            remove
            {
                _OnRecordingPaused -= value;
                if (_OnRecordingPaused == null) _SetOnRecordingPaused(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This is a separate engine registration from OnRecordingStarted; subscribing here does
        /// not raise or register that one.
        /// </summary>
        public event EventHandler OnRecordingReadyToStart
        {
            add
            {
                _OnRecordingReadyToStart += value;
                if (m_OnRecordingReadyToStartCb == null)
                {
                    m_OnRecordingReadyToStartCb = new TOnRecordingReadyToStartCb(OnRecordingReadyToStartCb);
                }
                _SetOnRecordingReadyToStart(m_VideoGrabber, m_OnRecordingReadyToStartCb);
            }
            remove
            {
                _OnRecordingReadyToStart -= value;
                if (_OnRecordingReadyToStart == null) _SetOnRecordingReadyToStart(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The handler type OnRecordingStartedEventHandler carries data, while the engine side uses
        /// TOnRecordingStartedCb wrapping OnRecordingStartedCb.
        /// </summary>
        public event OnRecordingStartedEventHandler OnRecordingStarted
        {
            add
            {
                _OnRecordingStarted += value;
                if (m_OnRecordingStartedCb == null)
                {
                    m_OnRecordingStartedCb = new TOnRecordingStartedCb(OnRecordingStartedCb);
                }
                _SetOnRecordingStarted(m_VideoGrabber, m_OnRecordingStartedCb);
            }
            remove
            {
                _OnRecordingStarted -= value;
                if (_OnRecordingStarted == null) _SetOnRecordingStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnReencodingStarted, OnReencodingProgress and OnReencodingCompleted are three
        /// independent subscriptions. Each is registered and cleared by its own _Set… call.
        /// </summary>
        public event OnReencodingCompletedEventHandler OnReencodingCompleted
        {
            add
            {
                _OnReencodingCompleted += value;
                if (m_OnReencodingCompletedCb == null)
                {
                    m_OnReencodingCompletedCb = new TOnReencodingCompletedCb(OnReencodingCompletedCb);
                }
                _SetOnReencodingCompleted(m_VideoGrabber, m_OnReencodingCompletedCb);
            }
            remove
            {
                _OnReencodingCompleted -= value;
                if (_OnReencodingCompleted == null) _SetOnReencodingCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The engine holds a callback here only while the list is non-null. The last remove clears
        /// it with null.
        /// </summary>
        public event OnReencodingProgressEventHandler OnReencodingProgress
        {
            add
            {
                _OnReencodingProgress += value;
                if (m_OnReencodingProgressCb == null)
                {
                    m_OnReencodingProgressCb = new TOnReencodingProgressCb(OnReencodingProgressCb);
                }
                _SetOnReencodingProgress(m_VideoGrabber, m_OnReencodingProgressCb);
            }
            remove
            {
                _OnReencodingProgress -= value;
                if (_OnReencodingProgress == null) _SetOnReencodingProgress(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The same triple is used throughout: backing list _OnReencodingStarted, kept delegate
        /// m_OnReencodingStartedCb, and setter _SetOnReencodingStarted.
        /// </summary>
        public event OnReencodingStartedEventHandler OnReencodingStarted
        {
            add
            {
                _OnReencodingStarted += value;
                if (m_OnReencodingStartedCb == null)
                {
                    m_OnReencodingStartedCb = new TOnReencodingStartedCb(OnReencodingStartedCb);
                }
                _SetOnReencodingStarted(m_VideoGrabber, m_OnReencodingStartedCb);
            }
            remove
            {
                _OnReencodingStarted -= value;
                if (_OnReencodingStarted == null) _SetOnReencodingStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers receive only this instance and an EventArgs.
        /// </summary>
        public event EventHandler OnReinitializing
        {
            add
            {
                _OnReinitializing += value;
                if (m_OnReinitializingCb == null)
                {
                    m_OnReinitializingCb = new TOnReinitializingCb(OnReinitializingCb);
                }
                _SetOnReinitializing(m_VideoGrabber, m_OnReinitializingCb);
            }
            remove
            {
                _OnReinitializing -= value;
                if (_OnReinitializing == null) _SetOnReinitializing(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnResizeVideoEventHandler is what callers subscribe with, and TOnResizeVideoCb wrapping
        /// OnResizeVideoCb is what the engine receives.
        /// </summary>
        public event OnResizeVideoEventHandler OnResizeVideo
        {
            add
            {
                _OnResizeVideo += value;
                if (m_OnResizeVideoCb == null)
                {
                    m_OnResizeVideoCb = new TOnResizeVideoCb(OnResizeVideoCb);
                }
                _SetOnResizeVideo(m_VideoGrabber, m_OnResizeVideoCb);
            }
            remove
            {
                _OnResizeVideo -= value;
                if (_OnResizeVideo == null) _SetOnResizeVideo(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// This follows the add/remove pattern shared by all events in this file; only the last
        /// removal clears the engine callback.
        /// </summary>
        public event OnTextOverlayScrollingCompletedEventHandler OnTextOverlayScrollingCompleted
        {
            add
            {
                _OnTextOverlayScrollingCompleted += value;
                if (m_OnTextOverlayScrollingCompletedCb == null)
                {
                    m_OnTextOverlayScrollingCompletedCb = new TOnTextOverlayScrollingCompletedCb(OnTextOverlayScrollingCompletedCb);
                }
                _SetOnTextOverlayScrollingCompleted(m_VideoGrabber, m_OnTextOverlayScrollingCompletedCb);
            }
            remove
            {
                _OnTextOverlayScrollingCompleted -= value;
                if (_OnTextOverlayScrollingCompleted == null) _SetOnTextOverlayScrollingCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers get args built in OnThirdPartyFilterConnectedCb, registered with the engine
        /// through _SetOnThirdPartyFilterConnected.
        /// </summary>
        public event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected
        {
            add
            {
                _OnThirdPartyFilterConnected += value;
                if (m_OnThirdPartyFilterConnectedCb == null)
                {
                    m_OnThirdPartyFilterConnectedCb = new TOnThirdPartyFilterConnectedCb(OnThirdPartyFilterConnectedCb);
                }
                _SetOnThirdPartyFilterConnected(m_VideoGrabber, m_OnThirdPartyFilterConnectedCb);
            }
            remove
            {
                _OnThirdPartyFilterConnected -= value;
                if (_OnThirdPartyFilterConnected == null) _SetOnThirdPartyFilterConnected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// OnTVChannelScanCompleted is a plain EventHandler, while OnTVChannelScanStarted below
        /// carries its own args type.
        /// </summary>
        public event EventHandler OnTVChannelScanCompleted
        {
            add
            {
                _OnTVChannelScanCompleted += value;
                if (m_OnTVChannelScanCompletedCb == null)
                {
                    m_OnTVChannelScanCompletedCb = new TOnTVChannelScanCompletedCb(OnTVChannelScanCompletedCb);
                }
                _SetOnTVChannelScanCompleted(m_VideoGrabber, m_OnTVChannelScanCompletedCb);
            }
            remove
            {
                _OnTVChannelScanCompleted -= value;
                if (_OnTVChannelScanCompleted == null) _SetOnTVChannelScanCompleted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// It is registered independently of the scan-completed event above.
        /// </summary>
        public event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted
        {
            add
            {
                _OnTVChannelScanStarted += value;
                if (m_OnTVChannelScanStartedCb == null)
                {
                    m_OnTVChannelScanStartedCb = new TOnTVChannelScanStartedCb(OnTVChannelScanStartedCb);
                }
                _SetOnTVChannelScanStarted(m_VideoGrabber, m_OnTVChannelScanStartedCb);
            }
            remove
            {
                _OnTVChannelScanStarted -= value;
                if (_OnTVChannelScanStarted == null) _SetOnTVChannelScanStarted(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Each add re-registers the same m_OnTVChannelSelectedCb instance with the engine.
        /// </summary>
        public event OnTVChannelSelectedEventHandler OnTVChannelSelected
        {
            add
            {
                _OnTVChannelSelected += value;
                if (m_OnTVChannelSelectedCb == null)
                {
                    m_OnTVChannelSelectedCb = new TOnTVChannelSelectedCb(OnTVChannelSelectedCb);
                }
                _SetOnTVChannelSelected(m_VideoGrabber, m_OnTVChannelSelectedCb);
            }
            remove
            {
                _OnTVChannelSelected -= value;
                if (_OnTVChannelSelected == null) _SetOnTVChannelSelected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers receive OnVideoCompressionSettingsEventHandler args, built in
        /// OnVideoCompressionSettingsCb.
        /// </summary>
        public event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings
        {
            add
            {
                _OnVideoCompressionSettings += value;
                if (m_OnVideoCompressionSettingsCb == null)
                {
                    m_OnVideoCompressionSettingsCb = new TOnVideoCompressionSettingsCb(OnVideoCompressionSettingsCb);
                }
                _SetOnVideoCompressionSettings(m_VideoGrabber, m_OnVideoCompressionSettingsCb);
            }
            remove
            {
                _OnVideoCompressionSettings -= value;
                if (_OnVideoCompressionSettings == null) _SetOnVideoCompressionSettings(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// Handlers receive only this instance and an EventArgs, as in OnAudioDeviceSelectedCb
        /// below.
        /// </summary>
        public event EventHandler OnVideoDeviceSelected
        {
            add
            {
                _OnVideoDeviceSelected += value;
                if (m_OnVideoDeviceSelectedCb == null)
                {
                    m_OnVideoDeviceSelectedCb = new TOnVideoDeviceSelectedCb(OnVideoDeviceSelectedCb);
                }
                _SetOnVideoDeviceSelected(m_VideoGrabber, m_OnVideoDeviceSelectedCb);
            }
            remove
            {
                _OnVideoDeviceSelected -= value;
                if (_OnVideoDeviceSelected == null) _SetOnVideoDeviceSelected(m_VideoGrabber, null);
            }
        }
        /// <summary>
        /// The engine calls OnVideoFromBitmapsNextFrameNeededCb only while at least one handler is
        /// subscribed here.
        /// </summary>
        public event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded
        {
            add
            {
                _OnVideoFromBitmapsNextFrameNeeded += value;
                if (m_OnVideoFromBitmapsNextFrameNeededCb == null)
                {
                    m_OnVideoFromBitmapsNextFrameNeededCb = new TOnVideoFromBitmapsNextFrameNeededCb(OnVideoFromBitmapsNextFrameNeededCb);
                }
                _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, m_OnVideoFromBitmapsNextFrameNeededCb);
            }
            remove
            {
                _OnVideoFromBitmapsNextFrameNeeded -= value;
                if (_OnVideoFromBitmapsNextFrameNeeded == null) _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, null);
            }
        }

        /// <summary>
        /// Both engine ids are dropped, so handlers get this instance and a fresh empty EventArgs
        /// and cannot tell which Sender fired.
        /// </summary>
        private void OnAudioDeviceSelectedCb(int Object, int Sender)
        {
            if (this._OnAudioDeviceSelected != null)
            {
                EventArgs e = new EventArgs();
                this._OnAudioDeviceSelected(this, e);
            }
        }
        /// <summary>
        /// The four level readings are copied one-to-one into the args. No conversion between
        /// percent and decibel values is done here, so each pair reaches handlers exactly as the
        /// engine sent it.
        /// </summary>
        private void OnAudioPeakCb(int Object, int Sender, double Left_Percent, double Left_DB, double Right_Percent, double Right_DB)
        {
            if (this._OnAudioPeak != null)
            {
                TOnAudioPeakEventArgs e = new TOnAudioPeakEventArgs();
                e.sender = Sender;
                e.left_Percent = Left_Percent;
                e.left_DB = Left_DB;
                e.right_Percent = Right_Percent;
                e.right_DB = Right_DB;
                this._OnAudioPeak(this, e);
            }
        }
        /// <summary>
        /// The credentials make a round trip. Username and Password are preloaded into the args,
        /// handlers may overwrite them, and the final values are written back to the ref parameters
        /// for the engine.
        /// </summary>
        private void OnAuthenticationNeededCb(int Object, int Sender, TAuthenticationType AuthenticationType, string Realm, string Server, ref string Username, ref string Password)
        {
            if (this._OnAuthenticationNeeded != null)
            {
                TOnAuthenticationNeededEventArgs e = new TOnAuthenticationNeededEventArgs();
                e.sender = Sender;
                e.authenticationType = AuthenticationType;
                e.realm = Realm;
                e.server = Server;
                e.username = Username;
                e.password = Password;
                this._OnAuthenticationNeeded(this, e);
                // Copy-back runs only inside the if, after every handler has finished. With no
                // subscriber, the ref strings stay exactly as the engine passed them.
                Username = e.username;
                Password = e.password;
            }
        }
        /// <summary>
        /// FileName and Frames are only reported, while FrameRate and Duration can be changed. For
        /// example, if the engine passes 25.0 and 1000 and a handler sets frameRate to 30, then 30
        /// and 1000 go back.
        /// </summary>
        private void OnAVIDurationUpdatedCb(int Object, int Sender, string FileName, UInt32 Frames, ref double FrameRate, ref Int64 Duration)
        {
            if (this._OnAVIDurationUpdated != null)
            {
                TOnAVIDurationUpdatedEventArgs e = new TOnAVIDurationUpdatedEventArgs();
                e.sender = Sender;
                e.fileName = FileName;
                e.frames = Frames;
                e.frameRate = FrameRate;
                e.duration = Duration;
                this._OnAVIDurationUpdated(this, e);
                FrameRate = e.frameRate;
                Duration = e.duration;
            }
        }
        /// <summary>
        /// Sender is not forwarded, so handlers get this instance and an empty EventArgs.
        /// </summary>
        private void OnBacktimedFramesCountReachedCb(int Object, int Sender)
        {
            if (this._OnBacktimedFramesCountReached != null)
            {
                EventArgs e = new EventArgs();
                this._OnBacktimedFramesCountReached(this, e);
            }
        }
        /// <summary>
        /// Uses TOnProgressCommentedEventArgs, which adds a comment to the usual progress fields.
        /// Percent is taken from the engine, not computed from Position and Duration: 40 with 400
        /// and 1000 is passed as given, and nothing checks that they agree.
        /// </summary>
        private void OnBitmapsLoadingProgressCb(int Object, int Sender, int Percent, long Position, long Duration, string Comment)
        {
            if (this._OnBitmapsLoadingProgress != null)
            {
                TOnProgressCommentedEventArgs e = new TOnProgressCommentedEventArgs();
                e.sender = Sender;
                e.percent = Percent;
                e.position = Position;
                e.duration = Duration;
                e.comment = Comment;
                this._OnBitmapsLoadingProgress(this, e);
            }
        }
        /// <summary>
        /// One event covers both directions: Connected tells handlers whether ClientInfo describes
        /// a connection or a disconnection.
        /// </summary>
        private void OnClientConnectionCb(int Object, int Sender, bool Connected, string ClientInfo)
        {
            if (this._OnClientConnection != null)
            {
                TOnClientConnectionEventArgs e = new TOnClientConnectionEventArgs();
                e.sender = Sender;
                e.connected = Connected;
                e.clientInfo = ClientInfo;
                this._OnClientConnection(this, e);
            }
        }
        /// <summary>
        /// The color key reaches handlers as the engine's int, with no conversion to a Color.
        /// </summary>
        private void OnColorKeyChangeCb(int Object, int Sender, int ColorKey)
        {
            if (this._OnColorKeyChange != null)
            {
                TOnColorKeyChangeEventArgs e = new TOnColorKeyChangeEventArgs();
                e.sender = Sender;
                e.colorKey = ColorKey;
                this._OnColorKeyChange(this, e);
            }
        }
        /// <summary>
        /// It shares TOnSourceFileToDestFileCompletedEventArgs with other file-to-file operations.
        /// Success is the only outcome field, so handlers must judge failure from it.
        /// </summary>
        private void OnCopyPreallocDataCompletedCb(int Object, int Sender, string SourceFile, string DestFile, bool Success)
        {
            if (this._OnCopyPreallocDataCompleted != null)
            {
                TOnSourceFileToDestFileCompletedEventArgs e = new TOnSourceFileToDestFileCompletedEventArgs();
                e.sender = Sender;
                e.sourceFile = SourceFile;
                e.destFile = DestFile;
                e.success = Success;
                this._OnCopyPreallocDataCompleted(this, e);
            }
        }
        /// <summary>
        /// Int64 and long are the same type, so these args match OnCreatePreallocFileProgressCb's
        /// exactly.
        /// </summary>
        private void OnCopyPreallocDataProgressCb(int Object, int Sender, int Percent, Int64 Position, Int64 Duration)
        {
            if (this._OnCopyPreallocDataProgress != null)
            {
                TOnProgressEventArgs e = new TOnProgressEventArgs();
                e.sender = Sender;
                e.percent = Percent;
                e.position = Position;
                e.duration = Duration;
                this._OnCopyPreallocDataProgress(this, e);
            }
        }
        /// <summary>
        /// The started notification carries both paths but no progress figures, which arrive
        /// through OnCopyPreallocDataProgressCb.
        /// </summary>
        private void OnCopyPreallocDataStartedCb(int Object, int Sender, string SourceFile, string DestFile)
        {
            if (this._OnCopyPreallocDataStarted != null)
            {
                TOnSourceFileToDestFileStartedEventArgs e = new TOnSourceFileToDestFileStartedEventArgs();
                e.sender = Sender;
                e.sourceFile = SourceFile;
                e.destFile = DestFile;
                this._OnCopyPreallocDataStarted(this, e);
            }
        }
        /// <summary>
        /// The success flag is passed through unchanged; nothing here acts on a failure beyond
        /// reporting it.
        /// </summary>
        private void OnCreatePreallocFileCompletedCb(int Object, int Sender, string FileName, bool Success)
        {
            if (this._OnCreatePreallocFileCompleted != null)
            {
                TOnCreatePreallocatedFileCompletedEventArgs e = new TOnCreatePreallocatedFileCompletedEventArgs();
                e.sender = Sender;
                e.fileName = FileName;
                e.success = Success;
                this._OnCreatePreallocFileCompleted(this, e);
            }
        }
        /// <summary>
        /// It reuses TOnProgressEventArgs, the same args type as the copy-progress callback above,
        /// filled field for field.
        /// </summary>
        private void OnCreatePreallocFileProgressCb(int Object, int Sender, int Percent, long Position, long Duration)
        {
            if (this._OnCreatePreallocFileProgress != null)
            {
                TOnProgressEventArgs e = new TOnProgressEventArgs();
                e.sender = Sender;
                e.percent = Percent;
                e.position = Position;
                e.duration = Duration;
                this._OnCreatePreallocFileProgress(this, e);
            }
        }
        /// <summary>
        /// Only the file name is reported; TOnFileNotificationEventArgs carries no path pair or
        /// progress.
        /// </summary>
        private void OnCreatePreallocFileStartedCb(int Object, int Sender, string FileName)
        {
            if (this._OnCreatePreallocFileStarted != null)
            {
                TOnFileNotificationEventArgs e = new TOnFileNotificationEventArgs();
                e.sender = Sender;
                e.fileName = FileName;                
                this._OnCreatePreallocFileStarted(this, e);
            }
        }
        /// <summary>
        /// Handlers receive only this instance and an empty EventArgs; the engine's Sender is
        /// discarded.
        /// </summary>
        private void OnDblClickCb(int Object, int Sender)
        {
            if (this._OnDblClick != null)
            {
                EventArgs e = new EventArgs();
                this._OnDblClick(this, e);
            }
        }
        /// <summary>
        /// Two flags give four cases. For example, IsDeviceArrival false with IsVideoDevice true
        /// describes a video device going away, identified by DeviceName and DeviceIndex.
        /// </summary>
        private void OnDeviceArrivalOrRemovalCb(int Object, int Sender, bool IsDeviceArrival, bool IsVideoDevice, string DeviceName, int DeviceIndex)
        {
            if (this._OnDeviceArrivalOrRemoval != null)
            {
                TOnDeviceArrivalOrRemovalEventArgs e = new TOnDeviceArrivalOrRemovalEventArgs();
                e.sender = Sender;
                e.isDeviceArrival = IsDeviceArrival;
                e.isVideoDevice = IsVideoDevice;
                e.deviceName = DeviceName;
                e.deviceIndex = DeviceIndex;
                this._OnDeviceArrivalOrRemoval(this, e);
            }
        }
        /// <summary>
        /// It is raised with an empty EventArgs, so handlers learn nothing about which device was
        /// lost beyond the event itself.
        /// </summary>
        private void OnDeviceLostCb(int Object, int Sender)
        {
            if (this._OnDeviceLost != null)
            {
                EventArgs e = new EventArgs();
                this._OnDeviceLost(this, e);
            }
        }
        /// <summary>
        /// The URL, host name and port arrive separately, and the URL is not parsed here to fill
        /// the other two.
        /// </summary>
        private void OnDirectNetworkStreamingHostUrlCb(int Object, int Sender, string HostUrl, string HostName, int HostPort)
        {
            if (this._OnDirectNetworkStreamingHostUrl != null)
            {
                TOnDirectNetworkStreamingHostUrlEventArgs e = new TOnDirectNetworkStreamingHostUrlEventArgs();
                e.sender = Sender;
                e.hostUrl = HostUrl;
                e.hostName = HostName;
                e.hostPort = HostPort;
                this._OnDirectNetworkStreamingHostUrl(this, e);
            }
        }
        /// <summary>
        /// Handlers get only this instance and an EventArgs; the engine ids are not passed on.
        /// </summary>
        private void OnDiskFullCb(int Object, int Sender)
        {
            if (this._OnDiskFull != null)
            {
                EventArgs e = new EventArgs();
                this._OnDiskFull(this, e);
            }
        }
        /// <summary>
        /// It is reached only while OnDVCommandCompleted above has registered it. The state value
        /// and label are copied unchanged.
        /// </summary>
        private void OnDVCommandCompletedCb(int Object, int Sender, int NewStateValue, string NewStateLabel)
        {
            if (this._OnDVCommandCompleted != null)
            {
                TOnDVCommandCompletedEventArgs e = new TOnDVCommandCompletedEventArgs();
                e.sender = Sender;
                e.newStateValue = NewStateValue;
                e.newStateLabel = NewStateLabel;
                this._OnDVCommandCompleted(this, e);
            }
        }
        /// <summary>
        /// The engine's current DeliverNewFrame is the default. Handlers may change it, and the
        /// final value is written back for the engine to act on.
        /// </summary>
        private void OnDVDiscontinuityCb(int Object, int Sender, ref bool DeliverNewFrame)
        {
            if (this._OnDVDiscontinuity != null)
            {
                TOnDVDiscontinuityEventArgs e = new TOnDVDiscontinuityEventArgs();
                e.sender = Sender;
                e.deliverNewFrame = DeliverNewFrame;
                this._OnDVDiscontinuity(this, e);
                DeliverNewFrame = e.deliverNewFrame;
            }
        }
        /// <summary>
        /// WindowHandle stays an int; nothing here converts it to an IntPtr.
        /// </summary>
        private void OnEnumerateWindowsCb(int Object, int Sender, int WindowHandle, string WindowName, string WindowClass)
        {
            if (this._OnEnumerateWindows != null)
            {
                TOnEnumerateWindowsEventArgs e = new TOnEnumerateWindowsEventArgs();
                e.sender = Sender;
                e.windowHandle = WindowHandle;
                e.windowName = WindowName;
                e.windowClass = WindowClass;
                this._OnEnumerateWindows(this, e);
            }
        }
        /// <summary>
        /// All handlers share one args object, so each sees the rejectFilter left by the one before
        /// it. The last writer decides what the engine receives: if A sets it true and B sets it
        /// false, the filter is not rejected.
        /// </summary>
        private void OnFilterSelectedCb(int Object, int Sender, string FilterName, ref bool RejectFilter)
        {
            if (this._OnFilterSelected != null)
            {
                TOnFilterSelectedEventArgs e = new TOnFilterSelectedEventArgs();
                e.sender = Sender;
                e.filterName = FilterName;
                e.rejectFilter = RejectFilter;
                this._OnFilterSelected(this, e);
                RejectFilter = e.rejectFilter;
            }
        }


    }//class
}//namespace
