/*
 * Hosts an unmanaged video engine inside a WinForms user control and turns the engine's
 * notifications into managed events. The constructor creates the native instance and keeps its
 * handle in m_VideoGrabber, which every later native call receives. It then subscribes to the
 * control's own layout, size, handle-creation and video-resize events, so the native window is
 * parented to this control and sized to it. The long run of methods ending in Cb have
 * unmanaged-compatible signatures, as their MarshalAs attributes show. Each one checks its
 * matching event field and does nothing when no handler is attached. Otherwise it copies the
 * marshalled arguments into an event-args object and raises the event with this control as sender.
 * Where a parameter is passed by ref, the handler's edited value is copied back, so the unmanaged
 * caller sees the handler's answer.
 */
using System;
using System.IO;
using System.Runtime;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

// ****************************************************************************
namespace VidGrab
{
    [ToolboxBitmap(typeof(VideoGrabber), "VidGrab.VideoGrabber.bmp")] 
    public partial class VideoGrabber : System.Windows.Forms.UserControl
    {
        // We have to check if it's running in 32-bit mode as certain APIs do not
        // provide a 64-bit equivalent.
        private static bool IsRunningOnWin64() 
        { 
            // A pointer is 8 bytes in a 64-bit process and 4 bytes in a 32-bit one, so this
            // returns true only when the process itself runs as 64-bit. It does not report whether
            // the operating system is 64-bit. The result only chooses which setup advice the
            // constructor shows when loading the native library fails.
            return ((IntPtr.Size) == 8); 
        } 

        /// <summary>
        /// Builds the control in a fixed order: designer components, then the native instance, then
        /// event wiring. The native handle must exist before any wired handler runs, because every
        /// handler passes m_VideoGrabber to a native call.
        /// </summary>
        public VideoGrabber()
        {
            InitializeComponent();

            try 
            {
                // This is the first call into the native library, so a missing or wrong-bitness
                // DLL fails here. The handle it returns is kept for the life of the control and
                // passed as the first argument of every later native call.
                m_VideoGrabber = _CreateVideoGrabber(0);
            }
            catch
            {
                // Any exception from the creation call ends up here, whatever its type. The
                // message is then built from a fixed first line plus advice that depends on the
                // bitness check above.
                string error = "VideoEncoderPlayer.Internal.dll failed to load.\n\n";
                // In a 64-bit process the advice adds the x86 target-platform step, because it is
                // built on the premise that the library has no 64-bit form.
                if (IsRunningOnWin64()) error += "A) on the development platform, copy TVideoGrabber_7.6.214.7.dll in the \\Windows\\SysWOW64 folder\n\nB) be sure to compile with 'x86' as target platform.";
                else error += "On the development platform, copy  TVideoGrabber_7.6.214.7.dll\n- in the \\Windows\\System32 folder (on 32 bits platforms)\n-in the \\Windows\\SysWOW64 folder (on 64 bits platforms)";
                // The message box is shown first, so the user sees the advice even if the caller
                // catches the exception that follows.
                System.Windows.Forms.MessageBox.Show(error);
                // Rethrowing as FileNotFoundException, with DLLLib as the file name, makes the
                // constructor fail. No half-built control without a native instance is ever
                // returned, and none of the event wiring below takes place.
                throw new System.IO.FileNotFoundException(error, DLLLib);
            }

            // Set after the native instance exists. Changing the border can alter the client area
            // and raise layout, which calls into the native code.
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            // Both Layout and SizeChanged are wired, so the native window follows the control
            // whether its bounds change through the layout engine or through a direct size
            // assignment.
            Layout           += new System.Windows.Forms.LayoutEventHandler (VideoGrabber_Layout);
            SizeChanged      += new System.EventHandler(VideoGrabber_SizeChanged);
            // The control listens to its own OnResizeVideo event. VideoGrabber_OnResizeVideo can
            // then grow or shrink the control to the video's preferred size when auto-size is on.
            OnResizeVideo    += new OnResizeVideoEventHandler(VideoGrabber_OnResizeVideo);
            // Parenting waits for HandleCreated, because the window handle does not exist yet
            // while the constructor runs. This event is raised again whenever the handle is
            // recreated.
            HandleCreated    += new EventHandler(VideoGrabber_HandleCreated);
        }

        private void VideoGrabber_HandleCreated(object sender, System.EventArgs e)
        {
            // Hands the control's window handle to the native instance, so its video window
            // becomes a child of this control. The handle is narrowed to a 32-bit int, because the
            // native call takes an int.
            _SetParentWindow(m_VideoGrabber, Handle.ToInt32());
        }
        
        private void VideoGrabber_Layout(object sender, LayoutEventArgs e)
        {
            // AffectedProperty may be null for layouts not tied to a specific property. It is
            // tested before Equals, so such layouts are skipped without a null dereference.
            if (e.AffectedProperty != null)
            {
                // Only a Bounds change repositions the native window. Layout raised for child or
                // other property changes is ignored, which avoids needless native calls.
                if (e.AffectedProperty.Equals("Bounds"))
                {
                    // The native window is always placed at the control's origin (0,0) with the
                    // control's full Width and Height. For a 320x240 control the call is therefore
                    // (handle, 0, 0, 320, 240).
                    _SetLocation(m_VideoGrabber, 0, 0, Width, Height);
                }
            }
        }

        private void VideoGrabber_SizeChanged(object sender, System.EventArgs e)
        {
            // Uses the same rectangle as the Layout handler. Whichever of the two events fires,
            // the native window ends up covering the control from its top-left corner.
            _SetLocation(m_VideoGrabber, 0, 0, Width, Height);
        }

