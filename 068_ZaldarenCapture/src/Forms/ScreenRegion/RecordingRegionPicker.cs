/*
 * A topmost, borderless form that frames a screen-recording area. While the user picks a region it
 * shows a dashed outline, eight resize handles and an instructions box; once recording starts it
 * cuts its window region down to a thin red ring, so the area inside stays visible and clickable.
 * State changes (selecting, countdown, recording, paused, saving) drive three parallel switches:
 * OnStateChanged sets up the window region, ModifyRegion reapplies it, and OnPaint picks the
 * drawing routine. A companion RecordingControls toolbar raises the user's start, pause, resume,
 * finish and cancel actions, which this form turns into its own events; the two forms keep each
 * other positioned through UpdateControlsLocation and controls_Move. A background thread counts
 * down 3, 2, 1 and hands control back to the UI thread through MarkFirstFrame, while save events
 * from the recording engine animate a progress bar.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Capture.ImageCapture;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Capture.Resources;
using Zaldaren.Capture.Settings;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Runtime;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using Brushes = System.Drawing.Brushes;
using HitTest = Zaldaren.Runtime.InteropServices.HitTestCode;
using ExWindowStyles = Zaldaren.Runtime.InteropServices.ExtendedWindowStyles;
using WindowStyleFlags = Zaldaren.Runtime.InteropServices.WindowStyles;

#pragma warning disable IDE1006 // Naming Styles
namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// Form used to manage the screen recording
    /// </summary>
    public sealed class RecordingRegionPicker : CustomNonClientFormBase
    {
        /// <summary>
        /// Width in pixels of the strip around the capture area that belongs to the form itself.
        /// CaptureArea, the recording and pause window regions and the red border drawing all
        /// offset by this amount.
        /// </summary>
        const int borderwidth = 2;
        /// <summary>
        /// Set to red in InitializeComponent and exposed only through PenColor; the drawing
        /// routines below create their own red pens.
        /// </summary>
        private Color penColor;
        /// <summary>
        /// Snapshot of the desktop under the capture area, taken in SetupCountDown and drawn dimmed
        /// behind the countdown number. Replace it through BgImage so that the previous bitmap is
        /// disposed.
        /// </summary>
        private BitmapWrapper bgImage;


        /// <summary>
        /// Window that MarkFirstFrame brings to the foreground when the countdown ends; IntPtr.Zero
        /// means none was chosen.
        /// </summary>
        IntPtr selectedWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Source of the SaveProgress and SaveComplete events. It is hooked in the constructor and
        /// swapped by SetRecordingEngineEvents, which unhooks the old source first so it no longer
        /// reaches this form.
        /// </summary>
        private IRecordingEngineEvents recordingEngineEvents;
        /// <summary>
        /// Companion toolbar form. It raises the user actions handled in the RecordingControls
        /// events region, is closed in OnFormClosed and is disposed in Dispose.
        /// </summary>
        private readonly RecordingControls controls;
        /// <summary>
        /// Overlay that shows the size while the user resizes; OnResizingChanged makes it visible
        /// only between the start and end of a resize.
        /// </summary>
        private readonly RecordingDimensions dimensions;
        private readonly IKeyboardShortcutSettings keyboardshortcuts;
        /// <summary>
        /// Settings object that the sound-source handlers write into and that the options dialog
        /// edits in place; CaptureSettings also returns it.
        /// </summary>
        private readonly ICaptureSettings originalSettings;

        /// <summary>
        /// Size handed to controls.Initialize and returned unchanged by IdealSize.
        /// </summary>
        Size idealSize;

        /// <summary>
        /// Save percentage from 0 to 100, drawn by DrawSaving. The progress handlers write it in
        /// single steps so the bar animates.
        /// </summary>
        private int progress;
        /// <summary>
        /// Once this is set, by SaveComplete or by closing, further progress events are ignored, so
        /// a late update cannot move the bar after completion.
        /// </summary>
        private bool progressLocked;

        private const int WMSZ_LEFT = 1;
        private const int WMSZ_RIGHT = 2;
        private const int WMSZ_TOP = 3;
        private const int WMSZ_BOTTOM = 6;

        /// <summary>
        /// Copy of controls.Paused taken in UpdatePauseStatus; DrawCountdown uses it to choose the
        /// status line.
        /// </summary>
        private bool paused;
        /// <summary>
        /// True after a full-screen layout was applied. The next non-moving dimension change then
        /// centers on the screen instead of growing from the old bounds.
        /// </summary>
        private bool lastWasFullScreen;
        /// <summary>
        /// Backing field for State. SetupCountDown writes it directly so it can paint one frame in
        /// PreShowingCountdown without running OnStateChanged.
        /// </summary>
        private RecordingRegionPickerState state;
        /// <summary>
        /// Preset dimension built from the capture area the first time the toolbar is placed, then
        /// resized on later calls. Its bounds are also used to clear the preset selection after a
        /// manual resize.
        /// </summary>
        private RecordingDimension defaultDimension;

        /// <summary>
        /// Wires the engine and the toolbar to this picker, then places the window. A saved bounds
        /// rectangle is kept only when it is empty or still visible on some screen; otherwise the
        /// toolbar's default capture size is centered on the current screen. The bounds describe
        /// the capture area, so the final CaptureArea assignment grows them by the border width.
        /// </summary>
        public RecordingRegionPicker(IRecordingEngineEvents recordingEngineEvents, Size idealSize,
            LogicalRect bounds, SoundSource initialSoundSource, ICaptureSettings settings,
            IKeyboardShortcutSettings keyboardshortcuts)
        {
            this.idealSize = idealSize;
            this.keyboardshortcuts = keyboardshortcuts;
            this.originalSettings = settings;

            MinimumSize = new System.Drawing.Size(100, 100);

            this.recordingEngineEvents = recordingEngineEvents;
            // The engine may be absent here; SetRecordingEngineEvents can attach one later.
            if (recordingEngineEvents != null)
            {
                this.recordingEngineEvents.SaveProgress += recordingThread_SaveProgress;
                this.recordingEngineEvents.SaveComplete += recordingThread_SaveComplete;
            }

            LastProgresssPercent = 0;
            dimensions = new RecordingDimensions(this);
            controls = new RecordingControls(this);
            // Reading Handle forces the toolbar's window handle to be created, so a real handle is
            // stored right away.
            RecordingControlsHandle = controls.Handle;

            controls.DimensionsChanged += controls_DimensionsChanged;
            controls.SoundSourceChanged += controls_SoundSourceChanged;
            controls.RecordingStarted += controls_RecordingStarted;
            controls.RecordingResumed += controls_RecordingResumed;
            controls.RecordingRestarted += controls_RecordingRestarted;
            controls.RecordingPaused += controls_RecordingPaused;
            controls.RecordingFinished += controls_RecordingFinished;
            controls.RecordingCancelled += controls_RecordingCancelled;
            controls.SettingsClicked += controls_SettingsClicked;

            // Initialize runs before Move is hooked, so any moves the toolbar makes while laying
            // itself out do not reach controls_Move.
            controls.Initialize(idealSize, bounds, initialSoundSource);

            controls.Move += controls_Move;

            //set win styles to reduce flicker during resize and drawing
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.UserPaint
                     | ControlStyles.SupportsTransparentBackColor,
                true);

            InitializeComponent();

            // Switching to SelectingRegion sets up the selection-mode window region through
            // OnStateChanged, provided the field was not already at that value.
            State = RecordingRegionPickerState.SelectingRegion;

            //ensure the shared recording area is in bounds
            if (!bounds.UnwrapLogical().IsEmpty && !CommonUtils.IsVisibleOnAnyScreen(bounds.UnwrapLogical()))
                bounds = LogicalRect.Empty;

            // An empty rectangle, whether passed in or produced by the visibility check above,
            // falls back to the toolbar's default capture dimensions, centered on the screen this
            // form is on.
            if (bounds == LogicalRect.Empty)
            {
                //if the recording with controls is off screen then set to default settings:
                bounds = controls.CaptureDimensions;

                //center the recording area
                bounds = new LogicalRect(Screen.Bounds.RelativeCenter(bounds.UnwrapLogical()));

            }

            CaptureArea = bounds;
        }


        //this prevents the base min size from changing resizing the controls 
        //back to their original size when the FormsLookAndFeel element is reloaded
        //during certain operations
        public sealed override Size MinimumSize
        {
            get => base.MinimumSize;
            set => base.MinimumSize = value;
        }


        /// <summary>
        /// Only moves that the toolbar reports through RecordingControlsMoving pull the picker
        /// along. Updates are suspended meanwhile, because moving the picker calls OnMove, which
        /// would otherwise move the toolbar again and feed back. The finally block re-enables
        /// updates even if syncing throws.
        /// </summary>
        private void controls_Move(object sender, EventArgs e)
        {
            //non-client manager window is moving controls
            if (controls != null && controls.RecordingControlsMoving)
            {
                //avoid recursive infinite move loop with control feedback
                SuspendUpdateLocation();
                try
                {
                    //sync the recording picker to the recording controls form
                    SyncToRecordingControlsLocation();
                }
                finally
                {
                    ResumeUpdateLocation();
                }

            }
        }

        /// <summary>
        /// Computes where the picker must sit so that it touches the toolbar with a one-pixel gap
        /// on the side named by Placement, keeping the picker's own size. Example for Above: a
        /// toolbar at Left 100 with Bottom 90 puts the picker's top-left at (100, 91). An unknown
        /// placement or a missing toolbar yields Rectangle.Empty.
        /// </summary>
        public Rectangle LocationRelativeToControls
        {
            get
            {
                Rectangle l = Rectangle.Empty;
                if (controls != null)
                {
                    switch (controls.Placement)
                    {
                        case RecordingControlPlacement.Above:
                            l = new Rectangle(
                                controls.Left,
                                controls.Bottom + 1,
                                this.Width,
                                this.Height);
                            break;
                        case RecordingControlPlacement.Below:
                            l = new Rectangle(
                                controls.Left,
                                controls.Top - (this.Height + 1),
                                this.Width,
                                this.Height);
                            break;
                        case RecordingControlPlacement.Left:
                            // Left placement: the toolbar is on the left, so the picker starts one
                            // pixel past the toolbar's right edge.
                            l = new Rectangle(controls.Right + 1, controls.Top, this.Width, this.Height);
                            break;
                        case RecordingControlPlacement.Right:
                            // Right placement: the picker ends one pixel before the toolbar's left
                            // edge.
                            l = new Rectangle(controls.Left - (this.Width + 1), controls.Top, this.Width, this.Height);
                            break;
                    }
                }

                return l;
            }
        }

        private void SyncToRecordingControlsLocation()
        {
            Rectangle location = LocationRelativeToControls;

            // Empty means no placement applied. Only the position is changed here, never the size.
            if (location != Rectangle.Empty)
            {
                Left = location.Left;
                Top = location.Top;
            }
        }

        /// <summary>
        /// The flag makes this run once. It also stops later SaveProgress calls from moving the bar
        /// after it has been driven to 100.
        /// </summary>
        private void recordingThread_SaveComplete(object sender, EventArgs e)
        {
            if (!progressLocked)
            {
                progressLocked = true;
                CompleteProgress();
            }
        }

        public Size IdealSize
        {
            get { return idealSize; }
        }

        int LastProgresssPercent { get; set; }

        /// <summary>
        /// Steps the bar from the last reported percent up to 100, invalidating and sleeping 5 ms
        /// per step. From 40 that is 61 steps, about 0.3 s. LastProgresssPercent is not advanced
        /// here.
        /// </summary>
        private void CompleteProgress()
        {
            for (int i = LastProgresssPercent; i <= 100; i++)
            {
                progress = i;
                Invalidate();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Animates the bar one percent at a time from the last value to the new one, sleeping 3 ms
        /// per step. The calling thread is blocked while this runs.
        /// </summary>
        void recordingThread_SaveProgress(object sender, int percent, object userState)
        {
            if (!progressLocked)
            {
                int progresspercent = percent;
                // A value lower than the last one is added to it and then clamped to 0–100.
                // Examples: last 60 with reported 30 gives 90; last 60 with reported 50 gives 110,
                // clamped to 100.
                if (progresspercent < LastProgresssPercent)
                {
                    progresspercent += LastProgresssPercent;
                    progresspercent = MathEx.Constrain(progresspercent, 0, 100);
                }

                // If the new value equals the last one, the loop still repaints that single value
                // once.
                for (int i = LastProgresssPercent; i <= progresspercent; i++)
                {
                    progress = i;
                    Invalidate();
                    Thread.Sleep(3);
                }

                LastProgresssPercent = progresspercent;
            }
        }

        protected override void OnNonClientMouseUp(MouseEventArgs e)
        {
            base.OnNonClientMouseUp(e);

            //after the resize, apply the resize constrain once more to be sure it's the correct size
            Bounds = new LogicalRect(Bounds).BringWithinVirtualScreenBounds().UnwrapLogical();
        }


        /// <summary>
        /// WM_SIZING is rewritten in place before the default handling sees it, and listeners then
        /// hear about the new area. While recording or paused, WM_WINDOWPOSCHANGING is clamped to
        /// the current screen and returns without default processing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {

            if (m.Msg == (int)MSG.WM_SIZING)
            {
                // ConstrainResize edits the RECT behind LParam, so it must run before base.WndProc
                // applies the proposed size.
                ConstrainResize(m);
                base.WndProc(ref m);
                NotifyCaptureAreaChanged(CaptureArea);
                return;
            }

            if (m.Msg == (int)MSG.WM_WINDOWPOSCHANGING)
            {
                if (State is RecordingRegionPickerState.Recording or RecordingRegionPickerState.Paused)
                {
                    ConstrainPosChanging(m);
                    return;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Reads the proposed WINDOWPOS and shifts its position so the rectangle fits within the
        /// screen the form is on. Only x and y are written back; the proposed size is left as is.
        /// </summary>
        private void ConstrainPosChanging(Message m)
        {
            var currentScreen = Screen.FromControl(this);
            WINDOWPOS windowPos = (WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(WINDOWPOS));

            Rectangle maxBounds = new Rectangle((int)windowPos.x, (int)windowPos.y, (int)windowPos.cx, (int)windowPos.cy);
            maxBounds = currentScreen.Bounds.BringWithinBounds(maxBounds);

            windowPos.x = maxBounds.Left;
            windowPos.y = maxBounds.Top;

            // Writing back into LParam is how the new position reaches Windows; the rest of the
            // message is untouched.
            Marshal.StructureToPtr(windowPos, m.LParam, true);
        }


        /// <summary>
        /// Adjusts the proposed window rectangle of a WM_SIZING message: WParam names the edge or
        /// corner being dragged, and LParam points at the RECT. Unless Control alone is held,
        /// corner drags are bent to keep the aspect ratio captured at mouse down. The result is
        /// then capped to the maximum recording size plus the border and clipped to the current
        /// screen.
        /// </summary>
        private void ConstrainResize(Message m)
        {
            RECT rc = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
            long result = m.WParam.ToInt64();

            //if the control key is down during drag, we allow the resize to be
            //off aspect ratio, otherwise we constrain the aspect
            if (ModifierKeys != Keys.Control)
            {
                //resize avoiding off ratio after we've applied our max size 
                //constrain so that the aspect ratio is still maintained
                if (result == (int)MSG.WMSZ_TOPLEFT)
                {
                    //change the top to be offset based on the ratio set on mouse down

                    var top = rc.Bottom - (int)(Width * VerticalAspectRatioOnMouseDown);
                    //don't let the active area go smaller than the min size;
                    top = Math.Min(top, (rc.Bottom - MinimumSize.Height));

                    // Example: ratio 0.75, current Width 400 and bottom 500 give top 200; the
                    // Math.Min keeps the height at least MinimumSize.Height, here 100. The form's
                    // current Width is used, not the width in rc.
                    rc.Top = top;
                }
                else if (result == (int)MSG.WMSZ_BOTTOMLEFT)
                {
                    //change the Left to be offset 
                    var lft = rc.Right - (int)(Height * HorizontalAspectRatioOnMouseDown);
                    // The width follows the current Height times the horizontal ratio. The
                    // Math.Min keeps the width at least MinimumSize.Width, because the left edge
                    // cannot pass right minus the minimum.
                    lft = Math.Min(lft, (rc.Right - MinimumSize.Width));
                    rc.Left = lft;
                }
                else if (result == (int)MSG.WMSZ_TOPRIGHT)
                {
                    var top = rc.Bottom - (int)(Width * VerticalAspectRatioOnMouseDown);
                    top = Math.Min(top, (rc.Bottom - MinimumSize.Height));

                    rc.Top = top;
                }
                else if (result == (int)MSG.WMSZ_BOTTOMRIGHT)
                {
                    //change the Left to be offset 
                    var right = rc.Left + (int)(Height * HorizontalAspectRatioOnMouseDown);

                    //constrain to min size
                    right = Math.Max(right, (rc.Left + MinimumSize.Width));

                    // For the bottom-right corner the right edge moves instead, and Math.Max
                    // enforces the minimum width measured from the left. Plain edge drags (left,
                    // right, top, bottom) are not changed by the ratio code.
                    rc.Right = right;
                }
            }

            //constrain max size by constraining each compenent
            rc.Width = Math.Min(rc.Width, FullScreenInfo.MaxRecordingSize.Width + 4);
            // The extra 4 pixels are the two 2-pixel border strips, so the area inside can reach
            // MaxRecordingSize exactly.
            rc.Height = Math.Min(rc.Height, FullScreenInfo.MaxRecordingSize.Height + 4);

            //now ensure it's within it's current screen:
            Rectangle bnds = rc.ToRectangle();
            // Clipping against the current screen shrinks any part that would spill onto another
            // monitor or off the screen.
            bnds = Rectangle.Intersect(Screen.FromControl(this).Bounds, bnds);

            rc.Left = bnds.Left;
            rc.Top = bnds.Top;
            rc.Width = bnds.Width;
            rc.Height = bnds.Height;

            // The edited RECT is written back into the message so that the default sizing uses it.
            Marshal.StructureToPtr(rc, m.LParam, true);
        }

        public ICaptureSettingProperties CaptureSettings
        {
            get
            {
                return this.originalSettings;
            }
        }

        public IntPtr SelectedWindow
        {
            get { return selectedWindowHandle; }
            set { selectedWindowHandle = value; }
        }

        public string ApplicationName { get; set; }

        //draw bg manually
        protected override bool ClientPaintingEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the Image used as the form BackDrop
        /// </summary>
        /// <value>The bg image.</value>
        /// 
        private BitmapWrapper BgImage
        {
            get
            {
                return bgImage;
            }
            set
            {
                // Disposing the old bitmap on assignment is what frees the countdown snapshot.
                // Assigning null, as Dispose does, releases it without a replacement.
                bgImage?.Dispose();
                bgImage = value;
            }
        }

        #region RecordingControls events

        private void controls_RecordingCancelled(object sender, EventArgs e)
        {
            NotifyCancelRecording();
        }

        private void controls_RecordingFinished(object sender, EventArgs e)
        {
            //IMPORTANT: unhook so we don't end up in a reentrance condition
            //clicking the finish button multiple times!!
            //turns out the controls get disposed, but it's possible to still have multiple clicks in the
            //queue...unbelievable!
            controls.RecordingFinished -= controls_RecordingFinished;

            // Saving switches the region to the border plus the progress box before listeners
            // start the save.
            State = RecordingRegionPickerState.Saving;

            NotifyFinishRecording();
        }

        private void controls_RecordingPaused(object sender, EventArgs e)
        {
            // The pause state is read back from the toolbar before listeners are told.
            UpdatePauseStatus();
            NotifyPauseRecording();
        }

        private void controls_RecordingResumed(object sender, EventArgs e)
        {
            UpdatePauseStatus();
            NotifyResumeRecording();
            // Forced because the area may equal the last one reported. NotifyCaptureAreaChanged
            // raises the event only in Recording, which UpdatePauseStatus has just set.
            NotifyCaptureAreaChanged(CaptureArea, true);
        }

        /// <summary>
        /// Syncs this form to the toolbar's paused flag. When the picker overlaps the toolbar
        /// during recording, the toolbar is shown only while paused.
        /// </summary>
        private void UpdatePauseStatus()
        {
            paused = controls.Paused;
            if (Bounds.IntersectsWith(controls.Bounds))
            {
                if (State == RecordingRegionPickerState.Recording ||
                    State == RecordingRegionPickerState.Paused)
                {
                    SetControlsVisibility(paused);
                }
            }

            // Setting State runs SetupPaused or SetupRecording, which reshape the region for the
            // new mode.
            State = paused ? RecordingRegionPickerState.Paused : RecordingRegionPickerState.Recording;
            controls.Paused = paused;

            Invalidate();
        }

        private void controls_RecordingRestarted(object sender, EventArgs e)
        {
            NotifyRestartRecording();
        }

        /// <summary>
        /// In full-screen mode the toolbar is hidden before the countdown. Entering
        /// ShowingCountdown captures the background and starts the countdown thread; then listeners
        /// are told. Finally the chosen sound source is copied into the settings, the same way
        /// controls_SoundSourceChanged does it.
        /// </summary>
        private void controls_RecordingStarted(object sender, EventArgs e)
        {
            if (FullScreenMode)
                controls.Hide();

            State = RecordingRegionPickerState.ShowingCountdown;

            NotifyRecordingStarted();

            // No source turns microphone recording off. Otherwise every sound field of the
            // settings is filled from the one source.
            if (SoundSource == null)
            {
                this.originalSettings.RecordMicrophone = false;
            }
            else
            {
                this.originalSettings.RecordMicrophone = true;
                this.originalSettings.VistaMicSoundSourceName = this.SoundSource.VistaSourceFullName;
                this.originalSettings.VistaMicrophoneID = this.SoundSource.VistaSourceWaveID;
                this.originalSettings.SoundSource = this.SoundSource.VistaSourceWaveID;
                this.originalSettings.SoundDevice = this.SoundSource.Id;
                this.originalSettings.SoundDeviceNameXP = this.SoundSource.DeviceName;
            }
        }

        public SoundSource SoundSource { get; set; }

        /// <summary>
        /// Stores the toolbar's new source and copies it into originalSettings at once; null turns
        /// microphone recording off.
        /// </summary>
        private void controls_SoundSourceChanged(SoundSource source)
        {
            this.SoundSource = source;

            if (SoundSource == null)
            {
                this.originalSettings.RecordMicrophone = false;
            }
            else
            {
                this.originalSettings.RecordMicrophone = true;
                this.originalSettings.VistaMicSoundSourceName = this.SoundSource.VistaSourceFullName;
                this.originalSettings.VistaMicrophoneID = this.SoundSource.VistaSourceWaveID;
                this.originalSettings.SoundSource = this.SoundSource.VistaSourceWaveID;
                this.originalSettings.SoundDevice = this.SoundSource.Id;
                this.originalSettings.SoundDeviceNameXP = this.SoundSource.DeviceName;
            }
        }

        /// <summary>
        /// Subscribers attach directly to the toolbar's event; this form does not raise
        /// SettingsClicked itself.
        /// </summary>
        public event EventHandler SettingsClicked
        {
            add { controls.SettingsClicked += value; }
            remove { controls.SettingsClicked -= value; }
        }

        /// <summary>
        /// Shows the options dialog on the shared settings, then refreshes the toolbar's sound
        /// selection from whatever the dialog changed.
        /// </summary>
        private void controls_SettingsClicked(object sender, EventArgs e)
        {
            Zaldaren.Capture.Forms.CaptureSettings.ScreenRecordingOptionsDialog.
                ShowScreenRecordingOptionsDialog(this, originalSettings, keyboardshortcuts);

            controls.UpdateSoundSelectionFromSettings();
        }

        /// <summary>
        /// Applies a capture size or position picked on the toolbar. newbounds describes the
        /// capture area, so it is inflated by 2 to get window bounds and kept within the virtual
        /// screen; move decides whether the position changes too.
        /// </summary>
        private void controls_DimensionsChanged(LogicalRect newbounds, bool move)
        {
            if (IsDisposed)
                return;

            if (FullScreenMode)
            {
                Rectangle bounds = Screen.FromHandle(Handle).Bounds;
                //inflate so it's not quite full screen (in case you try to click the main form)
                bounds.Inflate(2, 2);
                // Example: a 1920x1080 screen at (0,0) yields window bounds (-2,-2,1924,1084).
                Bounds = bounds;
                lastWasFullScreen = true;
                return;
            }

            // The 2 matches borderwidth: window bounds are the capture area plus the border strip.
            newbounds = newbounds.Inflate(2);

            newbounds = ScreenDpi.BringWithinVirtualScreenBounds(newbounds);

            Rectangle location = newbounds.UnwrapLogical();

            if (move)
            {
                SetBounds(location.X, location.Y, location.Width, location.Height, BoundsSpecified.All);
            }
            else
            {
                // After full screen the old bounds no longer apply, so the new size is centered on
                // the screen.
                if (lastWasFullScreen)
                {
                    //this is the case when we are using a keyboard shortcut to change the number or to move it 
                    Rectangle screenRect = Screen.FromHandle(Handle).Bounds;
                    Bounds = screenRect.RelativeCenter(location);
                }
                else
                {
                    //we simply want to extend from the top which is why we don't use SetBounds
                    //because we want the bottom to stay the same...
                    Size diff = new Size(location.Width - Bounds.Width, location.Height - Bounds.Height);
                    // Example: bounds (100,100,400,300) and a 500x400 target give diff (100,100).
                    // The top rises to y 0, the height becomes 400 and the width 500, while the
                    // left and bottom edges stay put. The position of newbounds is ignored on this
                    // path.
                    Rectangle newBounds = Bounds;

                    newBounds = ExtendTop(newBounds, diff.Height);
                    newBounds = ExtendRight(newBounds, diff.Width);
                    Bounds = newBounds;
                }
            }

            // Cleared on every non-full-screen path, so centering happens only once after leaving
            // full screen.
            lastWasFullScreen = false;
        }

        /// <summary>
        /// Grows upward with the bottom edge fixed; a negative amount shrinks from the top.
        /// </summary>
        private Rectangle ExtendTop(Rectangle r, int amount)
        {
            r.Height += amount;
            r.Y -= amount;
            return r;
        }

        /// <summary>
        /// Grows to the right with the left edge fixed.
        /// </summary>
        private Rectangle ExtendRight(Rectangle r, int amount)
        {
            r.Width += amount;
            return r;
        }

        #endregion

        /// <summary>
        /// Returns to region selection; the setter runs SetupRegionSelector only if the state
        /// actually changes.
        /// </summary>
        public void Reset()
        {
            State = RecordingRegionPickerState.SelectingRegion;
        }

        /// <summary>
        /// Each real change runs OnStateChanged. Assigning the current value does nothing, so setup
        /// code is not repeated.
        /// </summary>
        private RecordingRegionPickerState State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    OnStateChanged();
                }
            }
        }

        /// <summary>
        /// Reapplies the window region for the current state. Paused and PreShowingCountdown have
        /// no case here, so the region set by SetupPaused or by SetupCountDown stays in place.
        /// </summary>
        protected override void ModifyRegion()
        {
            switch (State)
            {
                case RecordingRegionPickerState.SelectingRegion:
                    ModifyFormRegionForRegionSelection();
                    break;
                case RecordingRegionPickerState.ShowingCountdown:
                    ModifyFormRegionForCountdown();
                    break;
                case RecordingRegionPickerState.Recording:
                    ModifyFormRegionForRecording();
                    break;
                case RecordingRegionPickerState.Saving:
                    ModifyFormRegionForSaving();
                    break;
            }

        }

        /// <summary>
        /// Runs the setup for the newly entered state, then repaints. PreShowingCountdown falls to
        /// the default and throws, which is why SetupCountDown assigns it to the field and never
        /// through State.
        /// </summary>
        private void OnStateChanged()
        {
            switch (State)
            {
                case RecordingRegionPickerState.SelectingRegion:
                    SetupRegionSelector();
                    break;
                case RecordingRegionPickerState.ShowingCountdown:
                    SetupCountDown();
                    break;
                case RecordingRegionPickerState.Recording:
                    SetupRecording();
                    break;
                case RecordingRegionPickerState.Paused:
                    SetupPaused();
                    break;
                case RecordingRegionPickerState.Saving:
                    SetupSaving();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Invalidate();
        }

        private void SetupSaving()
        {
            ModifyFormRegionForSaving();
        }

        private void SetupPaused()
        {
            ModifyFormRegionForRegionPause();
        }

        private void SetupRegionSelector()
        {
            ModifyFormRegionForRegionSelection();
        }

        /// <summary>
        /// Chooses by the toolbar's flag, not by this form's paused field.
        /// </summary>
        public void TogglePlayPause()
        {
            if (controls.Paused)
                Resume();
            else
                Pause();
        }

        public void Pause()
        {
            if (controls != null)
                controls.Pause();
        }


        public void Resume()
        {
            if (controls != null)
                controls.Resume();
        }

        /// <summary>
        /// Asks Windows for the window rectangle in screen coordinates. GC.KeepAlive keeps the
        /// form, and so its handle, from being collected before the native call returns.
        /// </summary>
        public Rectangle WindowBounds
        {
            get
            {
                RECT rect = default(RECT);
                user32.GetWindowRect(this.Handle, ref rect);
                GC.KeepAlive(this);
                return (Rectangle)rect;
            }
        }

        /// <summary>
        /// Resizes move the toolbar and the size overlay along with the frame.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateControlsLocation();
        }

        /// <summary>
        /// Moves do the same and also report the capture area, which reaches listeners only while
        /// recording.
        /// </summary>
        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            UpdateControlsLocation();
            NotifyCaptureAreaChanged(CaptureArea);
        }

        /// <summary>
        /// Paired with ResumeUpdateLocation around code that moves this form in response to the
        /// toolbar; see controls_Move.
        /// </summary>
        void SuspendUpdateLocation()
        {
            CanUpdateLocation = false;
        }

        void ResumeUpdateLocation()
        {
            CanUpdateLocation = true;
        }

        private bool CanUpdateLocation
        {
            get { return canUpdateLocation; }
            set { canUpdateLocation = value; }
        }

        /// <summary>
        /// Repositions the toolbar next to the form within the working area of the current screen.
        /// It also refreshes the toolbar's default-size entry from the current capture area and
        /// moves the size overlay. The toolbar part is skipped while CanUpdateLocation is false;
        /// the overlay is still moved.
        /// </summary>
        public void UpdateControlsLocation()
        {
            if (controls != null && CanUpdateLocation)
            {
                controls.UpdateLocation(Screen.WorkingArea, Bounds);

                // The dimension object is created once and then reused, so the toolbar keeps
                // receiving the same instance.
                if (defaultDimension == null)
                {
                    defaultDimension = new RecordingDimension(this,
                        CaptureArea.UnwrapLogical().Width, CaptureArea.UnwrapLogical().Height);
                }
                else
                {
                    defaultDimension.ResizeBounds(CaptureArea);
                }

                controls.SetDefaultValue(defaultDimension);
            }

            if (dimensions != null)
            {
                dimensions.UpdateLocation(this.Bounds);
            }
        }

        /// <summary>
        /// Screen holding the largest part of the form. Other members reach Screen.Bounds and
        /// Screen.WorkingArea through this property rather than through the static type.
        /// </summary>
        public Screen Screen
        {
            get { return Screen.FromControl(this); }
        }

        /// <summary>
        /// Region for saving: the 2-pixel border ring plus the centered progress box. Everything
        /// else is outside the window, so the recorded area shows through.
        /// </summary>
        private void ModifyFormRegionForSaving()
        {
            Rectangle bounds = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            Region region = new Region(bounds);

            bounds.Inflate(-borderwidth, -borderwidth);
            region.Exclude(bounds);

            // The box is centered within the deflated rectangle, which gives the same position as
            // centering in the full form whenever the box fits inside the form.
            region.Union(SaveProgressLocation(bounds));

            SetRegion(region);
        }

        /// <summary>
        /// Builds the selection-mode region. An empty region is grown with a one-pixel outline
        /// ring, the eight handles and, if it fits, the instructions box, so clicks elsewhere
        /// inside fall through to the windows beneath. In full-screen mode only the centered
        /// instructions box is kept.
        /// </summary>
        private void ModifyFormRegionForRegionSelection()
        {
            Rectangle bounds = this.WindowBounds;

            Rectangle formBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);
            Region region = new Region(formBounds);
            // Excluding the rectangle from itself leaves an empty region to build up from.
            region.Exclude(formBounds);

            if (FullScreenMode)
            {
                if (ShowFullScreenInstructions)
                {
                    region.Union(FullScreenInstructionsLocation(formBounds));
                }
            }
            else
            {
                //+1 to allow for 1 pixel outside
                Rectangle rect = formBounds;
                rect.Inflate(-1, -1);
                region.Union(rect);

                //center region needs to be excluded
                Rectangle innerrect = formBounds;

                //inflate -2 to make it smaller so point selection still works
                innerrect.Inflate(-2, -2);
                // Example: a 400x300 form keeps the ring between (1,1,398,298) and (2,2,396,296).
                // That is a one-pixel line just inside the edge, matching the dashed outline drawn
                // in DrawSelectingRegion.
                region.Exclude(innerrect);

                // The handle rectangles come from the same helpers as the hit test, so what is
                // clickable matches what is drawn.
                region.Union(TopLeftHandleLocation(formBounds));
                region.Union(MiddleLeftHandleLocation(formBounds));
                region.Union(BottomLeftHandleLocation(formBounds));
                region.Union(TopRightHandleLocation(formBounds));
                region.Union(MiddleRightHandleLocation(formBounds));
                region.Union(BottomRightHandleLocation(formBounds));
                region.Union(TopMiddleHandleLocation(formBounds));
                region.Union(BottomMiddleHandleLocation(formBounds));

                if (ShowInstructions)
                {
                    region.Union(InstructionsLocation(formBounds));
                }
            }


            SetRegion(region);
        }

        /// <summary>
        /// Pause region: the border ring plus the centered pause box, when the form is large enough
        /// to show it.
        /// </summary>
        private void ModifyFormRegionForRegionPause()
        {
            Rectangle bounds = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            Region region = new Region(bounds);

            //region for border
            bounds.Inflate(-borderwidth, -borderwidth);
            region.Exclude(bounds);

            if (ShowPauseInstructions)
                region.Union(PauseInstructionsLocation(bounds));

            SetRegion(region);
        }

        /// <summary>
        /// During the countdown the whole window is opaque, so the dimmed snapshot and the number
        /// cover the area.
        /// </summary>
        private void ModifyFormRegionForCountdown()
        {
            Rectangle stWindow = WindowBounds;
            Region region = new Region(new Rectangle(0, 0, stWindow.Width, stWindow.Height));
            SetRegion(region);
        }

        /// <summary>
        /// Recording region: only the 2-pixel ring stays part of the window. Example: a 644x484
        /// form keeps everything outside (2,2,640,480), which is the area inside the border.
        /// </summary>
        private void ModifyFormRegionForRecording()
        {
            //Update border with recording style
            Rectangle stWindow = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            Region region = new Region(stWindow);

            stWindow.Inflate(-borderwidth, -borderwidth);
            region.Exclude(stWindow);

            SetRegion(region);
        }

        /// <summary>
        /// Converts the GDI+ region to a GDI handle and installs it on the window, repainting only
        /// when the window is visible. This method takes ownership of r and disposes it, so callers
        /// must not reuse it.
        /// </summary>
        void SetRegion(Region r)
        {
            if (r == null)
                return;

            //create a graphics object
            using (Graphics g = Graphics.FromHwnd(GetHandle()))
            {
                // Pass the graphics reference to GetHrgn
                var hRgn = r.GetHrgn(g);
                //Set the region of the window to reflect the region; on success the window owns it
                if (user32.SetWindowRgn(GetHandle(), hRgn,
                    user32.IsWindowVisible(GetHandle())) == 0)
                    //This releases the memory used by the region
                    r.ReleaseHrgn(hRgn);
            }

            r.Dispose();
        }

        IntPtr GetHandle()
        {
            //This is required as the SetWindowRgn and 
            //SetLayeredWindowAttribute API calls have thread affinity.
            if (InvokeRequired)
                return (IntPtr)Invoke(new GetHandleHandler(GetHandle));
            return Handle;
        }

        /// <summary>
        /// Read live from the toolbar, so changing its mode changes layout, hit testing and
        /// painting here.
        /// </summary>
        internal bool FullScreenMode
        {
            get { return controls.FullScreenMode; }
        }

        /// <summary>
        /// The box is shown only when the form exceeds the bitmap by more than TextLeft / 2, which
        /// is 24 pixels with integer division, in both directions.
        /// </summary>
        private bool ShowFullScreenInstructions
        {
            get
            {
                return Width > fullscreenInstructionsBitmap.Width + (TextLeft / 2)
                       && Height > fullscreenInstructionsBitmap.Height + (TextLeft / 2);
            }
        }

        private bool ShowPauseInstructions
        {
            get
            {
                return Width > pauseBitmap.Width + (TextLeft / 2)
                       && Height > pauseBitmap.Height + (TextLeft / 2);
            }
        }

        /// <summary>
        /// Also hidden while Resizing, so the box disappears during a drag.
        /// </summary>
        private bool ShowInstructions
        {
            get
            {
                return
                    Width > instructionsBitmap.Width + (TextLeft / 2)
                    && Height > instructionsBitmap.Height + (TextLeft / 2)
                    && !Resizing;
            }
        }

        /// <summary>
        /// Centers the bitmap in bounds: for width 800 and a 400-pixel bitmap, x is 200. It works
        /// in client or screen coordinates alike, because it offsets from bounds.Left and
        /// bounds.Top.
        /// </summary>
        public Rectangle FullScreenInstructionsLocation(Rectangle bounds)
        {
            int x = (int)((bounds.Width - fullscreenInstructionsBitmap.Width) / 2f);
            int y = (int)((bounds.Height - fullscreenInstructionsBitmap.Height) / 2f);

            return new Rectangle(
                bounds.Left + x,
                bounds.Top + y,
                fullscreenInstructionsBitmap.Width,
                fullscreenInstructionsBitmap.Height);
        }

        public Rectangle SaveProgressLocation(Rectangle bounds)
        {
            int x = (int)((bounds.Width - saveProgressBitmap.Width) / 2f);
            int y = (int)((bounds.Height - saveProgressBitmap.Height) / 2f);

            return new Rectangle(
                bounds.Left + x,
                bounds.Top + y,
                saveProgressBitmap.Width,
                saveProgressBitmap.Height);
        }

        public Rectangle PauseInstructionsLocation(Rectangle bounds)
        {
            int x = (int)((bounds.Width - pauseBitmap.Width) / 2f);
            int y = (int)((bounds.Height - pauseBitmap.Height) / 2f);

            return new Rectangle(
                bounds.Left + x,
                bounds.Top + y,
                pauseBitmap.Width,
                pauseBitmap.Height);
        }

        public Rectangle InstructionsLocation(Rectangle bounds)
        {
            int x = (int)((bounds.Width - instructionsBitmap.Width) / 2f);
            int y = (int)((bounds.Height - instructionsBitmap.Height) / 2f);

            return new Rectangle(
                bounds.Left + x,
                bounds.Top + y,
                instructionsBitmap.Width,
                instructionsBitmap.Height);
        }

        /// <summary>
        /// All handles are 7x7. Corner and side handles sit 4 pixels in from the edges; Right - 11
        /// leaves the same 4-pixel margin on the right.
        /// </summary>
        public Rectangle TopLeftHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Left + 4,
                bounds.Top + 4,
                7, 7);
        }

        /// <summary>
        /// Centered vertically as Top - 4 + round(Height / 2): for height 300 the handle starts 146
        /// pixels below Top.
        /// </summary>
        public Rectangle MiddleLeftHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Left + 4,
                bounds.Top - 4 + (int)Math.Round(bounds.Height / (float)2, 0),
                7, 7);
        }

        public Rectangle BottomLeftHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Left + 4,
                bounds.Bottom - 11,
                7, 7);
        }

        public Rectangle TopRightHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Right - 11,
                bounds.Top + 4,
                7, 7);
        }

        public Rectangle MiddleRightHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Right - 11,
                bounds.Top - 4 + (int)Math.Round(bounds.Height / (float)2, 0),
                7, 7);
        }

        public Rectangle BottomRightHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Right - 11,
                bounds.Bottom - 11,
                7, 7);
        }

        /// <summary>
        /// Horizontal centering uses round((Width - 7) / 2), and Math.Round rounds halves to even,
        /// so width 400 gives 196. The top handle sits 3 pixels down, one less than the corners.
        /// </summary>
        public Rectangle TopMiddleHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Left + (int)Math.Round((bounds.Width - 7) / (float)2, 0),
                bounds.Top + 3,
                7, 7);
        }

        public Rectangle BottomMiddleHandleLocation(Rectangle bounds)
        {
            return new Rectangle(
                bounds.Left + (int)Math.Round((bounds.Width - 7) / (float)2, 0),
                bounds.Bottom - 11,
                7, 7);
        }

        /// <summary>
        /// Allows pausing and switches to the border-only region.
        /// </summary>
        private void SetupRecording()
        {
            controls.PauseEnabled = true;
            this.ModifyRegion();
        }
        /// <summary>
        /// Captures what lies under the capture area before covering it. The field is set straight
        /// to PreShowingCountdown so OnPaint draws only the border while the region is the border
        /// ring, and Refresh paints that at once; the desktop capture then sees the content inside
        /// the ring. Afterwards the real state is restored, the opaque countdown region applied and
        /// the countdown thread started.
        /// </summary>
        private void SetupCountDown()
        {
            // Pausing stays disabled until MarkFirstFrame enters Recording, whose setup turns it
            // back on.
            controls.PauseEnabled = false;

            RecordingRegionPickerState prev = this.state;
            this.state = RecordingRegionPickerState.PreShowingCountdown;
            ModifyFormRegionForRecording();
            Refresh();

            LogicalRect rect = new LogicalRect(Bounds);
            // Same deflation as CaptureArea, so the snapshot covers exactly the area inside the
            // border.
            rect = rect.Inflate(-borderwidth);
            BgImage = WindowImageCapture.GetDesktopRegionImage(rect.UnwrapPhysical());
 
            this.state = prev;
            ModifyRegion();

            StartCountdownTimer();
        }

        /// <summary>
        /// Only changes the status text drawn under the countdown number.
        /// </summary>
        public void Mute(bool mute)
        {
            muted = mute;
            Invalidate();
        }

        /// <summary>
        /// When called from another thread, marshals to the UI thread with a blocking Invoke.
        /// </summary>
        private void SetControlsVisibility(bool visible)
        {
            if (InvokeRequired)
            {
                Invoke(new BoolHandler(SetControlsVisibility), visible);
            }
            else
            {
                if (visible)
                {
                    controls.Show();
                }
                else
                {
                    controls.Hide();
                }
            }
        }

        /// <summary>
        /// Raised once the countdown state is entered, not when frames start; Ready follows later
        /// from MarkFirstFrame.
        /// </summary>
        public event EventHandler RecordingStarted;

        public void NotifyRecordingStarted()
        {
            if (RecordingStarted != null)
                RecordingStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by MarkFirstFrame after the form has switched to Recording and painted.
        /// </summary>
        public event EventHandler Ready;

        public void NotifyReady()
        {
            if (Ready != null)
                Ready(this, EventArgs.Empty);
        }

        public event EventHandler FinishRecording;

        public void NotifyFinishRecording()
        {
            if (FinishRecording != null)
                FinishRecording(this, EventArgs.Empty);
        }

        public event EventHandler PauseRecording;

        public void NotifyPauseRecording()
        {
            if (PauseRecording != null)
                PauseRecording(this, EventArgs.Empty);
        }

        public event EventHandler ResumeRecording;

        public void NotifyResumeRecording()
        {
            if (ResumeRecording != null)
                ResumeRecording(this, EventArgs.Empty);
        }

        public event EventHandler RestartRecording;

        public void NotifyRestartRecording()
        {
            if (RestartRecording != null)
                RestartRecording(this, EventArgs.Empty);
        }

        public event EventHandler CancelRecording;

        public void NotifyCancelRecording()
        {
            if (CancelRecording != null)
                CancelRecording(this, EventArgs.Empty);
        }

        public event EventHandler ToggleMute;
        public void NotifyToggleMute()
        {
            ToggleMute?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks recording as ready, which makes CountdownComplete restore the cursor, and signals
        /// the countdown thread to stop; that thread then calls MarkFirstFrame.
        /// </summary>
        public void SetRecordingInitialized()
        {
            this.recordingInitialized = true;

            StopCountdownTimer();

            Invalidate();
        }

        /// <summary>
        /// progressLocked is set first, so save events arriving during closing are ignored; the
        /// countdown thread is signalled to stop as well.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            progressLocked = true;
            base.OnFormClosing(e);

            dimensions.Close();
            StopCountdownTimer();
        }

        /// <summary>
        /// Hides Form.Refresh so the countdown thread can call it; from other threads the call is
        /// marshalled with a blocking Invoke.
        /// </summary>
        public new void Refresh()
        {
            if (InvokeRequired)
            {
                Invoke(new RefreshHandler(Refresh));
            }
            else
            {
                base.Refresh();
            }
        }


        /// <summary>
        /// Number shown by DrawCountdown, set on each tick by the countdown thread.
        /// </summary>
        internal int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        /// <summary>
        /// Starts at most one countdown thread, with a new stop event for each run. The form itself
        /// is passed as the thread argument.
        /// </summary>
        public void StartCountdownTimer()
        {
            lock (this)
            {
                if (countdownTimerThread == null)
                {
                    countdownstopevent = new ManualResetEvent(false);
                    countdownTimerThread = new Thread(CountdownTimerThread);
                    countdownTimerThread.Name = "Recording Countdown Timer";
                    countdownTimerThread.Start(this);
                }
            }
        }

        /// <summary>
        /// From another thread the stop is queued with BeginInvoke, and the caller does not wait.
        /// Clearing the thread field lets a later StartCountdownTimer create a fresh thread.
        /// </summary>
        public void StopCountdownTimer()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StopCountdownTimerHandler(StopCountdownTimer));
            }
            else
            {
                lock (this)
                {
                    if (countdownTimerThread != null)
                    {
                        countdownstopevent.Set();
                        countdownTimerThread = null;
                    }
                }
            }
        }

        public delegate void StopCountdownTimerHandler();

        /// <summary>
        /// Background loop that shows 3, 2, 1 one second apart. After that it keeps Count at 1 and
        /// calls CountdownComplete every second until the stop event is set, then calls
        /// MarkFirstFrame. Trace: currentCount goes 3, 2, 1 (shown), then 0 and below, where
        /// notifiedthread keeps the second branch active.
        /// </summary>
        public static void CountdownTimerThread(object data)
        {
            bool stopped = false;
            bool notifiedthread = false;

            RecordingRegionPicker obj = (RecordingRegionPicker)data;
            if (obj == null)
                return;

            int currentCount = 4;
            // WaitOne both paces the ticks and ends the loop; a stop can land on any tick, even
            // before the count reaches 1.
            while (!stopped)
            {
                currentCount--;
                if (currentCount > 0)
                {
                    obj.Count = currentCount;
                    obj.Refresh();
                    Loggers.Capture.LogInformation("** {ThreadName}: Countdown Timer Tick {CountdownCount} ***",
                        Thread.CurrentThread.Name ?? string.Empty, obj.Count);
                }
                else if ((currentCount == 0) || notifiedthread)
                {
                    obj.Count = 1;
                    notifiedthread = true;
                    obj.CountdownComplete();
                    Loggers.Capture.LogInformation("** {ThreadName}: Countdown Timer Waiting for Recording Thread to Initialize ***",
                        Thread.CurrentThread.Name ?? string.Empty);
                }
                // Wait one second and see if timer Stop event is signaled
                if (obj.countdownstopevent.WaitOne(1000, false))
                    stopped = true;
            }

            // Runs once the stop event ends the loop; MarkFirstFrame marshals itself to the UI
            // thread.
            obj.MarkFirstFrame();
        }

        /// <summary>
        /// Finishes the countdown on the UI thread. It brings the chosen window back to the front
        /// and enters Recording (border-only region, pause enabled). It then paints and pumps
        /// messages so the frame is visible, raises Ready and puts the toolbar into recording mode.
        /// </summary>
        public void MarkFirstFrame()
        {
            if (InvokeRequired)
            {
                Invoke(new NotifyMarkFirstFrameHandler(MarkFirstFrame));
            }
            else
            {
                //we need to bring the app to the front again if it was minimized
                if (selectedWindowHandle != IntPtr.Zero)
                {
                    user32.SetForegroundWindow(selectedWindowHandle);
                }

                State = RecordingRegionPickerState.Recording;
                Refresh();
                // DoEvents lets pending paint messages run before Ready is raised.
                Application.DoEvents();
                NotifyReady();
                controls.State = RecordingControlsState.Recording;
            }
        }

        /// <summary>
        /// Shows the wait cursor while recording is not yet initialized, saving the previous cursor
        /// only once. After SetRecordingInitialized the saved cursor is put back. It is queued with
        /// BeginInvoke, so the countdown thread does not block.
        /// </summary>
        private void CountdownComplete()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CountdownCompleteHandler(CountdownComplete));
            }
            else
            {
                if (recordingInitialized)
                {
                    if (cursor != null)
                        Cursor.Current = cursor;
                }
                else
                {
                    if (cursor == null)
                        cursor = Cursor.Current;

                    Cursor.Current = waitCursor;
                }
            }
        }

        public event EventHandler Showing;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            Invalidate();

            if (IsDisposed)
                return;

            // Showing fires before the region is applied and the toolbar shown.
            Showing?.Invoke(this, EventArgs.Empty);

            ModifyRegion();
            controls.Show();
            dimensions.Show();
            // The size overlay is shown once and hidden straight away; it becomes visible only
            // during resizes.
            dimensions.Visible = false;
        }

        /// <summary>
        /// Sets plain form properties; with no control box and no border, all of the frame is drawn
        /// by OnPaint.
        /// </summary>
        private void InitializeComponent()
        {
            this.ControlBox = false;
            this.TopMost = true;
            this.penColor = Color.Red;
            this.DoubleBuffered = true;
            this.BackColor = Color.White;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>
        /// Set from controls.Handle in the constructor.
        /// </summary>
        public IntPtr RecordingControlsHandle { get; set; }

        public Color PenColor
        {
            get { return penColor; }
            set { penColor = value; }
        }

        /// <summary>
        /// Area to record: the window bounds minus borderwidth. The setter adds borderwidth back,
        /// so the strip it adds holds the red border and is not part of the area.
        /// </summary>
        public LogicalRect CaptureArea
        {
            get
            {
                LogicalRect rect = new LogicalRect(Bounds);
                rect = rect.Inflate(-borderwidth);

                return rect;
            }
            set
            {
                LogicalRect rect = value;
                rect = rect.Inflate(borderwidth);

                Bounds = rect.UnwrapLogical();
            }
        }

        public event CaptureAreaChangedHandler CaptureAreaChanged;

        /// <summary>
        /// Last area considered. It is updated even when no event is raised, so a resume after a
        /// pause must force the event.
        /// </summary>
        LogicalRect lastLocation = LogicalRect.Empty;
        /// <summary>
        /// Raises CaptureAreaChanged only in Recording, and only when the area differs from the
        /// last one seen, unless force is set.
        /// </summary>
        private void NotifyCaptureAreaChanged(LogicalRect location, bool force = false)
        {
            if (force || !lastLocation.Equals(location))
            {
                lastLocation = location;
                if (State == RecordingRegionPickerState.Recording)
                {
                    OnCaptureAreaChanged(new CaptureAreaChangedEventArgs(location));
                }
            }
        }

        private void OnCaptureAreaChanged(CaptureAreaChangedEventArgs args)
        {
            CaptureAreaChanged?.Invoke(this, args);
        }

        public void Center(bool vertical, bool horizontal)
        {
            //  Reference the current form
            System.Windows.Forms.Form currentForm = this;

            //  Set the location of the left side of the form
            if (vertical)
            {
                int screenWidth = Screen.Bounds.Width;
                currentForm.Left = (screenWidth - currentForm.Bounds.Width) / 2;
            }

            //  Set the location of the top of the form
            if (horizontal)
            {
                int screenHeight = Screen.Bounds.Height;
                currentForm.Top = (screenHeight - currentForm.Bounds.Height) / 2;
            }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms632599(v=vs.85).aspx
        /// </summary>
        /// <value>The create params.</value>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                //turn off the sunken client edge
                p.ExStyle &= ~(int)ExWindowStyles.WS_EX_CLIENTEDGE;

                //reset the thin border
                p.Style &= ~(int)WindowStyleFlags.WS_BORDER;
                p.Style |= (int)WindowStyleFlags.WS_BORDER;

                return p;
            }
        }

        /// <summary>
        /// Gate read by UpdateControlsLocation; cleared only while controls_Move syncs this form to
        /// the toolbar.
        /// </summary>
        bool canUpdateLocation = true;
        /// <summary>
        /// Cursor that CountdownComplete shows while recording is still starting; disposed in
        /// Dispose.
        /// </summary>
        private Cursor waitCursor = Cursors.WaitCursor;
        private IRecordingEngineEvents RecordingEngineEvents
        {
            get { return recordingEngineEvents; }
        }

        #region Resizing logic


        /// <summary>
        /// Sets the specified recording engine to use for recording.
        /// </summary>
        /// <param name="recordingEngineEventsToUse">The recording engine events to use.</param>
        public void SetRecordingEngineEvents(IRecordingEngineEvents recordingEngineEventsToUse)
        {
            if (RecordingEngineEvents != null)
            {
                RecordingEngineEvents.SaveProgress -= recordingThread_SaveProgress;
                RecordingEngineEvents.SaveComplete -= recordingThread_SaveComplete;
            }

            recordingEngineEvents = recordingEngineEventsToUse;

            if (RecordingEngineEvents != null)
            {
                RecordingEngineEvents.SaveProgress += recordingThread_SaveProgress;
                RecordingEngineEvents.SaveComplete += recordingThread_SaveComplete;
            }
        }

        /// <summary>
        /// Tells Windows which part of the frame the cursor is over and sets a matching cursor. The
        /// given point is replaced with Cursor.Position; it and Bounds are both in screen
        /// coordinates, so the handle helpers are applied to screen bounds here. While recording or
        /// paused the frame can only be dragged. In selection mode the handles resize (corners
        /// checked before sides), and the instructions box and the border move the window.
        /// </summary>
        protected override IntPtr OnNonClientHitTest(Point p)
        {
            p = Cursor.Position;
            Rectangle bounds = Bounds;

            if (State == RecordingRegionPickerState.Recording
                || State == RecordingRegionPickerState.Paused)
            {
                if (IsNearBorder(bounds, p))
                {
                    Cursor.Current = Cursors.SizeAll;
                    return (IntPtr)HitTest.HTCAPTION;
                }
                else
                {
                    Cursor.Current = Cursors.Arrow;
                    return (IntPtr)HitTest.HTNOWHERE;
                }
            }

            // Countdown, saving and full-screen selection return HTNOWHERE, so the window cannot
            // be dragged or resized.
            if (State != RecordingRegionPickerState.SelectingRegion
                || FullScreenMode)
            {
                Cursor.Current = Cursors.Arrow;
                return (IntPtr)HitTest.HTNOWHERE;
            }

            if (TopLeftHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNWSE;
                return (IntPtr)HitTest.HTTOPLEFT;
            }
            if (MiddleLeftHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeWE;
                return (IntPtr)HitTest.HTLEFT;
            }
            if (BottomLeftHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNESW;
                return (IntPtr)HitTest.HTBOTTOMLEFT;
            }

            if (TopRightHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNESW;
                return (IntPtr)HitTest.HTTOPRIGHT;
            }
            if (MiddleRightHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeWE;
                return (IntPtr)HitTest.HTRIGHT;
            }
            if (BottomRightHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNWSE;
                return (IntPtr)HitTest.HTBOTTOMRIGHT;
            }

            if (TopMiddleHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNS;
                return (IntPtr)HitTest.HTTOP;
            }
            if (BottomMiddleHandleLocation(bounds).Contains(p))
            {
                Cursor.Current = Cursors.SizeNS;
                return (IntPtr)HitTest.HTBOTTOM;
            }


            // HTCAPTION makes Windows treat the press as a title-bar drag, which moves the form.
            if (InstructionsLocation(bounds).Contains(p) || IsNearBorder(bounds, p))
            {
                //allow mouse down on the client area to handle the move
                Cursor.Current = Cursors.SizeAll;
                return (IntPtr)HitTest.HTCAPTION;
            }

            Cursor.Current = Cursors.Arrow;
            return (IntPtr)HitTest.HTNOWHERE;
        }

        private bool IsNearBorder(Rectangle r, Point p)
        {
            return IsNear(p.X, r.X, 6)
                   || IsNear(p.X, r.Right, 6)
                   || IsNear(p.Y, r.Y, 6)
                   || IsNear(p.Y, r.Bottom, 6);
        }

        private bool IsNear(int p, int compare, int distance = 6)
        {
            var test = Math.Abs(p - compare);
            return test >= distance;
        }

        protected override bool SetCursor(ref Message m)
        {
            //don't allow the cursor the be set to an indeterminate value during resizing
            //which is the default behavior
            return true;
        }

        protected override void OnNonClientAreaCalcSize(ref Rectangle proposed)
        {
            //this is used to handle sizing in the client area like the CLI does for resize
        }

        /// <summary>
        /// Shows the size overlay for the length of a resize. On release, the toolbar's preset list
        /// is set to index -1 for the default dimension's bounds.
        /// </summary>
        protected override void OnResizingChanged(bool resizing)
        {
            base.OnResizingChanged(resizing);

            if (resizing)
            {
                dimensions.Visible = true;
            }
            else
            {
                dimensions.Visible = false;

                if (defaultDimension != null)
                {
                    //set combo box index to non existant entry
                    controls.SetDefaultIndex(defaultDimension.Bounds, -1);
                }
            }
        }

        /// <summary>
        /// Plain rectangular GDI region covering bounds from edge to edge.
        /// </summary>
        protected override IntPtr CreateRegion(Rectangle bounds)
        {
            return gdi32.CreateRectRgn(
                bounds.Left,
                bounds.Top,
                bounds.Right,
                bounds.Bottom);
        }

        /// <summary>
        /// Empty override: nothing is drawn in the non-client area.
        /// </summary>
        protected override void OnNonClientAreaPaint(NonClientPaintEventArgs nonClientPaintEventArgs)
        {
        }
        #endregion

        #region Paint Logic

        /// <summary>
        /// Closing this form also closes the toolbar.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            controls.Close();
        }

        public void RedrawWindow()
        {
            user32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate);
        }

        /// <summary>
        /// Dispatches on State. PreShowingCountdown paints like Recording, so SetupCountDown's
        /// snapshot sees only the border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            switch (State)
            {
                case RecordingRegionPickerState.SelectingRegion:
                    DrawSelectingRegion(e);
                    break;
                case RecordingRegionPickerState.ShowingCountdown:
                    DrawCountdown(e);
                    break;
                case RecordingRegionPickerState.PreShowingCountdown:
                case RecordingRegionPickerState.Recording:
                    DrawRecording(e);
                    break;
                case RecordingRegionPickerState.Paused:
                    DrawPaused(e);
                    break;
                case RecordingRegionPickerState.Saving:
                    DrawSaving(e);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Brush CreateProgressBarBrush()
        {
            return new SolidBrush(MetroTheme.ColorTable.ProgressBarForegroundColor);
        }

        /// <summary>
        /// Draws the saving panel: a window-colored background, the red border, and the progress
        /// bitmap centered in the form, with the percentage text above a bar filled in proportion
        /// to progress.
        /// </summary>
        private void DrawSaving(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(MetroTheme.ColorTable.WindowColor);

            using (Pen pen = new Pen(Color.Red, 4))
            {
                Rectangle rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                rect.Width -= borderwidth;
                rect.Height -= borderwidth;
                g.DrawRectangle(pen, rect);
            }

            Rectangle bounds = Bounds;
            // Converting the screen location to client coordinates lets the shared location
            // helpers work for painting.
            bounds.Location = PointToClient(bounds.Location);

            Rectangle progRect = SaveProgressLocation(bounds);
            g.DrawImage(saveProgressBitmap, progRect);

            Rectangle infoRect = new Rectangle(
                progRect.Left + 13,
                progRect.Top + 13,
                progRect.Width,
                25);

            DrawInfoText(g, string.Format(Zaldaren.Capture.Properties.Resources.SavingProgressXPercentage, progress), infoRect, FontStyle.Regular);

            var progressBarRectangle =
                Rectangle.FromLTRB(progRect.Left + 13, progRect.Top + 35, progRect.Right - 13,
                    progRect.Bottom - 17);

            // container
            float widthpercentage = progress / (float)100;

            var progressBarIndicator = new Rectangle(
                progressBarRectangle.Left,
                progressBarRectangle.Top,
                (int)Math.Round(progressBarRectangle.Width * widthpercentage, 0),
                progressBarRectangle.Height);

            using (Brush brush = CreateProgressBarBrush())
            {
                g.FillRectangle(brush, progressBarIndicator);
            }
            // Shrinks by one before outlining, because DrawRectangle draws one pixel beyond the
            // width and height.
            progressBarRectangle.Width -= 1;
            progressBarRectangle.Height -= 1;

            using (Pen pen = new Pen(Color.FromArgb(0, 0, 0)))
            {
                g.DrawRectangle(pen, progressBarRectangle);
            }
        }

        /// <summary>
        /// Paints the selection frame in client coordinates. It fills opaque white (only the
        /// region's parts show), draws the instructions text and a dashed black outline one pixel
        /// in, and adds the eight gradient handles. Full-screen mode draws only the full-screen
        /// instructions.
        /// </summary>
        private void DrawSelectingRegion(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(Color.FromArgb(255, 255, 255, 255));

            Rectangle bounds = Bounds;
            bounds.Location = PointToClient(bounds.Location);

            if (FullScreenMode)
            {
                if (ShowFullScreenInstructions)
                {
                    Rectangle instructionsLocation = FullScreenInstructionsLocation(bounds);
                    g.DrawImage(fullscreenInstructionsBitmap, instructionsLocation);

                    Rectangle textLocation =
                        new Rectangle(instructionsLocation.Left + (TextLeft / 3), instructionsLocation.Top + 13,
                            instructionsLocation.Width - TextLeft, TextHeight);
                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.HowToRecordColon, textLocation, FontStyle.Bold);

                    textLocation =
                        new Rectangle(instructionsLocation.Left + TextLeft, instructionsLocation.Top + 47,
                            instructionsLocation.Width - TextLeft, TextHeight);
                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.ClickRedBtnToRecord, textLocation, FontStyle.Regular);

                    textLocation =
                        new Rectangle(instructionsLocation.Left + TextLeft, instructionsLocation.Top + 80,
                            instructionsLocation.Width - TextLeft, TextHeight);

                    DrawInfoText(g, string.Format(Zaldaren.Capture.Properties.Resources.EndRecordX, GetShortcutText()), textLocation,
                        FontStyle.Regular);
                }
            }
            else
            {
                if (ShowInstructions)
                {
                    Rectangle instructionsLocation = InstructionsLocation(bounds);
                    g.DrawImage(instructionsBitmap, instructionsLocation);

                    Rectangle textLocation =
                        new Rectangle(instructionsLocation.Left + (TextLeft / 3), instructionsLocation.Top + 5,
                            instructionsLocation.Width - TextLeft, TextHeight);
                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.HowToRecordColon, textLocation, FontStyle.Bold);

                    textLocation =
                        new Rectangle(instructionsLocation.Left + TextLeft, instructionsLocation.Top + 42,
                            instructionsLocation.Width - TextLeft - 5, TextHeight);
                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.RecordStep1, textLocation, FontStyle.Regular);

                    textLocation =
                        new Rectangle(instructionsLocation.Left + TextLeft, instructionsLocation.Top + 77,
                            instructionsLocation.Width - TextLeft - 5, TextHeight);

                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.RecordStep2, textLocation, FontStyle.Regular);

                    textLocation =
                        new Rectangle(instructionsLocation.Left + TextLeft, instructionsLocation.Top + 114,
                            instructionsLocation.Width - TextLeft - 5, TextHeight);
                    DrawInfoText(g, Zaldaren.Capture.Properties.Resources.RecordStep3, textLocation, FontStyle.Regular);
                }

                using (Pen penDash = new Pen(Color.Black))
                {
                    penDash.DashStyle = DashStyle.Dash;
                    penDash.DashPattern = new float[] { 3, 3 };
                    Rectangle interior = bounds;
                    // Offset by one and shrunk by three so the dashed line lands on the one-pixel
                    // ring kept by ModifyFormRegionForRegionSelection: for width 400 the lines
                    // fall on x 1 and x 398.
                    interior.Offset(1, 1);
                    interior.Width -= 3;
                    interior.Height -= 3;
                    g.DrawRectangle(penDash, interior);
                }

                DrawHandle(g, TopLeftHandleLocation(bounds));
                DrawHandle(g, MiddleLeftHandleLocation(bounds));
                DrawHandle(g, BottomLeftHandleLocation(bounds));
                DrawHandle(g, TopRightHandleLocation(bounds));
                DrawHandle(g, MiddleRightHandleLocation(bounds));
                DrawHandle(g, BottomRightHandleLocation(bounds));
                DrawHandle(g, TopMiddleHandleLocation(bounds));
                DrawHandle(g, BottomMiddleHandleLocation(bounds));
            }
        }

        /// <summary>
        /// A font size of -1 means the default: 16 pixels for bold, 12 otherwise.
        /// </summary>
        private Font CreateFont(FontStyle fontStyle, int fontSize)
        {
            if (fontSize == -1)
                fontSize = fontStyle == FontStyle.Bold ? 16 : 12;

            return new DeviceIndependentFont(
                MetroTheme.Fontname,
                fontSize,
                fontStyle,
                GraphicsUnit.Pixel,
                1,
                null,
                true);
        }

        /// <summary>
        /// Draws one line, vertically centered and cut with an ellipsis when too long. The text
        /// uses the theme text color at the default size and white when a size is given.
        /// </summary>
        private void DrawInfoText(Graphics graphics, string text, Rectangle rectangle, FontStyle fontStyle, bool horizontalCenter = false, int fontSize = -1)
        {
            using (Font font = CreateFont(fontStyle, fontSize))
            {
                TextFormatFlags format =
                    (horizontalCenter == true ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left)
                    | TextFormatFlags.SingleLine
                    | TextFormatFlags.VerticalCenter
                    | TextFormatFlags.EndEllipsis;

                gdi32.DrawText(graphics, text, font, rectangle,
                    fontSize == -1 ? MetroTheme.ColorTable.WindowTextColor : Color.White,
                    format);
            }
        }

        /// <summary>
        /// Builds the stop-shortcut label: modifiers and key joined by " + ", or just the key when
        /// no modifiers are set.
        /// </summary>
        private string GetShortcutText()
        {
            string restartText;
            if (keyboardshortcuts.StopModifiers == Keys.None)
            {
                restartText = keyboardshortcuts.StopHotkey.ToHumanReadableString();
            }
            else
            {
                restartText = keyboardshortcuts.StopModifiers.ToHumanReadableString() + " + " + keyboardshortcuts.StopHotkey.ToHumanReadableString();
            }

            return restartText;
        }

        /// <summary>
        /// Fills the handle with a 45-degree gray-to-white gradient, then outlines it inside the
        /// same 7x7 box.
        /// </summary>
        private static void DrawHandle(Graphics g, Rectangle handleRect)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(
                handleRect,
                Color.FromArgb(190, 190, 190),
                Color.White,
                45))
            {
                g.FillRectangle(brush, handleRect);
            }

            handleRect.Width -= 1;
            handleRect.Height -= 1;

            g.DrawRectangle(Pens.Black, handleRect);
        }

        /// <summary>
        /// Draws the countdown over the desktop snapshot. It adds the red border and darkens the
        /// snapshot with black at alpha 204. The count is fitted in white to the upper part, an
        /// optional yellow mute or pause line goes below, and a black strip at the bottom carries
        /// the stop-shortcut hint rendered from RTF.
        /// </summary>
        private void DrawCountdown(PaintEventArgs e)
        {
            Loggers.Capture.LogInformation("** {ThreadName}: Countdown Form Repainting ***",
                Thread.CurrentThread.Name ?? string.Empty);
            Graphics g = e.Graphics;

            using (Pen pen = new Pen(Color.Red, 4))
            {
                Rectangle rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                rect.Width -= borderwidth;
                rect.Height -= borderwidth;
                g.DrawRectangle(pen, rect);
            }

            Rectangle r = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            r.Inflate(-borderwidth, -borderwidth);
            g.DrawImage(BgImage, r, new Rectangle(new Point(), BgImage.Size), GraphicsUnit.Pixel);

            using (Brush brush = new SolidBrush(Color.FromArgb(204, Color.Black)))
            {
                g.FillRectangle(brush, r);

                int padding = (int)Math.Round(r.Width * 0.1f, 0);
                int verticalPadding = (int)Math.Round(r.Height * 0.1f, 0);
                int verticalFill = 0;
                verticalFill = (int)Math.Round(r.Height * 0.5f, 0);
                // Example for an inner area r of 640x480: the text box is offset (64,48) from r's
                // corner and is 512x240, half the area's height.
                Rectangle textRect = new Rectangle(r.Left + padding,
                    r.Top + verticalPadding,
                    r.Width - (padding * 2),
                    r.Height - verticalFill);

                ImagingHelper.DrawTextToFit(e.Graphics, textRect, Color.White, Count.ToString(CultureInfo.InvariantCulture), MetroTheme.Fontname);

                if (muted || paused)
                {
                    string statusText = "";
                    if (muted && paused)
                    {
                        statusText = Zaldaren.Capture.Properties.Resources.MuteAndPause;
                    }
                    else if (muted)
                    {
                        statusText = Zaldaren.Capture.Properties.Resources.Mute;
                    }
                    else if (paused)
                    {
                        statusText = Zaldaren.Capture.Properties.Resources.PauseText;
                    }

                    // Status box for the same 640x480 example: it starts 336 pixels down and is
                    // 512 wide and 72 tall.
                    padding = (int)Math.Round(r.Width * 0.1f, 0);
                    verticalPadding = (int)Math.Round(r.Height * 0.7f, 0);
                    verticalFill = (int)Math.Round(r.Height * 0.85f, 0);
                    textRect = new Rectangle(r.Left + padding,
                        r.Top + verticalPadding,
                        r.Width - (padding * 2),
                        r.Height - verticalFill);

                    ImagingHelper.DrawTextToFit(e.Graphics, textRect, Color.Yellow, statusText, MetroTheme.Fontname);
                }

                // The bottom strip covers the last tenth of the area, from 432 down in the
                // 480-high example, and is then inset 5 pixels on each side for the text.
                var bottomRect = Rectangle.FromLTRB(r.Left, r.Top + (int)(r.Height * .9f), r.Right, r.Bottom);
                e.Graphics.FillRectangle(Brushes.Black, bottomRect);

                bottomRect.Inflate(-5, -5);

                // Add adjustments for quotes
                var text = string.Format(Zaldaren.Capture.Properties.Resources.PressXWhenDone, " " + GetShortcutText() + " ");

                // The rich text box is used only to render the RTF into bottomRect and is disposed
                // right after.
                using (var textBox = new TransparentRichTextBoxEx())
                {
                    textBox.Rtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 " + MetroTheme.Fontname + @";}}"
                        + @"{\colortbl ;\red165\green165\blue165;\red255\green255\blue255;}"
                        + @"{\*\generator Msftedit 5.41.21.2509;}\viewkind4\uc1\pard\sl240\slmult1\qc\cf1\lang9\b\fs44 " + text + @"\b0\par}";

                    textBox.DrawToGraphics(bottomRect, e.Graphics);
                }

            }
        }

        /// <summary>
        /// Paints the recording border and, if it fits, the centered pause box with three centered
        /// lines. The box is centered in the full form, which gives the same position the region
        /// computes from the deflated rectangle.
        /// </summary>
        private void DrawPaused(PaintEventArgs e)
        {
            DrawRecording(e);

            if (ShowPauseInstructions)
            {
                Rectangle bounds = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                Rectangle pauseLocation = PauseInstructionsLocation(bounds);
                e.Graphics.DrawImage(pauseBitmap, pauseLocation);

                Rectangle textLocation =
                    new Rectangle(
                        pauseLocation.Left,
                        pauseLocation.Top + 30,
                        pauseLocation.Width, TextHeight);
                DrawInfoText(e.Graphics, Zaldaren.Capture.Properties.Resources.PausedCaps, textLocation, FontStyle.Bold, true);

                textLocation =
                    new Rectangle(
                        pauseLocation.Left,
                        pauseLocation.Top + 53,
                        pauseLocation.Width, TextHeight);
                DrawInfoText(e.Graphics, Zaldaren.Capture.Properties.Resources.PausedLine1, textLocation, FontStyle.Regular,
                    true);

                textLocation =
                    new Rectangle(pauseLocation.Left, pauseLocation.Top + 72, pauseLocation.Width, TextHeight);
                DrawInfoText(e.Graphics, Zaldaren.Capture.Properties.Resources.PausedLine2, textLocation, FontStyle.Regular,
                    true);
            }
        }

        /// <summary>
        /// The 4-pixel pen is centered on a rectangle that ends two pixels short, so its stroke
        /// covers the 2-pixel ring the region keeps; the rest is clipped.
        /// </summary>
        private void DrawRecording(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            using (Pen pen = new Pen(Color.Red, 4))
            {
                Rectangle rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                rect.Width -= borderwidth;
                rect.Height -= borderwidth;
                g.DrawRectangle(pen, rect);
            }
        }
        #endregion Paint Logic

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the base first. It then unhooks the engine events, releases the cursor, the
            // snapshot and the four resource bitmaps, and disposes the toolbar if it is still
            // alive.
            base.Dispose(disposing);

            if (disposing)
            {
                if (recordingEngineEvents != null)
                {
                    recordingEngineEvents.SaveProgress -= recordingThread_SaveProgress;
                    recordingEngineEvents.SaveComplete -= recordingThread_SaveComplete;
                }

                if (waitCursor != null)
                {
                    waitCursor.Dispose();
                    waitCursor = null;
                }

                // Assigning null disposes the snapshot through the BgImage setter.
                BgImage = null;

                fullscreenInstructionsBitmap.Dispose();
                saveProgressBitmap.Dispose();
                pauseBitmap.Dispose();
                instructionsBitmap.Dispose();

                if (controls != null && !controls.IsDisposed)
                {
                    controls.Dispose();
                }
            }
        }

        /// <summary>
        /// Arrow keys nudge the window by 1 pixel, or by 5 when one modifier bit is set; a second
        /// modifier bit turns the nudge into a change of width or height. Escape closes the form
        /// and then raises CancelRecording.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            bool fastSize = ((int)e.Modifiers & 0x10000) > 0;
            bool isSize = ((int)e.Modifiers & 0x20000) > 0;

            int amt = fastSize ? 5 : 1;

            // Resizing is held true around the change, which hides the instructions box through
            // ShowInstructions for that time.
            this.Resizing = true;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (isSize)
                    {
                        Width -= amt;
                    }
                    else
                    {
                        Left -= amt;
                    }
                    break;
                case Keys.Right:
                    if (isSize)
                    {
                        Width += amt;
                    }
                    else
                    {
                        Left += amt;
                    }
                    break;
                case Keys.Up:
                    if (isSize)
                    {
                        Height -= amt;
                    }
                    else
                    {
                        Top -= amt;
                    }
                    break;
                case Keys.Down:
                    if (isSize)
                    {
                        Height += amt;
                    }
                    else
                    {
                        Top += amt;
                    }
                    break;
                case Keys.Escape:
                    Close();
                    NotifyCancelRecording();
                    break;
            }

            this.Resizing = false;
        }

        private delegate void BoolHandler(bool value);

        private delegate void CountdownCompleteHandler();

        private delegate IntPtr GetHandleHandler();

        public delegate void NotifyMarkFirstFrameHandler();
        public delegate void RefreshHandler();


        /// <summary>
        /// Switches to the saving view: it stops any countdown, enters Saving (progress region and
        /// drawing) and hides the toolbar.
        /// </summary>
        public void ShowProgress()
        {
            // Stop the countdown form the thread 
            this.StopCountdownTimer();
            State = RecordingRegionPickerState.Saving;
            controls.Hide();
        }

        /// <summary>
        /// Resource bitmaps are loaded by field initializers, which run before the constructor
        /// body, and are disposed in Dispose. Their sizes drive the Show...Instructions checks and
        /// the centered box positions.
        /// </summary>
        private readonly BitmapWrapper fullscreenInstructionsBitmap =
            Zaldaren.Capture.Resources.CaptureResources.GetToolbarImage("recording_fullscreen_instructions.png");

        private readonly BitmapWrapper saveProgressBitmap =
            Zaldaren.Capture.Resources.CaptureResources.GetToolbarImage("recording_blank_info.png");

        private readonly BitmapWrapper pauseBitmap =
            Zaldaren.Capture.Resources.CaptureResources.GetToolbarImage("recording_pauseinfo.PNG");

        private readonly BitmapWrapper instructionsBitmap =
            Zaldaren.Capture.Resources.CaptureResources.GetToolbarImage("recording_instructions.png");
        private bool muted;
        /// <summary>
        /// Set by SetRecordingInitialized; decides whether CountdownComplete shows or removes the
        /// wait cursor.
        /// </summary>
        private bool recordingInitialized;

        /// <summary>
        /// Volatile because the countdown thread writes it while painting reads it on the UI
        /// thread.
        /// </summary>
        internal volatile int count;

        /// <summary>
        /// Non-null while a countdown thread is running or stopping; guarded by lock(this).
        /// </summary>
        private Thread countdownTimerThread;
        /// <summary>
        /// Text layout constants. TextHeight is the height of each instruction line and TextLeft
        /// its left indent; TextLeft, halved, is also the size margin for showing the boxes.
        /// </summary>
        private const int TextHeight = 31;
        private const int TextLeft = 49;
        private const int RightMargin = 5;

        /// <summary>
        /// Signalled by StopCountdownTimer; the countdown thread waits on it for up to one second
        /// per tick.
        /// </summary>
        internal ManualResetEvent countdownstopevent;

        /// <summary>
        /// Cursor saved by CountdownComplete before the wait cursor is shown, and restored from it
        /// afterwards.
        /// </summary>
        private Cursor cursor;
    }
}
