/*
 * Connects notifications from the native grabber held in m_VideoGrabber to ordinary .NET events on
 * this UserControl. Each event uses two fields. m_X is a multicast delegate that holds the
 * subscribers. m_XCb is a wrapper delegate bound to a private XCb method; it is created on the
 * first subscription and reused after that. Adding a handler combines it into m_X and passes the
 * wrapper to the matching _SetX call. Removing one subtracts it and calls _SetX with null once no
 * subscribers remain. The XCb methods, such as the two audio methods below, invoke m_X with this
 * control as sender and do nothing when m_X is null.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using VidGrab;

namespace VidGrab
{  
  public partial class VideoGrabber : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Raises OnAudioDeviceSelected with an empty EventArgs. Both integer arguments are ignored, so
    /// handlers receive only this control as sender and learn nothing about which device was
    /// chosen.
    /// </summary>
    private void OnAudioDeviceSelectedCb(Int32 Object, Int32 Sender)
    {
      // With no subscribers the call returns at once, so a native notification that arrives when
      // nobody listens has no effect.
      if (null != m_OnAudioDeviceSelected)
      {
        // A fresh EventArgs instance is built on each call; it carries no data, so handlers can
        // only react to the fact that the call happened.
        System.EventArgs e = new System.EventArgs();
        m_OnAudioDeviceSelected(this, e); 
      }
    }

    /// <summary>
    /// Copies the left and right channel levels into a new TOnAudioPeakEventArgs and raises
    /// OnAudioPeak. Sender is forwarded through the args, but Object is dropped. Handlers receive
    /// this control, not the native Sender value, as their first argument.
    /// </summary>
    private void OnAudioPeakCb(Int32 Object, Int32 Sender, Double Left_Percent, Double Left_DB, Double Right_Percent, Double Right_DB)
    {
      // The check comes before the args are built, so no TOnAudioPeakEventArgs is allocated when
      // nobody is subscribed.
      if (null != m_OnAudioPeak)
      {
        TOnAudioPeakEventArgs e = new TOnAudioPeakEventArgs();
        // The integer Sender reaches handlers only through e.sender, because the delegate's own
        // sender parameter is filled with this control.
        e.sender = Sender;
        // Percent and dB values pass through unchanged, with no clamping or unit conversion, so
        // their ranges are exactly what the caller supplied.
        e.left_Percent  = Left_Percent;
        e.left_DB = Left_DB;
        e.right_Percent = Right_Percent;
        e.right_DB = Right_DB;                      
        // Every subscriber in the list receives the same args instance, so a change one handler
        // makes to e is visible to the handlers after it.
        m_OnAudioPeak(this, e);
      }
    }

    /// <summary>
    /// Custom add and remove accessors tie the native registration to the subscriber list. Every
    /// add registers the wrapper, and the remove that empties the list unregisters it. All the
    /// events below follow this same shape with their own field pair and _Set call.
    /// </summary>
    public new event OnClientConnectionEventHandler OnClientConnection
    {
      add 
      {
        // The handler is combined before registration, so m_OnClientConnection is already non-null
        // when the wrapper is handed over, and a callback that arrives right after registration
        // finds a subscriber.
        m_OnClientConnection+=value;
        // The wrapper is created only when the field is still null. Later adds, including adds
        // after every handler was removed, reuse this one instance, and the field keeps it
        // referenced for as long as the control exists.
        if (null==m_OnClientConnectionCb)
        {
          m_OnClientConnectionCb = new TOnClientConnectionCb(OnClientConnectionCb);
        }        
        // This call runs on every add, not just the first. With two subscribers the same wrapper
        // is passed to _SetOnClientConnection twice.
        _SetOnClientConnection(m_VideoGrabber, m_OnClientConnectionCb); 
      }
      // Removing a handler that was never added leaves m_OnClientConnection unchanged. The native
      // side is cleared only when the list becomes null, for example after the sole handler is
      // removed. m_OnClientConnectionCb is not reset, so a later add registers the same wrapper
      // again.
      remove { m_OnClientConnection-=value; if (null==m_OnClientConnection) _SetOnClientConnection(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The event keeps its own pair of fields, so subscribing here registers only
    /// OnColorKeyChangeCb and leaves every other native callback untouched.
    /// </summary>
    public new event OnColorKeyChangeEventHandler OnColorKeyChange
    {
      add 
      {
        m_OnColorKeyChange+=value;
        if (null==m_OnColorKeyChangeCb)
        {
          m_OnColorKeyChangeCb = new TOnColorKeyChangeCb(OnColorKeyChangeCb);
        }        
        _SetOnColorKeyChange(m_VideoGrabber, m_OnColorKeyChangeCb); 
      }
      remove { m_OnColorKeyChange-=value; if (null==m_OnColorKeyChange) _SetOnColorKeyChange(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The Started, Progress and Completed events for copying preallocated data are registered
    /// independently. Adding a Completed handler does not register the Progress or Started
    /// wrappers, so a caller that wants the whole sequence must subscribe to each.
    /// </summary>
    public new event OnCopyPreallocDataCompletedEventHandler OnCopyPreallocDataCompleted
    {
      add
      {
        m_OnCopyPreallocDataCompleted+=value;
        if (null==m_OnCopyPreallocDataCompletedCb)
        {
          m_OnCopyPreallocDataCompletedCb = new TOnCopyPreallocDataCompletedCb(OnCopyPreallocDataCompletedCb);
        }
        _SetOnCopyPreallocDataCompleted(m_VideoGrabber, m_OnCopyPreallocDataCompletedCb);         
      }
      remove { m_OnCopyPreallocDataCompleted-=value; if (null==m_OnCopyPreallocDataCompleted) _SetOnCopyPreallocDataCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Removing the last Progress handler clears only the Progress registration; Started and
    /// Completed keep calling their own subscribers.
    /// </summary>
    public new event OnCopyPreallocDataProgressEventHandler OnCopyPreallocDataProgress
    {
      add
      {
        m_OnCopyPreallocDataProgress+=value;
        if (null==m_OnCopyPreallocDataProgressCb)
        {
          m_OnCopyPreallocDataProgressCb = new TOnCopyPreallocDataProgressCb(OnCopyPreallocDataProgressCb);
        }
        _SetOnCopyPreallocDataProgress(m_VideoGrabber, m_OnCopyPreallocDataProgressCb);
      }
      remove { m_OnCopyPreallocDataProgress-=value; if (null==m_OnCopyPreallocDataProgress) _SetOnCopyPreallocDataProgress(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The Started event of this group follows the same pattern, with its own
    /// m_OnCopyPreallocDataStarted list and cached wrapper.
    /// </summary>
    public new event OnCopyPreallocDataStartedEventHandler OnCopyPreallocDataStarted
    {
      add
      {
        m_OnCopyPreallocDataStarted+=value;
        if (null==m_OnCopyPreallocDataStartedCb)
        {
          m_OnCopyPreallocDataStartedCb = new TOnCopyPreallocDataStartedCb(OnCopyPreallocDataStartedCb);
        }
        _SetOnCopyPreallocDataStarted(m_VideoGrabber, m_OnCopyPreallocDataStartedCb); 
      }
      remove { m_OnCopyPreallocDataStarted-=value; if (null==m_OnCopyPreallocDataStarted) _SetOnCopyPreallocDataStarted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// These file-creation events use fields and _Set calls separate from the CopyPreallocData
    /// group above, so subscriptions in one group do not affect the other.
    /// </summary>
    public new event OnCreatePreallocFileCompletedEventHandler OnCreatePreallocFileCompleted
    {
      add
      {
        m_OnCreatePreallocFileCompleted+=value;
        if (null==m_OnCreatePreallocFileCompletedCb)
        {
          m_OnCreatePreallocFileCompletedCb = new TOnCreatePreallocFileCompletedCb(OnCreatePreallocFileCompletedCb);
        }
        _SetOnCreatePreallocFileCompleted(m_VideoGrabber, m_OnCreatePreallocFileCompletedCb);  
      }
      remove { m_OnCreatePreallocFileCompleted-=value; if (null==m_OnCreatePreallocFileCompleted) _SetOnCreatePreallocFileCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Progress handlers are combined into m_OnCreatePreallocFileProgress only. Each subscriber is
    /// called once for every time the unshown wrapper invokes the list.
    /// </summary>
    public new event OnCreatePreallocFileProgressEventHandler OnCreatePreallocFileProgress
    {
      add
      {
        m_OnCreatePreallocFileProgress+=value;
        if (null==m_OnCreatePreallocFileProgressCb)
        {
          m_OnCreatePreallocFileProgressCb = new TOnCreatePreallocFileProgressCb(OnCreatePreallocFileProgressCb);
        }
        _SetOnCreatePreallocFileProgress(m_VideoGrabber, m_OnCreatePreallocFileProgressCb);
      }
      remove { m_OnCreatePreallocFileProgress-=value; if (null==m_OnCreatePreallocFileProgress) _SetOnCreatePreallocFileProgress(m_VideoGrabber, null); }
    }

    public new event OnCreatePreallocFileStartedEventHandler OnCreatePreallocFileStarted
    {
      add
      {
        m_OnCreatePreallocFileStarted+=value;
        if (null==m_OnCreatePreallocFileStartedCb)
        {
          m_OnCreatePreallocFileStartedCb = new TOnCreatePreallocFileStartedCb(OnCreatePreallocFileStartedCb);
        }
        _SetOnCreatePreallocFileStarted(m_VideoGrabber, m_OnCreatePreallocFileStartedCb);   
      }
      remove { m_OnCreatePreallocFileStarted-=value; if (null==m_OnCreatePreallocFileStarted) _SetOnCreatePreallocFileStarted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Declared with plain EventHandler, so subscribers get the EventArgs that OnDblClickCb
    /// supplies rather than a dedicated args type. Unlike the mouse and keyboard events below, it
    /// has no new modifier.
    /// </summary>
    public event EventHandler OnDblClick
    {
      add 
      {
        m_OnDblClick+=value;
        if (null==m_OnDblClickCb)
        {
          m_OnDblClickCb = new TOnDblClickCb(OnDblClickCb);
        }        
        _SetOnDblClick(m_VideoGrabber, m_OnDblClickCb); 
      }
      remove { m_OnDblClick-=value; if (null==m_OnDblClick) _SetOnDblClick(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Subscribing registers OnDeviceArrivalOrRemovalCb immediately, whatever state the grabber is
    /// in; nothing here waits for a device to be open.
    /// </summary>
    public event OnDeviceArrivalOrRemovalEventHandler OnDeviceArrivalOrRemoval
    {
      add 
      { 
        m_OnDeviceArrivalOrRemoval+=value;
        if (null==m_OnDeviceArrivalOrRemovalCb)
        {
          m_OnDeviceArrivalOrRemovalCb = new TOnDeviceArrivalOrRemovalCb(OnDeviceArrivalOrRemovalCb); 
        }  
        _SetOnDeviceArrivalOrRemoval(m_VideoGrabber, m_OnDeviceArrivalOrRemovalCb);  
      }
      remove { m_OnDeviceArrivalOrRemoval-=value; if (null==m_OnDeviceArrivalOrRemoval) _SetOnDeviceArrivalOrRemoval(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Another EventHandler-typed event. Its handlers are stored in m_OnDeviceLost and reach the
    /// native side only through _SetOnDeviceLost.
    /// </summary>
    public event EventHandler OnDeviceLost
    {
      add 
      { 
        m_OnDeviceLost+=value;
        if (null==m_OnDeviceLostCb)
        {
          m_OnDeviceLostCb = new TOnDeviceLostCb(OnDeviceLostCb); 
        }        
        _SetOnDeviceLost(m_VideoGrabber, m_OnDeviceLostCb); 
      }
      remove { m_OnDeviceLost-=value; if (null==m_OnDeviceLost) _SetOnDeviceLost(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Uses its own handler type, OnDirectNetworkStreamingHostUrlEventHandler, so subscribers must
    /// match that delegate's signature rather than EventHandler.
    /// </summary>
    public event OnDirectNetworkStreamingHostUrlEventHandler OnDirectNetworkStreamingHostUrl
    {
      add
      {
        m_OnDirectNetworkStreamingHostUrl+=value;
        if (null==m_OnDirectNetworkStreamingHostUrlCb)
        {
          m_OnDirectNetworkStreamingHostUrlCb = new TOnDirectNetworkStreamingHostUrlCb(OnDirectNetworkStreamingHostUrlCb);
        }        
        _SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, m_OnDirectNetworkStreamingHostUrlCb); 
      } 
      remove { m_OnDirectNetworkStreamingHostUrl-=value; if (null==m_OnDirectNetworkStreamingHostUrl) _SetOnDirectNetworkStreamingHostUrl(m_VideoGrabber, null); }      
    }

    /// <summary>
    /// Handlers added here stay subscribed until they are removed; nothing in these accessors
    /// unsubscribes them after a call.
    /// </summary>
    public event EventHandler OnDiskFull
    {
      add 
      { 
        m_OnDiskFull+=value;
        if (null==m_OnDiskFullCb)
        {
          m_OnDiskFullCb = new TOnDiskFullCb(OnDiskFullCb);
        }        
        _SetOnDiskFull(m_VideoGrabber, m_OnDiskFullCb); 
      }
      remove { m_OnDiskFull-=value; if (null==m_OnDiskFull) _SetOnDiskFull(m_VideoGrabber, null); }
    }
    
    /// <summary>
    /// new hides the OnDragDrop method that UserControl inherits from Control, so the name
    /// OnDragDrop inside this class refers to this event. Its handlers live in m_OnDragDrop,
    /// separate from Control's DragDrop event, so subscribing to one does not subscribe to the
    /// other.
    /// </summary>
    public new event OnDragDropEventHandler OnDragDrop
    {
      add 
      {
        m_OnDragDrop+=value;
        if (null==m_OnDragDropCb)
        {
          m_OnDragDropCb = new TOnDragDropCb(OnDragDropCb);
        }        
        _SetOnDragDrop(m_VideoGrabber, m_OnDragDropCb);  
      }
      remove { m_OnDragDrop-=value; if (null==m_OnDragDrop) _SetOnDragDrop(m_VideoGrabber, null); }
    }

    /// <summary>
    /// As with OnDragDrop, new hides Control's OnDragOver method. Subscribers here are independent
    /// of the inherited DragOver event.
    /// </summary>
    public new event OnDragOverEventHandler OnDragOver
    {
      add 
      { 
        m_OnDragOver+=value;
        if (null==m_OnDragOverCb)
        {
          m_OnDragOverCb = new TOnDragOverCb(OnDragOverCb);
        }        
        _SetOnDragOver(m_VideoGrabber, m_OnDragOverCb); 
      }
      remove { m_OnDragOver-=value; if (null==m_OnDragOver) _SetOnDragOver(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Subscribing to OnDVCommandCompleted registers only this notification and does not register
    /// OnDVDiscontinuity, which has its own pair of fields.
    /// </summary>
    public event OnDVCommandCompletedEventHandler OnDVCommandCompleted
    {
      add
      {
        m_OnDVCommandCompleted+=value;
        if (null==m_OnDVCommandCompletedCb)
        {
          m_OnDVCommandCompletedCb = new TOnDVCommandCompletedCb(OnDVCommandCompletedCb);
        }        
        _SetOnDVCommandCompleted(m_VideoGrabber, m_OnDVCommandCompletedCb);        
      }
      remove { m_OnDVCommandCompleted-=value; if (null==m_OnDVCommandCompleted) _SetOnDVCommandCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The remove accessor clears the native registration only when m_OnDVDiscontinuity becomes
    /// null, so other subscribers keep receiving calls after one handler is removed.
    /// </summary>
    public event OnDVDiscontinuityEventHandler OnDVDiscontinuity
    {
      add 
      { 
        m_OnDVDiscontinuity+=value;
        if (null==m_OnDVDiscontinuityCb)
        {
          m_OnDVDiscontinuityCb = new TOnDVDiscontinuityCb(OnDVDiscontinuityCb);
        }        
        _SetOnDVDiscontinuity(m_VideoGrabber, m_OnDVDiscontinuityCb); 
      }
      remove { m_OnDVDiscontinuity-=value; if (null==m_OnDVDiscontinuity) _SetOnDVDiscontinuity(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Handlers are stored in m_OnEnumerateWindows and registered through _SetOnEnumerateWindows
    /// with the shared cached-wrapper pattern.
    /// </summary>
    public event OnEnumerateWindowsEventHandler OnEnumerateWindows
    {
      add 
      { 
        m_OnEnumerateWindows+=value;
        if (null==m_OnEnumerateWindowsCb)
        {
          m_OnEnumerateWindowsCb = new TOnEnumerateWindowsCb(OnEnumerateWindowsCb);
        }        
        _SetOnEnumerateWindows(m_VideoGrabber, m_OnEnumerateWindowsCb); 
      }
      remove { m_OnEnumerateWindows-=value; if (null==m_OnEnumerateWindows) _SetOnEnumerateWindows(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Each add hands the same cached m_OnFrameCaptureCompletedCb to the native side, so adding
    /// several handlers never creates more than one wrapper.
    /// </summary>
    public event OnFrameCaptureCompletedEventHandler OnFrameCaptureCompleted
    {
      add
      {
        m_OnFrameCaptureCompleted+=value;
        if (null==m_OnFrameCaptureCompletedCb)
        {
          m_OnFrameCaptureCompletedCb = new TOnFrameCaptureCompletedCb(OnFrameCaptureCompletedCb);
        }        
        _SetOnFrameCaptureCompleted(m_VideoGrabber, m_OnFrameCaptureCompletedCb); 
      }
      remove { m_OnFrameCaptureCompleted-=value; if (null==m_OnFrameCaptureCompleted) _SetOnFrameCaptureCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The DC and DIB overlay events are separate registrations. A subscriber to one does not cause
    /// the other's wrapper to be registered.
    /// </summary>
    public event OnFrameOverlayUsingDCEventHandler OnFrameOverlayUsingDC
    {
      add
      {
        m_OnFrameOverlayUsingDC+=value;
        if (null==m_OnFrameOverlayUsingDCCb)
        {
          m_OnFrameOverlayUsingDCCb = new TOnFrameOverlayUsingDCCb(OnFrameOverlayUsingDCCb);
        }        
        _SetOnFrameOverlayUsingDC(m_VideoGrabber, m_OnFrameOverlayUsingDCCb);  
      }
      remove { m_OnFrameOverlayUsingDC-=value; if (null==m_OnFrameOverlayUsingDC) _SetOnFrameOverlayUsingDC(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Uses the DIB-specific handler type. The registration is cleared independently of
    /// OnFrameOverlayUsingDC when its last handler is removed.
    /// </summary>
    public event OnFrameOverlayUsingDIBEventHandler OnFrameOverlayUsingDIB
    {
      add
      {
        m_OnFrameOverlayUsingDIB+=value;
        if (null==m_OnFrameOverlayUsingDIBCb)
        {
          m_OnFrameOverlayUsingDIBCb = new TOnFrameOverlayUsingDIBCb(OnFrameOverlayUsingDIBCb);
        }        
        _SetOnFrameOverlayUsingDIB(m_VideoGrabber, m_OnFrameOverlayUsingDIBCb);
      }
      remove { m_OnFrameOverlayUsingDIB-=value; if (null==m_OnFrameOverlayUsingDIB) _SetOnFrameOverlayUsingDIB(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Subscribing registers OnFrameProgressCb at once. Removing every handler passes null, which
    /// stops this control from handing progress calls to any .NET subscriber.
    /// </summary>
    public event OnFrameProgressEventHandler OnFrameProgress
    {
      add
      {
        m_OnFrameProgress+=value;
        if (null==m_OnFrameProgressCb)
        {
          m_OnFrameProgressCb = new TOnFrameProgressCb(OnFrameProgressCb);
        }        
        _SetOnFrameProgress(m_VideoGrabber, m_OnFrameProgressCb); 
      }
      remove { m_OnFrameProgress-=value; if (null==m_OnFrameProgress) _SetOnFrameProgress(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed; subscribers get only the EventArgs that OnGraphBuiltCb provides.
    /// </summary>
    public event EventHandler OnGraphBuilt
    {
      add 
      { 
        m_OnGraphBuilt+=value;
        if (null==m_OnGraphBuiltCb)
        {
          m_OnGraphBuiltCb = new TOnGraphBuiltCb(OnGraphBuiltCb);
        }        
        _SetOnGraphBuilt(m_VideoGrabber, m_OnGraphBuiltCb); 
      }
      remove { m_OnGraphBuilt-=value; if (null==m_OnGraphBuilt) _SetOnGraphBuilt(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Follows the same add and remove pairing. m_OnInactiveCb survives unsubscription, so
    /// re-adding a handler does not allocate a new wrapper.
    /// </summary>
    public event EventHandler OnInactive
    {
      add 
      { 
        m_OnInactive+=value;
        if (null==m_OnInactiveCb)
        {
          m_OnInactiveCb = new TOnInactiveCb(OnInactiveCb);
        }
        _SetOnInactive(m_VideoGrabber, m_OnInactiveCb); 
      }
      remove { m_OnInactive-=value; if (null==m_OnInactive) _SetOnInactive(m_VideoGrabber, null); }
    }

    /// <summary>
    /// new hides Control's protected OnKeyPress method. The handlers here are kept in m_OnKeyPress
    /// and are independent of the inherited KeyPress event.
    /// </summary>
    public new event OnKeyPressEventHandler OnKeyPress
    {
      add 
      {
        m_OnKeyPress+=value;
        if (null==m_OnKeyPressCb)
        {
          m_OnKeyPressCb = new TOnKeyPressCb(OnKeyPressCb);
        }        
        _SetOnKeyPress(m_VideoGrabber, m_OnKeyPressCb);
      }
      remove { m_OnKeyPress-=value; if (null==m_OnKeyPress) _SetOnKeyPress(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Handlers in m_OnLastCommandCompleted are added and removed with ordinary delegate
    /// combination, so adding the same handler twice means it must be removed twice before the
    /// native side is cleared.
    /// </summary>
    public event EventHandler OnLastCommandCompleted
    {
      add 
      { 
        m_OnLastCommandCompleted+=value;
        if (null==m_OnLastCommandCompletedCb)
        {
          m_OnLastCommandCompletedCb = new TOnLastCommandCompletedCb(OnLastCommandCompletedCb);
        }        
        _SetOnLastCommandCompleted(m_VideoGrabber, m_OnLastCommandCompletedCb); 
      }
      remove { m_OnLastCommandCompleted-=value; if (null==m_OnLastCommandCompleted) _SetOnLastCommandCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// OnLog has its own handler type; its wrapper is registered on every add, like the other
    /// events.
    /// </summary>
    public event OnLogEventHandler OnLog
    {
      add
      {
        m_OnLog+=value;
        if (null==m_OnLogCb)
        {
          m_OnLogCb = new TOnLogCb(OnLogCb);
        }        
        _SetOnLog(m_VideoGrabber, m_OnLogCb); 
      }
      remove { m_OnLog-=value; if (null==m_OnLog) _SetOnLog(m_VideoGrabber, null); }
    }

    /// <summary>
    /// OnMotionDetected and OnMotionNotDetected are registered separately, so a caller that wants
    /// both outcomes must subscribe to both events.
    /// </summary>
    public event OnMotionDetectedEventHandler OnMotionDetected
    {
      add 
      { 
        m_OnMotionDetected+=value;
        if (null==m_OnMotionDetectedCb)
        {
          m_OnMotionDetectedCb = new TOnMotionDetectedCb(OnMotionDetectedCb);
        }
        _SetOnMotionDetected(m_VideoGrabber, m_OnMotionDetectedCb);
      }
      remove { m_OnMotionDetected-=value; if (null==m_OnMotionDetected) _SetOnMotionDetected(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Removing the last OnMotionNotDetected handler does not affect OnMotionDetected subscribers.
    /// </summary>
    public event OnMotionNotDetectedEventHandler OnMotionNotDetected
    {
      add 
      { 
        m_OnMotionNotDetected+=value;
        if (null==m_OnMotionNotDetectedCb)
        {
          m_OnMotionNotDetectedCb = new TOnMotionNotDetectedCb(OnMotionNotDetectedCb);
        }
        _SetOnMotionNotDetected(m_VideoGrabber, m_OnMotionNotDetectedCb); 
      }
      remove { m_OnMotionNotDetected-=value; if (null==m_OnMotionNotDetected) _SetOnMotionNotDetected(m_VideoGrabber, null); }
    }

    /// <summary>
    /// new hides Control's OnMouseDown method. These handlers are stored apart from the inherited
    /// MouseDown event and use OnMouseDownEventHandler instead of MouseEventHandler.
    /// </summary>
    public new event OnMouseDownEventHandler OnMouseDown
    {
      add 
      { 
        m_OnMouseDown+=value;
        if (null==m_OnMouseDownCb)
        {
          m_OnMouseDownCb = new TOnMouseDownCb(OnMouseDownCb);
        }        
        _SetOnMouseDown(m_VideoGrabber, m_OnMouseDownCb);
      }
      remove { m_OnMouseDown-=value; if (null==m_OnMouseDown) _SetOnMouseDown(m_VideoGrabber, null); }
    }

    /// <summary>
    /// As with OnMouseDown, new hides Control's OnMouseMove method. The subscriber list here is
    /// separate from the inherited MouseMove event.
    /// </summary>
    public new event OnMouseMoveEventHandler OnMouseMove
    {
      add 
      { 
        m_OnMouseMove+=value;
        if (null==m_OnMouseMoveCb)
        {
          m_OnMouseMoveCb = new TOnMouseMoveCb(OnMouseMoveCb);
        }        
        _SetOnMouseMove(m_VideoGrabber, m_OnMouseMoveCb);
      }
      remove { m_OnMouseMove-=value; if (null==m_OnMouseMove) _SetOnMouseMove(m_VideoGrabber, null); }
    }

    /// <summary>
    /// new hides Control's OnMouseUp method; the handlers live only in m_OnMouseUp.
    /// </summary>
    public new event OnMouseUpEventHandler OnMouseUp
    {
      add 
      { 
        m_OnMouseUp+=value;
        if (null==m_OnMouseUpCb)
        {
          m_OnMouseUpCb = new TOnMouseUpCb(OnMouseUpCb);
        }        
        _SetOnMouseUp(m_VideoGrabber, m_OnMouseUpCb);
      }
      remove { m_OnMouseUp-=value; if (null==m_OnMouseUp) _SetOnMouseUp(m_VideoGrabber, null); }
    }

    /// <summary>
    /// new hides Control's OnMouseWheel method; subscribing here does not attach to the inherited
    /// MouseWheel event.
    /// </summary>
    public new event OnMouseWheelEventHandler OnMouseWheel
    {
      add 
      { 
        m_OnMouseWheel+=value;
        if (null==m_OnMouseWheelCb)
        {
          m_OnMouseWheelCb = new TOnMouseWheelCb(OnMouseWheelCb);
        }        
        _SetOnMouseWheel(m_VideoGrabber, m_OnMouseWheelCb);
      }
      remove { m_OnMouseWheel-=value; if (null==m_OnMouseWheel) _SetOnMouseWheel(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed event. Its native registration follows the subscriber count exactly as
    /// for OnDeviceLost.
    /// </summary>
    public event EventHandler OnNoVideoDevices
    {
      add 
      { 
        m_OnNoVideoDevices+=value;
        if (null==m_OnNoVideoDevicesCb)
        {
          m_OnNoVideoDevicesCb = new TOnNoVideoDevicesCb(OnNoVideoDevicesCb);
        }        
        _SetOnNoVideoDevices(m_VideoGrabber, m_OnNoVideoDevicesCb); 
      }
      remove { m_OnNoVideoDevices-=value; if (null==m_OnNoVideoDevices) _SetOnNoVideoDevices(m_VideoGrabber, null); }    
    }

    /// <summary>
    /// Uses OnPlayerBufferingDataEventHandler; the wrapper is cached in m_OnPlayerBufferingDataCb
    /// and re-registered on each add.
    /// </summary>
    public event OnPlayerBufferingDataEventHandler OnPlayerBufferingData
    {
      add
      {
        m_OnPlayerBufferingData+=value;
        if (null==m_OnPlayerBufferingDataCb)
        {
          m_OnPlayerBufferingDataCb = new TOnPlayerBufferingDataCb(OnPlayerBufferingDataCb);
        }        
        _SetOnPlayerBufferingData(m_VideoGrabber, m_OnPlayerBufferingDataCb); 
      }
      remove { m_OnPlayerBufferingData-=value; if (null==m_OnPlayerBufferingData) _SetOnPlayerBufferingData(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The EndOfPlaylist and EndOfStream events are separate registrations; subscribing to one does
    /// not register the other.
    /// </summary>
    public event EventHandler OnPlayerEndOfPlaylist
    {
      add 
      { 
        m_OnPlayerEndOfPlaylist+=value;
        if (null==m_OnPlayerEndOfPlaylistCb)
        {
          m_OnPlayerEndOfPlaylistCb = new TOnPlayerEndOfPlaylistCb(OnPlayerEndOfPlaylistCb);
        }
        _SetOnPlayerEndOfPlaylist(m_VideoGrabber, m_OnPlayerEndOfPlaylistCb); 
      }
      remove { m_OnPlayerEndOfPlaylist-=value; if (null==m_OnPlayerEndOfPlaylist) _SetOnPlayerEndOfPlaylist(m_VideoGrabber, null); }
    }

    public event EventHandler OnPlayerEndOfStream
    {
      add
      {
        m_OnPlayerEndOfStream+=value;
        if (null==m_OnPlayerEndOfStreamCb)
        {
          m_OnPlayerEndOfStreamCb = new TOnPlayerEndOfStreamCb(OnPlayerEndOfStreamCb);
        }
        _SetOnPlayerEndOfStream(m_VideoGrabber, m_OnPlayerEndOfStreamCb);        
      }
      remove { m_OnPlayerEndOfStream-=value; if (null==m_OnPlayerEndOfStream) _SetOnPlayerEndOfStream(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Handlers in m_OnPlayerOpened are called only through OnPlayerOpenedCb, which is registered
    /// by this accessor.
    /// </summary>
    public event EventHandler OnPlayerOpened
    {
      add 
      { 
        m_OnPlayerOpened+=value;
        if (null==m_OnPlayerOpenedCb)
        {
          m_OnPlayerOpenedCb = new TOnPlayerOpenedCb(OnPlayerOpenedCb);
        }
        _SetOnPlayerOpened(m_VideoGrabber, m_OnPlayerOpenedCb); 
      }
      remove { m_OnPlayerOpened-=value; if (null==m_OnPlayerOpened) _SetOnPlayerOpened(m_VideoGrabber, null); }
    }

    /// <summary>
    /// OnPlayerStateChanged has its own handler type and field pair, independent of the other
    /// player events.
    /// </summary>
    public event OnPlayerStateChangedEventHandler OnPlayerStateChanged
    {
      add 
      { 
        m_OnPlayerStateChanged+=value;
        if (null==m_OnPlayerStateChangedCb)
        {
          m_OnPlayerStateChangedCb = new TOnPlayerStateChangedCb(OnPlayerStateChangedCb);
        }
        _SetOnPlayerStateChanged(m_VideoGrabber, m_OnPlayerStateChangedCb); 
      }
      remove { m_OnPlayerStateChanged-=value; if (null==m_OnPlayerStateChanged) _SetOnPlayerStateChanged(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The trackbar-position event is registered on its own; removing its last handler leaves the
    /// other player callbacks in place.
    /// </summary>
    public event OnPlayerUpdateTrackbarPositionEventHandler OnPlayerUpdateTrackbarPosition
    {
      add 
      { 
        m_OnPlayerUpdateTrackbarPosition+=value;
        if (null==m_OnPlayerUpdateTrackbarPositionCb)
        {
          m_OnPlayerUpdateTrackbarPositionCb = new TOnPlayerUpdateTrackbarPositionCb(OnPlayerUpdateTrackbarPositionCb);
        }
        _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, m_OnPlayerUpdateTrackbarPositionCb); 
      }
      remove { m_OnPlayerUpdateTrackbarPosition-=value; if (null==m_OnPlayerUpdateTrackbarPosition) _SetOnPlayerUpdateTrackbarPosition(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed; the wrapper is created once and kept even after the last handler is
    /// removed.
    /// </summary>
    public event EventHandler OnPreviewStarted
    {
      add 
      {
        m_OnPreviewStarted+=value;
        if (null==m_OnPreviewStartedCb)
        {
          m_OnPreviewStartedCb = new TOnPreviewStartedCb(OnPreviewStartedCb);
        }
        _SetOnPreviewStarted(m_VideoGrabber, m_OnPreviewStartedCb); 
      }
      remove { m_OnPreviewStarted-=value; if (null==m_OnPreviewStarted) _SetOnPreviewStarted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The audio and video raw-sample events are registered separately. A subscriber to
    /// OnRawAudioSample does not cause video samples to be forwarded.
    /// </summary>
    public event OnRawAudioSampleEventHandler OnRawAudioSample
    {
      add
      {
        m_OnRawAudioSample+=value;
        if (null==m_OnRawAudioSampleCb)
        {
          m_OnRawAudioSampleCb = new TOnRawAudioSampleCb(OnRawAudioSampleCb);
        }        
        _SetOnRawAudioSample(m_VideoGrabber, m_OnRawAudioSampleCb);
      }
      remove { m_OnRawAudioSample-=value; if (null==m_OnRawAudioSample) _SetOnRawAudioSample(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Subscribing registers OnRawVideoSampleCb immediately, whether it is added before or after
    /// any capture is started.
    /// </summary>
    public event OnRawVideoSampleEventHandler OnRawVideoSample
    {
      add 
      {
        m_OnRawVideoSample+=value;
        if (null==m_OnRawVideoSampleCb)
        {
          m_OnRawVideoSampleCb = new TOnRawVideoSampleCb(OnRawVideoSampleCb);
        }        
        _SetOnRawVideoSample(m_VideoGrabber, m_OnRawVideoSampleCb);
      }
      remove { m_OnRawVideoSample-=value; if (null==m_OnRawVideoSample) _SetOnRawVideoSample(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The recording events (ReadyToStart, Started, Paused, Completed) each have their own
    /// registration; subscribing to Completed alone leaves the others unregistered.
    /// </summary>
    public event OnRecordingCompletedEventHandler OnRecordingCompleted
    {
      add
      {
        m_OnRecordingCompleted+=value;
        if (null==m_OnRecordingCompletedCb)
        {
          m_OnRecordingCompletedCb = new TOnRecordingCompletedCb(OnRecordingCompletedCb);
        }        
        _SetOnRecordingCompleted(m_VideoGrabber, m_OnRecordingCompletedCb);
      }
      remove { m_OnRecordingCompleted-=value; if (null==m_OnRecordingCompleted) _SetOnRecordingCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed; m_OnRecordingPaused is independent of the Started and Completed lists.
    /// </summary>
    public event EventHandler OnRecordingPaused
    {
      add
      {
        m_OnRecordingPaused+=value;
        if (null==m_OnRecordingPausedCb)
        {
          m_OnRecordingPausedCb = new TOnRecordingPausedCb(OnRecordingPausedCb);
        }        
        _SetOnRecordingPaused(m_VideoGrabber, m_OnRecordingPausedCb);
      }
      remove { m_OnRecordingPaused-=value; if (null==m_OnRecordingPaused) _SetOnRecordingPaused(m_VideoGrabber, null); }
    }

    public event EventHandler OnRecordingReadyToStart
    {
      add 
      { 
        m_OnRecordingReadyToStart+=value;
        if (null==m_OnRecordingReadyToStartCb)
        {
          m_OnRecordingReadyToStartCb = new TOnRecordingReadyToStartCb(OnRecordingReadyToStartCb);
        }        
        _SetOnRecordingReadyToStart(m_VideoGrabber, m_OnRecordingReadyToStartCb); 
      }
      remove { m_OnRecordingReadyToStart-=value; if (null==m_OnRecordingReadyToStart) _SetOnRecordingReadyToStart(m_VideoGrabber, null); }
    }

    /// <summary>
    /// OnRecordingStarted uses its own handler type and is cleared on the native side only when its
    /// own list empties.
    /// </summary>
    public event OnRecordingStartedEventHandler OnRecordingStarted
    {
      add
      {
        m_OnRecordingStarted+=value;
        if (null==m_OnRecordingStartedCb)
        {
          m_OnRecordingStartedCb = new TOnRecordingStartedCb(OnRecordingStartedCb);
        }        
        _SetOnRecordingStarted(m_VideoGrabber, m_OnRecordingStartedCb);  
      }
      remove { m_OnRecordingStarted-=value; if (null==m_OnRecordingStarted) _SetOnRecordingStarted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The Started, Progress and Completed re-encoding events are registered independently, like
    /// the prealloc groups above.
    /// </summary>
    public event OnReencodingCompletedEventHandler OnReencodingCompleted
    {
      add 
      { 
        m_OnReencodingCompleted+=value;
        if (null==m_OnReencodingCompletedCb)
        {
          m_OnReencodingCompletedCb = new TOnReencodingCompletedCb(OnReencodingCompletedCb);
        }        
        _SetOnReencodingCompleted(m_VideoGrabber, m_OnReencodingCompletedCb); 
      }
      remove { m_OnReencodingCompleted-=value; if (null==m_OnReencodingCompleted) _SetOnReencodingCompleted(m_VideoGrabber, null); }
    }

    public event OnReencodingProgressEventHandler OnReencodingProgress
    {
      add 
      { 
        m_OnReencodingProgress+=value;
        if (null==m_OnReencodingProgressCb)
        {
          m_OnReencodingProgressCb = new TOnReencodingProgressCb(OnReencodingProgressCb);
        }        
        _SetOnReencodingProgress(m_VideoGrabber, m_OnReencodingProgressCb); 
      }
      remove { m_OnReencodingProgress-=value; if (null==m_OnReencodingProgress) _SetOnReencodingProgress(m_VideoGrabber, null); }
    }

    public event OnReencodingStartedEventHandler OnReencodingStarted
    {
      add 
      { 
        m_OnReencodingStarted+=value;
        if (null==m_OnReencodingStartedCb)
        {
          m_OnReencodingStartedCb = new TOnReencodingStartedCb(OnReencodingStartedCb);
        }        
        _SetOnReencodingStarted(m_VideoGrabber, m_OnReencodingStartedCb); 
      }
      remove { m_OnReencodingStarted-=value; if (null==m_OnReencodingStarted) _SetOnReencodingStarted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed event with the same cached-wrapper pattern.
    /// </summary>
    public event EventHandler OnReinitializing
    {
      add 
      { 
        m_OnReinitializing+=value;
        if (null==m_OnReinitializingCb)
        {
          m_OnReinitializingCb = new TOnReinitializingCb(OnReinitializingCb);
        }        
        _SetOnReinitializing(m_VideoGrabber, m_OnReinitializingCb); 
      }
      remove { m_OnReinitializing-=value; if (null==m_OnReinitializing) _SetOnReinitializing(m_VideoGrabber, null); }
    }

    /// <summary>
    /// OnResizeVideo has its own handler type; the registration lasts until the last handler is
    /// removed.
    /// </summary>
    public event OnResizeVideoEventHandler OnResizeVideo
    {
      add 
      { 
        m_OnResizeVideo+=value;
        if (null==m_OnResizeVideoCb)
        {
          m_OnResizeVideoCb = new TOnResizeVideoCb(OnResizeVideoCb);
        }        
        _SetOnResizeVideo(m_VideoGrabber, m_OnResizeVideoCb); 
      }
      remove { m_OnResizeVideo-=value; if (null==m_OnResizeVideo) _SetOnResizeVideo(m_VideoGrabber, null); }
    }

    public event OnThirdPartyFilterConnectedEventHandler OnThirdPartyFilterConnected
    {
      add
      {
        m_OnThirdPartyFilterConnected+=value;
        if (null==m_OnThirdPartyFilterConnectedCb)
        {
          m_OnThirdPartyFilterConnectedCb = new TOnThirdPartyFilterConnectedCb(OnThirdPartyFilterConnectedCb);
        }
        _SetOnThirdPartyFilterConnected(m_VideoGrabber, m_OnThirdPartyFilterConnectedCb);
      }
      remove { m_OnThirdPartyFilterConnected-=value; if (null==m_OnThirdPartyFilterConnected) _SetOnThirdPartyFilterConnected(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed; scan completion is registered separately from OnTVChannelScanStarted and
    /// OnTVChannelSelected.
    /// </summary>
    public event EventHandler OnTVChannelScanCompleted
    {
      add 
      { 
        m_OnTVChannelScanCompleted+=value;
        if (null==m_OnTVChannelScanCompletedCb)
        {
          m_OnTVChannelScanCompletedCb = new TOnTVChannelScanCompletedCb(OnTVChannelScanCompletedCb);
        }        
        _SetOnTVChannelScanCompleted(m_VideoGrabber, m_OnTVChannelScanCompletedCb); 
      }
      remove { m_OnTVChannelScanCompleted-=value; if (null==m_OnTVChannelScanCompleted) _SetOnTVChannelScanCompleted(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Subscribing here does not register the completion or channel-selected callbacks; each has
    /// its own field pair.
    /// </summary>
    public event OnTVChannelScanStartedEventHandler OnTVChannelScanStarted
    {
      add
      {
        m_OnTVChannelScanStarted+=value;
        if (null==m_OnTVChannelScanStartedCb)
        {
          m_OnTVChannelScanStartedCb = new TOnTVChannelScanStartedCb(OnTVChannelScanStartedCb);
        }
        _SetOnTVChannelScanStarted(m_VideoGrabber, m_OnTVChannelScanStartedCb); 
      }
      remove { m_OnTVChannelScanStarted-=value; if (null==m_OnTVChannelScanStarted) _SetOnTVChannelScanStarted(m_VideoGrabber, null); }
    }

    public event OnTVChannelSelectedEventHandler OnTVChannelSelected
    {
      add
      {
        m_OnTVChannelSelected+=value;
        if (null==m_OnTVChannelSelectedCb)
        {
          m_OnTVChannelSelectedCb = new TOnTVChannelSelectedCb(OnTVChannelSelectedCb);
        }        
        _SetOnTVChannelSelected(m_VideoGrabber, m_OnTVChannelSelectedCb); 
      }
      remove { m_OnTVChannelSelected-=value; if (null==m_OnTVChannelSelected) _SetOnTVChannelSelected(m_VideoGrabber, null); }
    }

    /// <summary>
    /// The wrapper for video compression settings is registered on each add and cleared once
    /// m_OnVideoCompressionSettings becomes null.
    /// </summary>
    public event OnVideoCompressionSettingsEventHandler OnVideoCompressionSettings
    {
      add 
      { 
        m_OnVideoCompressionSettings+=value;
        if (null==m_OnVideoCompressionSettingsCb)
        {
          m_OnVideoCompressionSettingsCb = new TOnVideoCompressionSettingsCb(OnVideoCompressionSettingsCb);
        }        
        _SetOnVideoCompressionSettings(m_VideoGrabber, m_OnVideoCompressionSettingsCb); 
      }
      remove { m_OnVideoCompressionSettings-=value; if (null==m_OnVideoCompressionSettings) _SetOnVideoCompressionSettings(m_VideoGrabber, null); }
    }

    /// <summary>
    /// EventHandler-typed. It is registered through _SetOnVideoDeviceSelected, unlike the
    /// audio-device method at the top of this part, whose registration is not made here.
    /// </summary>
    public event EventHandler OnVideoDeviceSelected
    {
      add 
      {
        m_OnVideoDeviceSelected+=value;
        if (null==m_OnVideoDeviceSelectedCb)
        {
          m_OnVideoDeviceSelectedCb = new TOnVideoDeviceSelectedCb(OnVideoDeviceSelectedCb);
        }
        _SetOnVideoDeviceSelected(m_VideoGrabber, m_OnVideoDeviceSelectedCb); 
      }
      remove { m_OnVideoDeviceSelected-=value; if (null==m_OnVideoDeviceSelected) _SetOnVideoDeviceSelected(m_VideoGrabber, null); }
    }

    /// <summary>
    /// Uses its own handler type and follows the same rule as every event here: each add passes the
    /// cached wrapper, and the remove that empties the list passes null.
    /// </summary>
    public event OnVideoFromBitmapsNextFrameNeededEventHandler OnVideoFromBitmapsNextFrameNeeded
    {
      add 
      {
        m_OnVideoFromBitmapsNextFrameNeeded+=value;
        if (null==m_OnVideoFromBitmapsNextFrameNeededCb)
        {
          m_OnVideoFromBitmapsNextFrameNeededCb = new TOnVideoFromBitmapsNextFrameNeededCb(OnVideoFromBitmapsNextFrameNeededCb);
        }        
        _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, m_OnVideoFromBitmapsNextFrameNeededCb); 
      }
      remove { m_OnVideoFromBitmapsNextFrameNeeded-=value; if (null==m_OnVideoFromBitmapsNextFrameNeeded) _SetOnVideoFromBitmapsNextFrameNeeded(m_VideoGrabber, null); }
    }
  }
}