        private void VideoGrabber_OnResizeVideo(object sender, TOnResizeVideoEventArgs e)
        {
            // Auto-sizing applies when either display is both embedded and set to auto-size. If
            // neither display is embedded with auto-size on, the control keeps its current size
            // and the event is ignored.
            if ((Display_Embedded && Display_AutoSize) || (DualDisplay_Embedded && DualDisplay_AutoSize))
            {
                // The event's own source dimensions are not used; the size comes from the engine's
                // aspect-ratio-corrected values instead. Assigning Width raises SizeChanged, which
                // calls _SetLocation right away with the new width and the old height.
                Width  = _GetVideoWidth_PreferredAspectRatio(m_VideoGrabber);
                // Height is assigned second and raises SizeChanged again, so the native window
                // gets two updates. For example, a preferred size of 640x360 on a 320x240 control
                // first gives 640x240 and then 640x360.
                Height = _GetVideoHeight_PreferredAspectRatio(m_VideoGrabber);
            }
        }

        private void VideoGrabber_Load(object sender, System.EventArgs e)
        {
        }

        //*************************************************************************************************************************
        private delegate void TOnAudioDeviceSelectedCb ([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        /// <summary>
        /// Declares the unmanaged shape for the audio peak notification. The four levels cross as
        /// 8-byte doubles (R8): a percent and a decibel value for each of the left and right
        /// channels.
        /// </summary>
        private delegate void TOnAudioPeakCb ([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.R8)] double Left_Percent, [MarshalAs(UnmanagedType.R8)] double Left_DB, [MarshalAs(UnmanagedType.R8)] double Right_Percent, [MarshalAs(UnmanagedType.R8)] double Right_DB);
        /// <summary>
        /// Username and Password are ref LPStr parameters. The native side passes strings in and
        /// reads the handler's replacements back out as ANSI strings.
        /// </summary>
        private delegate void TOnAuthenticationNeededCb ([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TAuthenticationType AuthenticationType, [MarshalAs(UnmanagedType.LPStr)] string Realm, [MarshalAs(UnmanagedType.LPStr)] string Server, [MarshalAs(UnmanagedType.LPStr)] ref string Username, [MarshalAs(UnmanagedType.LPStr)] ref string Password);
        /// <summary>
        /// Gives a handler a chance to supply credentials. It is called with the authentication
        /// type, realm and server, and preloads the event args with the incoming username and
        /// password. If no handler is attached, both ref strings are left exactly as passed in.
        /// </summary>
        private void OnAuthenticationNeededCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TAuthenticationType AuthenticationType, [MarshalAs(UnmanagedType.LPStr)] string Realm, [MarshalAs(UnmanagedType.LPStr)] string Server, [MarshalAs(UnmanagedType.LPStr)] ref string Username, [MarshalAs(UnmanagedType.LPStr)] ref string Password)
        {
            if (m_OnAuthenticationNeeded != null)
            {
                TOnAuthenticationNeededEventArgs parms = new TOnAuthenticationNeededEventArgs();
                parms.sender        = Sender;
                parms.authenticationType = AuthenticationType;
                parms.realm         = Realm;
                parms.server        = Server;
                parms.username      = Username;
                parms.password      = Password;
                // Handlers run synchronously here. The write-back below only happens after every
                // subscribed handler has returned, so the last handler to set a value wins.
                m_OnAuthenticationNeeded(this, parms);
                // Copying back is what returns the credentials to the caller. Without these two
                // lines, edits a handler makes to parms.username or parms.password would never
                // leave the managed side.
                Username            = parms.username;
                Password            = parms.password;
            }
        }
        /// <summary>
        /// FrameRate and Duration are passed by ref, so the notification doubles as a request a
        /// handler can answer by overriding either value. FileName and the uint frame count are
        /// input only.
        /// </summary>
        private delegate void TOnAVIDurationUpdatedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.U4)] uint Frames, [MarshalAs(UnmanagedType.R8)] ref double FrameRate, [MarshalAs(UnmanagedType.I8)] ref long Duration);
        /// <summary>
        /// Reports a file's frame count, frame rate and duration. Only FrameRate and Duration are
        /// copied back after the handler runs. Any change a handler makes to parms.fileName or
        /// parms.frames is discarded.
        /// </summary>
        private void OnAVIDurationUpdatedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.U4)] uint Frames, [MarshalAs(UnmanagedType.R8)] ref double FrameRate, [MarshalAs(UnmanagedType.I8)] ref long Duration)
        {
            if (m_OnAVIDurationUpdated != null)
            {
                TOnAVIDurationUpdatedEventArgs parms = new TOnAVIDurationUpdatedEventArgs();
                parms.sender        = Sender;
                parms.fileName      = FileName;
                parms.frames        = Frames;
                parms.frameRate     = FrameRate;
                parms.duration      = Duration;
                m_OnAVIDurationUpdated(this, parms);
                FrameRate           = parms.frameRate;
                Duration            = parms.duration;
            }
        }
        /// <summary>
        /// Declares the unmanaged shape of a notification that carries only the two ints and no
        /// data of its own.
        /// </summary>
        private delegate void TOnBacktimedFramesCountReachedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        /// <summary>
        /// The Object argument is accepted but never forwarded. Here even Sender is dropped,
        /// because the event carries a plain EventArgs, and handlers receive this control as the
        /// sender instead.
        /// </summary>
        private void OnBacktimedFramesCountReachedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnBacktimedFramesCountReached != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnBacktimedFramesCountReached(this, parms);
            }
        }
        /// <summary>
        /// Besides the numeric progress values, a free-text Comment arrives as an ANSI string.
        /// </summary>
        private delegate void TOnBitmapsLoadingProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration, [MarshalAs(UnmanagedType.LPStr)] string Comment);
        /// <summary>
        /// Raises progress while bitmaps load. It uses the commented progress args type, whose
        /// extra comment field sets it apart from the plain progress args used for the
        /// preallocation and reencoding operations below.
        /// </summary>
        private void OnBitmapsLoadingProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration, [MarshalAs(UnmanagedType.LPStr)] string Comment)
        {
            if (m_OnBitmapsLoadingProgress != null)
            {
                TOnProgressCommentedEventArgs parms = new TOnProgressCommentedEventArgs();
                parms.sender        = Sender;
                parms.percent       = Percent;
                parms.position      = Position;
                parms.duration      = Duration;
                parms.comment       = Comment;
                m_OnBitmapsLoadingProgress(this, parms);
            }
        }
        /// <summary>
        /// Declares the unmanaged shape of the click notification, which has no payload beyond the
        /// object and sender ints.
        /// </summary>
        private delegate void TOnClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender);
        /// <summary>
        /// Forwards a click reported by the native window as a plain EventArgs event. Clicks on the
        /// embedded video window arrive through this path.
        /// </summary>
        private void OnClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnClick != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnClick(this, parms);
            }
        }
        /// <summary>
        /// Connected tells connection from disconnection within one event, with ClientInfo
        /// describing the peer. Bool fields are marshalled as 4-byte Win32 BOOL values.
        /// </summary>
        private void OnClientConnectionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool Connected, [MarshalAs(UnmanagedType.LPStr)] string ClientInfo)
        {
            if (m_OnClientConnection != null)
            {
                TOnClientConnectionEventArgs parms = new TOnClientConnectionEventArgs();
                parms.sender        = Sender;
                parms.connected     = Connected;
                parms.clientInfo    = ClientInfo;
                m_OnClientConnection(this, parms);
            }
        }
        /// <summary>
        /// The color key arrives as a single 32-bit int and is forwarded as is, without any
        /// conversion to a Color.
        /// </summary>
        private void OnColorKeyChangeCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int ColorKey)
        {
            if (m_OnColorKeyChange != null)
            {
                TOnColorKeyChangeEventArgs parms = new TOnColorKeyChangeEventArgs();
                parms.sender        = Sender;
                parms.colorKey      = ColorKey;
                m_OnColorKeyChange(this, parms);
            }
        }
        /// <summary>
        /// Ends a preallocated-data copy with source, destination and success flag. It shares its
        /// args type with reencoding completion, so one handler can serve both if it tells them
        /// apart by the event it was attached to.
        /// </summary>
        private void OnCopyPreallocDataCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success)
        {
            if (m_OnCopyPreallocDataCompleted != null)
            {
                TOnSourceFileToDestFileCompletedEventArgs parms = new TOnSourceFileToDestFileCompletedEventArgs();
                parms.sender        = Sender;
                parms.sourceFile    = SourceFile;
                parms.destFile      = DestFile;
                parms.success       = Success;
                m_OnCopyPreallocDataCompleted(this, parms);
            }
        }
        /// <summary>
        /// Progress for the same copy operation. Percent is a 32-bit int, while Position and
        /// Duration are 64-bit values passed through unchanged.
        /// </summary>
        private void OnCopyPreallocDataProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration)
        {
            if (m_OnCopyPreallocDataProgress != null)
            {
                TOnProgressEventArgs parms = new TOnProgressEventArgs();
                parms.sender        = Sender;
                parms.percent       = Percent;
                parms.position      = Position;
                parms.duration      = Duration;
                m_OnCopyPreallocDataProgress(this, parms);
            }
        }
        /// <summary>
        /// Starts the copy sequence: started, then progress, then completed, as reported by the
        /// native side. Only source and destination names are known at this point.
        /// </summary>
        private void OnCopyPreallocDataStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile)
        {
            if (m_OnCopyPreallocDataStarted != null)
            {
                TOnSourceFileToDestFileStartedEventArgs parms = new TOnSourceFileToDestFileStartedEventArgs();
                parms.sender        = Sender;
                parms.sourceFile    = SourceFile;
                parms.destFile      = DestFile;
                m_OnCopyPreallocDataStarted(this, parms);
            }
        }
        /// <summary>
        /// Creating a preallocated file reports a single file name and a success flag. A separate
        /// args type is used here, because there is no destination file.
        /// </summary>
        private void OnCreatePreallocFileCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success)
        {
            if (m_OnCreatePreallocFileCompleted != null)
            {
                TOnCreatePreallocatedFileCompletedEventArgs parms = new TOnCreatePreallocatedFileCompletedEventArgs();
                parms.sender        = Sender;
                parms.fileName      = FileName;
                parms.success       = Success;
                m_OnCreatePreallocFileCompleted(this, parms);
            }
        }
        /// <summary>
        /// Uses the same plain progress args type as the copy and reencoding progress callbacks.
        /// </summary>
        private void OnCreatePreallocFileProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration)
        {
            if (m_OnCreatePreallocFileProgress != null)
            {
                TOnProgressEventArgs parms = new TOnProgressEventArgs();
                parms.sender        = Sender;
                parms.percent       = Percent;
                parms.position      = Position;
                parms.duration      = Duration;
                m_OnCreatePreallocFileProgress(this, parms);
            }
        }
        /// <summary>
        /// Uses the generic file-notification args, the same type as recording start, since only a
        /// file name is carried.
        /// </summary>
        private void OnCreatePreallocFileStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName)
        {
            if (m_OnCreatePreallocFileStarted != null)
            {
                TOnFileNotificationEventArgs parms = new TOnFileNotificationEventArgs();
                parms.sender        = Sender;
                parms.fileName      = FileName;
                m_OnCreatePreallocFileStarted(this, parms);
            }
        }
        /// <summary>
        /// The double-click is forwarded like the click, with no coordinates or button information.
        /// </summary>
        private void OnDblClickCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnDblClick != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnDblClick(this, parms);
            }
        }
        /// <summary>
        /// Two independent flags describe the change. Arrival versus removal and video versus audio
        /// give four combinations in one event, together with the device name and its index.
        /// </summary>
        private void OnDeviceArrivalOrRemovalCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool IsDeviceArrival, [MarshalAs(UnmanagedType.Bool)] bool IsVideoDevice, [MarshalAs(UnmanagedType.LPStr)] string DeviceName, [MarshalAs(UnmanagedType.I4)] int DeviceIndex)
        {
            if (m_OnDeviceArrivalOrRemoval != null)
            {
                TOnDeviceArrivalOrRemovalEventArgs parms = new TOnDeviceArrivalOrRemovalEventArgs();
                parms.sender        = Sender;
                parms.isDeviceArrival = IsDeviceArrival;
                parms.isVideoDevice = IsVideoDevice;
                parms.deviceName    = DeviceName;
                parms.deviceIndex   = DeviceIndex;
                m_OnDeviceArrivalOrRemoval(this, parms);
            }
        }
        /// <summary>
        /// Signals loss of the current device without any detail. A handler has to query the
        /// control for state if it needs more.
        /// </summary>
        private void OnDeviceLostCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnDeviceLost != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnDeviceLost(this, parms);
            }
        }
        /// <summary>
        /// Passes the streaming host URL along with its host name and port as separate fields, so a
        /// handler does not have to parse the URL.
        /// </summary>
        private void OnDirectNetworkStreamingHostUrlCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string HostUrl, [MarshalAs(UnmanagedType.LPStr)] string HostName, [MarshalAs(UnmanagedType.I4)] int HostPort)
        {
            if (m_OnDirectNetworkStreamingHostUrl != null)
            {
                TOnDirectNetworkStreamingHostUrlEventArgs parms = new TOnDirectNetworkStreamingHostUrlEventArgs();
                parms.sender        = Sender;
                parms.hostUrl       = HostUrl;
                parms.hostName      = HostName;
                parms.hostPort      = HostPort;
                m_OnDirectNetworkStreamingHostUrl(this, parms);
            }
        }
        /// <summary>
        /// Raised with no payload. Any reaction to a full disk is left to the handler.
        /// </summary>
        private void OnDiskFullCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnDiskFull != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnDiskFull(this, parms);
            }
        }
        /// <summary>
        /// Source and the X, Y drop coordinates are ints forwarded as received. X and Y are not
        /// converted between coordinate systems.
        /// </summary>
        private void OnDragDropCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y)
        {
            if (m_OnDragDrop != null)
            {
                TOnDragDropNotificationEventArgs parms = new TOnDragDropNotificationEventArgs();
                parms.sender        = Sender;
                parms.source        = Source;
                parms.x             = X;
                parms.y             = Y;
                m_OnDragDrop(this, parms);
            }
        }
        /// <summary>
        /// Accept is preloaded with the value passed in. If a handler never touches parms.accept,
        /// the original answer is written back unchanged.
        /// </summary>
        private void OnDragOverCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Source, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y, TDragAction State, [MarshalAs(UnmanagedType.Bool)] ref bool Accept)
        {
            if (m_OnDragOver != null)
            {
                TOnDragOverNotificationEventArgs parms = new TOnDragOverNotificationEventArgs();
                parms.sender        = Sender;
                parms.source        = Source;
                parms.x             = X;
                parms.y             = Y;
                parms.state         = State;
                parms.accept        = Accept;
                m_OnDragOver(this, parms);
                // Only Accept returns to the caller. Edits to position, source or drag state in
                // the args stay on the managed side.
                Accept              = parms.accept;
            }
        }
        /// <summary>
        /// Carries both a numeric state and its text label, so handlers can compare on the number
        /// and display the label.
        /// </summary>
        private void OnDVCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int NewStateValue, [MarshalAs(UnmanagedType.LPStr)] string NewStateLabel)
        {
            if (m_OnDVCommandCompleted != null)
            {
                TOnDVCommandCompletedEventArgs parms = new TOnDVCommandCompletedEventArgs();
                parms.sender        = Sender;
                parms.newStateValue = NewStateValue;
                parms.newStateLabel = NewStateLabel;
                m_OnDVCommandCompleted(this, parms);
            }
        }
        /// <summary>
        /// DeliverNewFrame is a ref BOOL. A handler can flip it, and the new value is copied back
        /// after the event returns.
        /// </summary>
        private void OnDVDiscontinuityCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] ref bool DeliverNewFrame)
        {
            if (m_OnDVDiscontinuity != null)
            {
                TOnDVDiscontinuityEventArgs parms = new TOnDVDiscontinuityEventArgs();
                parms.sender        = Sender;
                parms.deliverNewFrame = DeliverNewFrame;
                m_OnDVDiscontinuity(this, parms);
                DeliverNewFrame     = parms.deliverNewFrame;
            }
        }
        /// <summary>
        /// The window handle arrives as an int along with the window's name and class strings. No
        /// filtering is applied before the event is raised.
        /// </summary>
        private void OnEnumerateWindowsCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int WindowHandle, [MarshalAs(UnmanagedType.LPStr)] string WindowName, [MarshalAs(UnmanagedType.LPStr)] string WindowClass)
        {
            if (m_OnEnumerateWindows != null)
            {
                TOnEnumerateWindowsEventArgs parms = new TOnEnumerateWindowsEventArgs();
                parms.sender        = Sender;
                parms.windowHandle  = WindowHandle;
                parms.windowName    = WindowName;
                parms.windowClass   = WindowClass;
                m_OnEnumerateWindows(this, parms);
            }
        }
        /// <summary>
        /// Has the widest payload of the frame callbacks. The bitmap handle is a 32-bit int, frame
        /// numbers are unsigned 32-bit, frame times 64-bit, and DestType together with FileName
        /// says where the capture went. Nothing is written back.
        /// </summary>
        private void OnFrameCaptureCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.I4)] int BitmapWidth, [MarshalAs(UnmanagedType.I4)] int BitmapHeight, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, TFrameCaptureDest DestType, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success, [MarshalAs(UnmanagedType.I4)] int FrameId)
        {
            if (m_OnFrameCaptureCompleted != null)
            {
                TOnFrameCaptureCompletedEventArgs parms = new TOnFrameCaptureCompletedEventArgs();
                parms.sender        = Sender;
                parms.frameBitmapHandle = FrameBitmapHandle;
                parms.bitmapWidth   = BitmapWidth;
                parms.bitmapHeight  = BitmapHeight;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.destType      = DestType;
                parms.fileName      = FileName;
                parms.success       = Success;
                parms.frameId       = FrameId;
                m_OnFrameCaptureCompleted(this, parms);
            }
        }
        /// <summary>
        /// The device context arrives as a 32-bit int, together with the frame's number, time and
        /// id, so a handler can draw onto it.
        /// </summary>
        private void OnFrameOverlayUsingDCCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Dc, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId)
        {
            if (m_OnFrameOverlayUsingDC != null)
            {
                TOnFrameOverlayUsingDCEventArgs parms = new TOnFrameOverlayUsingDCEventArgs();
                parms.sender        = Sender;
                parms.dc            = Dc;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                m_OnFrameOverlayUsingDC(this, parms);
            }
        }
        /// <summary>
        /// Like the DC variant, but the handler gets a bitmap handle instead of a device context.
        /// The frame identity fields are the same.
        /// </summary>
        private void OnFrameOverlayUsingDIBCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId)
        {
            if (m_OnFrameOverlayUsingDIB != null)
            {
                TOnFrameOverlayUsingDIBEventArgs parms = new TOnFrameOverlayUsingDIBEventArgs();
                parms.sender        = Sender;
                parms.frameBitmapHandle = FrameBitmapHandle;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                m_OnFrameOverlayUsingDIB(this, parms);
            }
        }
        /// <summary>
        /// Shares its args type with the trackbar position callback, so both events carry exactly
        /// frame number, frame time and frame id.
        /// </summary>
        private void OnFrameProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId)
        {
            if (m_OnFrameProgress != null)
            {
                TOnFrameProgressEventArgs parms = new TOnFrameProgressEventArgs();
                parms.sender        = Sender;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                m_OnFrameProgress(this, parms);
            }
        }
        private void OnGraphBuiltCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnGraphBuilt != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnGraphBuilt(this, parms);
            }
        }
        private void OnInactiveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnInactive != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnInactive(this, parms);
            }
        }
        /// <summary>
        /// Key is marshalled as a single byte (I1) and passed by ref. A handler may replace it, and
        /// the possibly changed character is copied back. PhysicalKey and VideoWindow are input
        /// only.
        /// </summary>
        private void OnKeyPressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.I1)] ref char Key, [MarshalAs(UnmanagedType.I4)] int PhysicalKey)
        {
            if (m_OnKeyPress != null)
            {
                TOnVideoKeyPressEventArgs parms = new TOnVideoKeyPressEventArgs();
                parms.sender        = Sender;
                parms.videoWindow   = VideoWindow;
                parms.key           = Key;
                parms.physicalKey   = PhysicalKey;
                m_OnKeyPress(this, parms);
                Key                 = parms.key;
            }
        }
        private void OnLastCommandCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnLastCommandCompleted != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnLastCommandCompleted(this, parms);
            }
        }
        /// <summary>
        /// LogType is an enum passed directly, while Severity and the message are ANSI strings
        /// forwarded unchanged.
        /// </summary>
        private void OnLogCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TLogType LogType, [MarshalAs(UnmanagedType.LPStr)] string Severity, [MarshalAs(UnmanagedType.LPStr)] string InfoMsg)
        {
            if (m_OnLog != null)
            {
                TOnLogEventArgs parms = new TOnLogEventArgs();
                parms.sender        = Sender;
                parms.logType       = LogType;
                parms.severity      = Severity;
                parms.infoMsg       = InfoMsg;
                m_OnLog(this, parms);
            }
        }
        /// <summary>
        /// Reports a global motion ratio as a double and the cell with the most motion by X and Y.
        /// CaptureFrame is preloaded from the caller and copied back, so a handler can ask for the
        /// frame to be captured or refuse it.
        /// </summary>
        private void OnMotionDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.R8)] double GlobalMotionRatio, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellX, [MarshalAs(UnmanagedType.I4)] int MaxMotionCellY, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref bool CaptureFrame)
        {
            if (m_OnMotionDetected != null)
            {
                TOnMotionDetectedEventArgs parms = new TOnMotionDetectedEventArgs();
                parms.sender        = Sender;
                parms.globalMotionRatio = GlobalMotionRatio;
                parms.maxMotionCellX = MaxMotionCellX;
                parms.maxMotionCellY = MaxMotionCellY;
                parms.frameBitmapHandle = FrameBitmapHandle;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                parms.captureFrame  = CaptureFrame;
                m_OnMotionDetected(this, parms);
                CaptureFrame        = parms.captureFrame;
            }
        }
        /// <summary>
        /// Mirrors the motion-detected callback without the motion measures. It keeps the same
        /// CaptureFrame round trip, so capture can also be decided for frames without motion.
        /// </summary>
        private void OnMotionNotDetectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int FrameBitmapHandle, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId, [MarshalAs(UnmanagedType.Bool)] ref bool CaptureFrame)
        {
            if (m_OnMotionNotDetected != null)
            {
                TOnMotionNotDetectedEventArgs parms = new TOnMotionNotDetectedEventArgs();
                parms.sender        = Sender;
                parms.frameBitmapHandle = FrameBitmapHandle;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                parms.captureFrame  = CaptureFrame;
                m_OnMotionNotDetected(this, parms);
                CaptureFrame        = parms.captureFrame;
            }
        }
        /// <summary>
        /// Mouse down and mouse up share one args type. The button enum and coordinates are
        /// forwarded, along with which video window the event came from.
        /// </summary>
        private void OnMouseDownCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y)
        {
            if (m_OnMouseDown != null)
            {
                TOnVideoMouseUpDownEventArgs parms = new TOnVideoMouseUpDownEventArgs();
                parms.sender        = Sender;
                parms.videoWindow   = VideoWindow;
                parms.button        = Button;
                parms.x             = X;
                parms.y             = Y;
                m_OnMouseDown(this, parms);
            }
        }
        /// <summary>
        /// Mouse move carries no button state, only the video window and the X and Y coordinates.
        /// </summary>
        private void OnMouseMoveCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y)
        {
            if (m_OnMouseMove != null)
            {
                TOnVideoMouseMoveEventArgs parms = new TOnVideoMouseMoveEventArgs();
                parms.sender        = Sender;
                parms.videoWindow   = VideoWindow;
                parms.x             = X;
                parms.y             = Y;
                m_OnMouseMove(this, parms);
            }
        }
        /// <summary>
        /// Same payload and args type as mouse down, only raised through the mouse-up event.
        /// </summary>
        private void OnMouseUpCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, TMouseButton Button, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y)
        {
            if (m_OnMouseUp != null)
            {
                TOnVideoMouseUpDownEventArgs parms = new TOnVideoMouseUpDownEventArgs();
                parms.sender        = Sender;
                parms.videoWindow   = VideoWindow;
                parms.button        = Button;
                parms.x             = X;
                parms.y             = Y;
                m_OnMouseUp(this, parms);
            }
        }
        /// <summary>
        /// Wheel direction is a single bool, so handlers learn only up or down and not a step
        /// count.
        /// </summary>
        private void OnMouseWheelCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int VideoWindow, [MarshalAs(UnmanagedType.Bool)] bool DirectionUp, [MarshalAs(UnmanagedType.I4)] int X, [MarshalAs(UnmanagedType.I4)] int Y)
        {
            if (m_OnMouseWheel != null)
            {
                TOnMouseWheelEventArgs parms = new TOnMouseWheelEventArgs();
                parms.sender        = Sender;
                parms.videoWindow   = VideoWindow;
                parms.directionUp   = DirectionUp;
                parms.x             = X;
                parms.y             = Y;
                m_OnMouseWheel(this, parms);
            }
        }
        /// <summary>
        /// Raised with no payload when the notification arrives; its meaning comes only from which
        /// event fires.
        /// </summary>
        private void OnNoVideoDevicesCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnNoVideoDevices != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnNoVideoDevices(this, parms);
            }
        }
        /// <summary>
        /// StartingToBuffer tells the start of buffering from its end, so one event covers both
        /// transitions.
        /// </summary>
        private void OnPlayerBufferingDataCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool StartingToBuffer)
        {
            if (m_OnPlayerBufferingData != null)
            {
                TOnPlayerBufferingDataEventArgs parms = new TOnPlayerBufferingDataEventArgs();
                parms.sender        = Sender;
                parms.startingToBuffer = StartingToBuffer;
                m_OnPlayerBufferingData(this, parms);
            }
        }
        /// <summary>
        /// End of playlist and end of stream are separate events with no payload, letting handlers
        /// react to each independently.
        /// </summary>
        private void OnPlayerEndOfPlaylistCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnPlayerEndOfPlaylist != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnPlayerEndOfPlaylist(this, parms);
            }
        }
        private void OnPlayerEndOfStreamCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnPlayerEndOfStream != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnPlayerEndOfStream(this, parms);
            }
        }
        /// <summary>
        /// Reports that the player opened, with no payload.
        /// </summary>
        private void OnPlayerOpenedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnPlayerOpened != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnPlayerOpened(this, parms);
            }
        }
        /// <summary>
        /// Both the old and the new player state are forwarded, so a handler can react to
        /// particular transitions rather than only to the state it ends in.
        /// </summary>
        private void OnPlayerStateChangedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TPlayerState OldPlayerState, TPlayerState NewPlayerState)
        {
            if (m_OnPlayerStateChanged != null)
            {
                TOnPlayerStateChangedEventArgs parms = new TOnPlayerStateChangedEventArgs();
                parms.sender        = Sender;
                parms.oldPlayerState = OldPlayerState;
                parms.newPlayerState = NewPlayerState;
                m_OnPlayerStateChanged(this, parms);
            }
        }
        /// <summary>
        /// Uses the same frame-progress args as OnFrameProgressCb, but raises the trackbar event,
        /// so a UI can bind position updates apart from general frame progress.
        /// </summary>
        private void OnPlayerUpdateTrackbarPositionCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.U4)] uint FrameNumber, [MarshalAs(UnmanagedType.I8)] long FrameTime, [MarshalAs(UnmanagedType.I4)] int FrameId)
        {
            if (m_OnPlayerUpdateTrackbarPosition != null)
            {
                TOnFrameProgressEventArgs parms = new TOnFrameProgressEventArgs();
                parms.sender        = Sender;
                parms.frameNumber   = FrameNumber;
                parms.frameTime     = FrameTime;
                parms.frameId       = FrameId;
                m_OnPlayerUpdateTrackbarPosition(this, parms);
            }
        }
        /// <summary>
        /// Reports that preview started, with no payload.
        /// </summary>
        private void OnPreviewStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnPreviewStarted != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnPreviewStarted(this, parms);
            }
        }
        /// <summary>
        /// The buffer, format and WAVEFORMATEX pointers arrive as 32-bit ints and are passed on as
        /// plain numbers. SampleBufferSize is the buffer's capacity and SampleDataLength how much
        /// of it holds data, with start and stop times as 64-bit values.
        /// </summary>
        private void OnRawAudioSampleCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int pSampleBuffer, [MarshalAs(UnmanagedType.I4)] int SampleBufferSize, [MarshalAs(UnmanagedType.I4)] int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)] int pFormat, [MarshalAs(UnmanagedType.I4)] int pWaveFormatEx, [MarshalAs(UnmanagedType.I8)] long SampleStartTime, [MarshalAs(UnmanagedType.I8)] long SampleStopTime)
        {
            if (m_OnRawAudioSample != null)
            {
                TOnRawAudioSampleEventArgs parms = new TOnRawAudioSampleEventArgs();
                parms.sender        = Sender;
                parms.pSampleBuffer = pSampleBuffer;
                parms.sampleBufferSize = SampleBufferSize;
                parms.sampleDataLength = SampleDataLength;
                parms.formatType    = FormatType;
                parms.pFormat       = pFormat;
                parms.pWaveFormatEx = pWaveFormatEx;
                parms.sampleStartTime = SampleStartTime;
                parms.sampleStopTime = SampleStopTime;
                m_OnRawAudioSample(this, parms);
            }
        }
        /// <summary>
        /// Same layout as the raw audio callback, except the last pointer refers to a
        /// BITMAPINFOHEADER instead of a WAVEFORMATEX. Nothing is copied back, so only changes made
        /// through the pointers themselves reach the caller.
        /// </summary>
        private void OnRawVideoSampleCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int pSampleBuffer, [MarshalAs(UnmanagedType.I4)] int SampleBufferSize, [MarshalAs(UnmanagedType.I4)] int SampleDataLength, TFormatType FormatType, [MarshalAs(UnmanagedType.I4)] int pFormat, [MarshalAs(UnmanagedType.I4)] int pBitmapInfoHeader, [MarshalAs(UnmanagedType.I8)] long SampleStartTime, [MarshalAs(UnmanagedType.I8)] long SampleStopTime)
        {
            if (m_OnRawVideoSample != null)
            {
                TOnRawVideoSampleEventArgs parms = new TOnRawVideoSampleEventArgs();
                parms.sender        = Sender;
                parms.pSampleBuffer = pSampleBuffer;
                parms.sampleBufferSize = SampleBufferSize;
                parms.sampleDataLength = SampleDataLength;
                parms.formatType    = FormatType;
                parms.pFormat       = pFormat;
                parms.pBitmapInfoHeader = pBitmapInfoHeader;
                parms.sampleStartTime = SampleStartTime;
                parms.sampleStopTime = SampleStopTime;
                m_OnRawVideoSample(this, parms);
            }
        }
        /// <summary>
        /// Reports the recorded file name with a success flag, so handlers can tell a failed
        /// recording from a good one.
        /// </summary>
        private void OnRecordingCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.Bool)] bool Success)
        {
            if (m_OnRecordingCompleted != null)
            {
                TOnRecordingCompletedEventArgs parms = new TOnRecordingCompletedEventArgs();
                parms.sender        = Sender;
                parms.fileName      = FileName;
                parms.success       = Success;
                m_OnRecordingCompleted(this, parms);
            }
        }
        /// <summary>
        /// Paused and ready-to-start carry no payload. They are separate events in the recording
        /// sequence, which closes with the completed event above.
        /// </summary>
        private void OnRecordingPausedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnRecordingPaused != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnRecordingPaused(this, parms);
            }
        }
        private void OnRecordingReadyToStartCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnRecordingReadyToStart != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnRecordingReadyToStart(this, parms);
            }
        }
        /// <summary>
        /// Start of recording uses the generic file-notification args, the same type as
        /// preallocated file creation start.
        /// </summary>
        private void OnRecordingStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string FileName)
        {
            if (m_OnRecordingStarted != null)
            {
                TOnFileNotificationEventArgs parms = new TOnFileNotificationEventArgs();
                parms.sender        = Sender;
                parms.fileName      = FileName;
                m_OnRecordingStarted(this, parms);
            }
        }
        /// <summary>
        /// Reencoding completion reuses the source-to-destination completed args from the
        /// preallocated copy.
        /// </summary>
        private void OnReencodingCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success)
        {
            if (m_OnReencodingCompleted != null)
            {
                TOnSourceFileToDestFileCompletedEventArgs parms = new TOnSourceFileToDestFileCompletedEventArgs();
                parms.sender        = Sender;
                parms.sourceFile    = SourceFile;
                parms.destFile      = DestFile;
                parms.success       = Success;
                m_OnReencodingCompleted(this, parms);
            }
        }
        /// <summary>
        /// Reencoding progress uses the same plain progress args as the preallocation callbacks.
        /// </summary>
        private void OnReencodingProgressCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration)
        {
            if (m_OnReencodingProgress != null)
            {
                TOnProgressEventArgs parms = new TOnProgressEventArgs();
                parms.sender        = Sender;
                parms.percent       = Percent;
                parms.position      = Position;
                parms.duration      = Duration;
                m_OnReencodingProgress(this, parms);
            }
        }
        /// <summary>
        /// Reencoding start reuses the source-to-destination started args, so started, progress and
        /// completed follow the same pattern as the copy operation.
        /// </summary>
        private void OnReencodingStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.LPStr)] string SourceFile, [MarshalAs(UnmanagedType.LPStr)] string DestFile)
        {
            if (m_OnReencodingStarted != null)
            {
                TOnSourceFileToDestFileStartedEventArgs parms = new TOnSourceFileToDestFileStartedEventArgs();
                parms.sender        = Sender;
                parms.sourceFile    = SourceFile;
                parms.destFile      = DestFile;
                m_OnReencodingStarted(this, parms);
            }
        }
        /// <summary>
        /// Reports reinitialization with no payload.
        /// </summary>
        private void OnReinitializingCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnReinitializing != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnReinitializing(this, parms);
            }
        }
        /// <summary>
        /// Forwards the new source width and height. The control's own auto-size handler does not
        /// read these values and queries preferred sizes from the native instance instead.
        /// </summary>
        private void OnResizeVideoCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int SourceWidth, [MarshalAs(UnmanagedType.I4)] int SourceHeight)
        {
            if (m_OnResizeVideo != null)
            {
                TOnResizeVideoEventArgs parms = new TOnResizeVideoEventArgs();
                parms.sender        = Sender;
                parms.sourceWidth   = SourceWidth;
                parms.sourceHeight  = SourceHeight;
                m_OnResizeVideo(this, parms);
            }
        }
        /// <summary>
        /// Location says which third-party filter list was involved and Index which entry. Intf is
        /// passed through as an unsigned value without interpretation.
        /// </summary>
        private void OnThirdPartyFilterConnectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, TThirdPartyFilterList Location, [MarshalAs(UnmanagedType.I4)] int Index, [MarshalAs(UnmanagedType.I4)] uint Intf)
        {
            if (m_OnThirdPartyFilterConnected != null)
            {
                TOnThirdPartyFilterConnectedEventArgs parms = new TOnThirdPartyFilterConnectedEventArgs();
                parms.sender        = Sender;
                parms.location      = Location;
                parms.index         = Index;
                parms.intf          = Intf;
                m_OnThirdPartyFilterConnected(this, parms);
            }
        }
        private void OnTVChannelScanCompletedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnTVChannelScanCompleted != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnTVChannelScanCompleted(this, parms);
            }
        }
        /// <summary>
        /// Gives the channel range of the scan that is starting. The completed callback above
        /// carries no results, so per-channel details come through the channel-selected event.
        /// </summary>
        private void OnTVChannelScanStartedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int MinChannel, [MarshalAs(UnmanagedType.I4)] int MaxChannel)
        {
            if (m_OnTVChannelScanStarted != null)
            {
                TOnTVChannelScanStartedEventArgs parms = new TOnTVChannelScanStartedEventArgs();
                parms.sender        = Sender;
                parms.minChannel    = MinChannel;
                parms.maxChannel    = MaxChannel;
                m_OnTVChannelScanStarted(this, parms);
            }
        }
        /// <summary>
        /// Besides the channel and its lock state, four frequencies are forwarded as ints: the
        /// default, the overridden, and the tuner's video and audio frequencies.
        /// </summary>
        private void OnTVChannelSelectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.I4)] int Channel, [MarshalAs(UnmanagedType.Bool)] bool Locked, [MarshalAs(UnmanagedType.I4)] int DefaultVideoFrequency, [MarshalAs(UnmanagedType.I4)] int OverriddenVideoFrequency, [MarshalAs(UnmanagedType.I4)] int TunerVideoFrequency, [MarshalAs(UnmanagedType.I4)] int TunerAudioFrequency)
        {
            if (m_OnTVChannelSelected != null)
            {
                TOnTVChannelSelectedEventArgs parms = new TOnTVChannelSelectedEventArgs();
                parms.sender        = Sender;
                parms.channel       = Channel;
                parms.locked        = Locked;
                parms.defaultVideoFrequency = DefaultVideoFrequency;
                parms.overriddenVideoFrequency = OverriddenVideoFrequency;
                parms.tunerVideoFrequency = TunerVideoFrequency;
                parms.tunerAudioFrequency = TunerAudioFrequency;
                m_OnTVChannelSelected(this, parms);
            }
        }
        /// <summary>
        /// Five Can flags report which compression settings apply, and five defaults give their
        /// starting values. Default quality is the only double and the rest are ints.
        /// </summary>
        private void OnVideoCompressionSettingsCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool CanKeyFrameRate, [MarshalAs(UnmanagedType.Bool)] bool CanPFramesPerKeyFrame, [MarshalAs(UnmanagedType.Bool)] bool CanQuality, [MarshalAs(UnmanagedType.Bool)] bool CanWindowSize, [MarshalAs(UnmanagedType.Bool)] bool CanSpecifyDataRate, [MarshalAs(UnmanagedType.I4)] int DefaultFrameRate, [MarshalAs(UnmanagedType.I4)] int DefaultPFramesPerKey, [MarshalAs(UnmanagedType.R8)] double DefaultQuality, [MarshalAs(UnmanagedType.I4)] int DefaultWindowSize, [MarshalAs(UnmanagedType.I4)] int DefaultDataRate)
        {
            if (m_OnVideoCompressionSettings != null)
            {
                TOnVideoCompressionSettingsEventArgs parms = new TOnVideoCompressionSettingsEventArgs();
                parms.sender        = Sender;
                parms.canKeyFrameRate = CanKeyFrameRate;
                parms.canPFramesPerKeyFrame = CanPFramesPerKeyFrame;
                parms.canQuality    = CanQuality;
                parms.canWindowSize = CanWindowSize;
                parms.canSpecifyDataRate = CanSpecifyDataRate;
                parms.defaultFrameRate = DefaultFrameRate;
                parms.defaultPFramesPerKey = DefaultPFramesPerKey;
                parms.defaultQuality = DefaultQuality;
                parms.defaultWindowSize = DefaultWindowSize;
                parms.defaultDataRate = DefaultDataRate;
                m_OnVideoCompressionSettings(this, parms);
            }
        }
        /// <summary>
        /// Reports that a video device was selected, with no payload.
        /// </summary>
        private void OnVideoDeviceSelectedCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender)
        {
            if (m_OnVideoDeviceSelected != null)
            {
                EventArgs parms     = new EventArgs();
                m_OnVideoDeviceSelected(this, parms);
            }
        }
        /// <summary>
        /// FirstSample lets a handler tell the first request of a sequence from later ones. Nothing
        /// is written back, so any frame has to be supplied through other calls on the control.
        /// </summary>
        private void OnVideoFromBitmapsNextFrameNeededCb([MarshalAs(UnmanagedType.I4)] int Object, [MarshalAs(UnmanagedType.I4)] int Sender, [MarshalAs(UnmanagedType.Bool)] bool FirstSample)
        {
            if (m_OnVideoFromBitmapsNextFrameNeeded != null)
            {
                TOnVideoFromBitmapsNextFrameNeededEventArgs parms = new TOnVideoFromBitmapsNextFrameNeededEventArgs();
                parms.sender        = Sender;
                parms.firstSample   = FirstSample;
                m_OnVideoFromBitmapsNextFrameNeeded(this, parms);
            }
        }
    }
}
