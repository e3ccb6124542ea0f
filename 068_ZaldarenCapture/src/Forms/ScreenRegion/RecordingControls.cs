/*
 * Provides a borderless, topmost strip of recording controls for a screen-region recorder. It lets
 * the user pick the capture size and the audio source, start, pause, resume, restart, cancel or
 * finish a recording, and shows the elapsed time. Mouse moves and button presses update a
 * hover/click paint action, and OnPaint draws each button from that action together with the
 * current state. State switches between PreRecording, Countdown and Recording, and each switch
 * changes the width, the combo visibility and the timer. A background thread adds one second at a
 * time to Time. Outcomes are raised as events for the parent region picker, and audio choices are
 * also sent over a JSON-RPC stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Capture.Controls.RecordingCombo;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Capture.Resources;
using Zaldaren.Configuration;
using Zaldaren.Desktop;
using Zaldaren.Dialogs;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using IContainer = System.ComponentModel.IContainer;
using IVolumeProvider = Zaldaren.Capture.Recording.IVolumeProvider;

namespace Zaldaren.Capture.Forms.ScreenRegion
{
    [DialogAnalyticsIgnore]
    public sealed partial class RecordingControls : Form, IVolumeProvider
    {
        /// <summary>
        /// Used by EnableControls to re-enter itself on the UI thread through Invoke.
        /// </summary>
        public delegate void EnableControlsHandler();

        /// <summary>
        /// Button bitmaps loaded once per form and released in Dispose; most buttons have a normal,
        /// hover and click image, and the cog image is a single strip holding three frames.
        /// </summary>
        private readonly BitmapWrapper cogs = CaptureResources.GetToolbarImage("recordingcontrolcogs.png");
        private readonly BitmapWrapper cancel = CaptureResources.GetToolbarImage("recording_cancel.png");
        private readonly BitmapWrapper cancelhover = CaptureResources.GetToolbarImage("recording_cancelhover.png");
        private readonly BitmapWrapper cancelclick = CaptureResources.GetToolbarImage("recording_cancelmousedown.png");
        private readonly BitmapWrapper record = CaptureResources.GetToolbarImage("recording.png");
        private readonly BitmapWrapper recordhover = CaptureResources.GetToolbarImage("recording_hover.png");
        private readonly BitmapWrapper recordclick = CaptureResources.GetToolbarImage("recording_click.png");
        private readonly BitmapWrapper done = CaptureResources.GetToolbarImage("recording_done.png");
        private readonly BitmapWrapper donehover = CaptureResources.GetToolbarImage("recording_done_hover.png");
        private readonly BitmapWrapper doneclick = CaptureResources.GetToolbarImage("recording_done_click.png");
        private readonly BitmapWrapper pause = CaptureResources.GetToolbarImage("recording_pause.PNG");
        private readonly BitmapWrapper pausehover = CaptureResources.GetToolbarImage("recording_pause_hover.png");
        private readonly BitmapWrapper pauseclick = CaptureResources.GetToolbarImage("recording_pause_click.png");
        private readonly BitmapWrapper status = CaptureResources.GetToolbarImage("recording_status.png");
        private readonly BitmapWrapper statushover = CaptureResources.GetToolbarImage("recording_statushover.png");
        private readonly BitmapWrapper statusclick = CaptureResources.GetToolbarImage("recording_statusmousedown.png");

        /// <summary>
        /// Resolved from the container and used to block synchronously on the async sound-source
        /// RPC call.
        /// </summary>
        private readonly JoinableTaskFactory jtf;

        private readonly RecordingRegionPicker parent;
        private readonly RecordingSoundSourceBitmaps soundSourceBitmaps;

        /// <summary>
        /// The stream carries the JSON-RPC proxy below and is disposed with the form.
        /// </summary>
        private readonly Stream soundRecorderQueryStream;
        private readonly Model.ISoundRecorder soundRecorderQuery;

        private RecordingComboBox<RecordingDimension> comboDimensions;

        private RecordingComboBox<RecordingControlsSoundSource> comboAudio;

        /// <summary>
        /// Elapsed recording seconds. Time reads and writes it under a lock, and PaintStatus reads
        /// it directly.
        /// </summary>
        private int time;
        private Thread paintTimerThread;
        /// <summary>
        /// Signalled by StopTimer to end the paint timer thread's wait loop; StartTimer replaces it
        /// with a fresh unsignalled event.
        /// </summary>
        internal ManualResetEvent stopevent;

        private bool hideControlOnStart;
        private RecordingControlsState state;
        private bool paused;
        private bool pauseenabled;

        private bool endClicked;

        /// <summary>
        /// The action that was painted most recently, so UpdateAction repaints only when the action
        /// under the mouse really changes.
        /// </summary>
        private PaintAction lastaction;

        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat a click on the client area
        /// as a click on the caption, so the borderless form can be dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private IContainer components;

        /// <summary>
        /// Used together with ReleaseCapture to start a native window drag from a client-area
        /// click.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Elapsed seconds, written from the timer thread and read from the UI thread, so both
        /// accessors take the same lock.
        /// </summary>
        public int Time
        {
            get
            {
                lock (this)
                {
                    return this.time;
                }
            }
            set
            {
                lock (this)
                {
                    this.time = value;

                    // The test is for exact equality, so the finish is raised once, on the tick
                    // that goes from 7199 to 7200; the value keeps rising after that if ticks
                    // continue.
                    const int maxTimeInSeconds = 7200; // Two hour max recording allowed
                    if (this.time == maxTimeInSeconds)
                    {
                        // This runs on the timer thread, and NotifyRecordingFinished posts itself
                        // to the UI thread with BeginInvoke.
                        this.NotifyRecordingFinished();
                    }

                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Rescales the fonts of this form's controls once the form has loaded.
            Zaldaren.Drawing.Text.Fonts.ScaleFonts(this);
        }

        /// <summary>
        /// Builds the form and the RPC proxy. The combos are only created by Initialize, which must
        /// run before State changes, painting of the status, RecordEnabled, FullScreenMode, closing
        /// or Dispose, because each of those dereferences a combo.
        /// </summary>
        public RecordingControls(RecordingRegionPicker parent)
        {
            this.jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            this.endClicked = false;
            this.parent = parent;
            this.TopMost = true;
            // Transparent back colour support and double buffering with all painting in WM_PAINT
            // keep the per-second repaints from flickering.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
            this.ShowInTaskbar = false;
            this.Action = PaintAction.None;
            this.State = RecordingControlsState.PreRecording;

            this.soundRecorderQueryStream = CaptureStream.Create(ConnectionType.SoundRecorderQuery);
            // Attaches a JSON-RPC proxy for the sound recorder interface over the stream;
            // ComboAudioSelectionChanged calls through it.
            this.soundRecorderQuery = JsonRpc.Attach<Model.ISoundRecorder>(this.soundRecorderQueryStream);

            this.soundSourceBitmaps = new RecordingSoundSourceBitmaps();
        }

        /// <summary>
        /// Creates the dimensions combo first and then the audio combo. Both need the window handle
        /// and add themselves to Controls.
        /// </summary>
        public void Initialize(Size storySize, LogicalRect initialBounds, SoundSource initialSoundSource)
        {
            this.CreateDimensionsCombo(storySize, initialBounds);
            this.CreateAudioCombo(initialSoundSource);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Stops the audio combo's own paint timer and this form's seconds thread before the
            // form goes away.
            this.comboAudio.EndPaintTimer();
            StopTimer();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Starts a new paint timer thread on a fresh, unsignalled stop event; the thread receives
        /// this form as its argument.
        /// </summary>
        public void StartTimer()
        {
            lock (this)
            {
                this.stopevent?.Dispose();
                this.stopevent = new ManualResetEvent(false);
                this.paintTimerThread = new Thread(PaintTimerThread);
                this.paintTimerThread.Name = "Recording Controls Paint Timer";
                this.paintTimerThread.Start(this);
            }
        }

        /// <summary>
        /// Signals the stop event so that the timer thread leaves its loop within at most one
        /// second; it does nothing if no timer was ever started.
        /// </summary>
        public void StopTimer()
        {
            lock (this)
            {
                if (this.stopevent != null)
                {
                    this.stopevent.Set();
                }
            }
        }

        /// <summary>
        /// Runs on its own thread and waits up to 1000 ms per pass. A timeout counts one second
        /// into Time and invalidates the form, unless the form is paused or disposed; a set stop
        /// event ends the loop.
        /// </summary>
        public static void PaintTimerThread(object data)
        {
            bool stopping = false;
            RecordingControls recordingControls = (RecordingControls)data;
            if (recordingControls != null && !recordingControls.IsDisposed)
            {
                do
                {
                    if (recordingControls.stopevent.WaitOne(1000, false))
                        stopping = true;

                    if (!stopping && !recordingControls.paused && !recordingControls.IsDisposed)
                    {
                        recordingControls.Time++;
                        recordingControls.Invalidate();
                    }
                } while (!stopping);
            }
        }

        private void CreateDimensionsCombo(Size storySize, LogicalRect initialBounds)
        {
            // Reading Handle forces the window handle to exist, so the screen that holds this form
            // can be found; its size becomes the full-screen option.
            var screenSize = Screen.FromHandle(this.Handle).Bounds.Size;

            this.comboDimensions = new RecordingComboBox<RecordingDimension>();
            this.comboDimensions.Location = new Point(142, 4);

            // The fourth image is null here, while the audio combo passes a locked image.
            this.comboDimensions.SetImages("selected.png", "hovered.png", "unhovered.png", null);

            this.comboDimensions.BeginItemUpdate();
            // Index 0 is always the size-from-application entry. SetDefaultIndex starts its search
            // at 1 so that this entry is never matched by size.
            this.comboDimensions.AddItem(new RecordingDimensionFromApplication(this, this.parent));

            // initial file dimensions if set and isn't the same as the other size options: 720x540, 960x540, current story size, screen dimensions
            if (initialBounds != LogicalRect.Empty)
            {
                // After the loop the flag is true only when the initial size matches none of these
                // four sizes; in that case a custom entry is inserted at index 1. Example: 800x600
                // with a 1920x1080 screen gives index 1 = 800x600.
                Size[] existingSizes = [new Size(720, 540), new Size(960, 540), storySize, screenSize];
                bool alreadyExists = true;
                Size init = initialBounds.UnwrapLogical().Size;
                foreach (var size in existingSizes)
                {
                    if (size.Equals(init))
                    {
                        alreadyExists = false;
                        break;
                    }
                }

                if (alreadyExists)
                {
                    this.comboDimensions.AddItem(new RecordingDimension(this.parent, init.Width, init.Height));
                }
            }

            this.comboDimensions.AddItem(new RecordingDimension(this.parent, Zaldaren.Windows.Forms.Properties.Resources.DefaultProjectSizeDefault4x3, 720, 540));
            this.comboDimensions.AddItem(new RecordingDimension(this.parent, Zaldaren.Windows.Forms.Properties.Resources.DefaultProjectSizeDefault16x9, 960, 540));
            // The story size is added only when it is set and differs from the two fixed presets,
            // so no exact duplicate is listed for it.
            if (storySize != Size.Empty && storySize != new Size(720, 540) && storySize != new Size(960, 540))
                this.comboDimensions.AddItem(new RecordingDimension(this.parent, string.Format(Zaldaren.Capture.Properties.Resources.RecordingSizeXxY, storySize.Width, storySize.Height), storySize.Width, storySize.Height));

            if (FullScreenInfo.SupportsFullScreen)
                this.comboDimensions.AddItem(new RecordingDimension(this.parent, Zaldaren.Capture.Properties.Resources.FullScreen, screenSize.Width, screenSize.Height));
            this.comboDimensions.EndItemUpdate();
            this.comboDimensions.SelectionChanged += ComboDimensionsSelectionChanged;
            this.comboDimensions.MouseEnter += ComboMouseEnter;
            this.comboDimensions.MouseLeave += ComboMouseLeave;

            // When there are no initial bounds, 720x540 at the origin is used instead, which
            // selects the 4:3 preset and reports a non-moving dimension change.
            if (initialBounds == LogicalRect.Empty)
                initialBounds = new LogicalRect(new Rectangle(0, 0, 720, 540));
            SetDefaultIndex(initialBounds);

            this.Controls.Add(this.comboDimensions);

            // Keeps CaptureDimensions in line with whatever SetDefaultIndex selected.
            this.CaptureDimensions = this.comboDimensions.SelectedItem.Bounds;
        }

        /// <summary>
        /// Selects the last item from index 1 onward whose size equals initialBounds, and otherwise
        /// selectedIndex. A match raises DimensionsChanged, with move set when the bounds do not
        /// start at (0,0). Example: 960x540 at (100,50) selects the 16:9 item and moves.
        /// </summary>
        public void SetDefaultIndex(LogicalRect initialBounds, int selectedIndex = 1)
        {
            bool matched = false;
            bool move = false;

            // Find the matching Recording dimension size
            if (initialBounds != LogicalRect.Empty)
            {
                RecordingDimension[] items = comboDimensions.Items;
                for (int i = 1; i < items.Length; i++)
                {
                    if (items[i].Bounds.UnwrapLogical().Size == initialBounds.UnwrapLogical().Size)
                    {
                        selectedIndex = i;
                        matched = true;
                        move = initialBounds.UnwrapLogical().Location != Point.Empty;
                    }
                }
            }

            // Setting SelectedIndex may raise SelectionChanged here, which also notifies listeners
            // through ComboDimensionsSelectionChanged.
            this.comboDimensions.SelectedIndex = selectedIndex;

            if (matched)
            {
                NotifyDimensionsChanged(initialBounds, move);
            }
        }

        public LogicalRect CaptureDimensions { get; set; }

        /// <summary>
        /// True only when the selected item's text equals the localized full-screen label, so it
        /// depends on the label text matching exactly.
        /// </summary>
        public bool FullScreenMode
        {
            get
            {
                RecordingDimension dimension = this.comboDimensions.SelectedItem;
                if (dimension == null)
                    return false;
                return dimension.Text == Zaldaren.Capture.Properties.Resources.FullScreen;
            }
        }

        private void ComboDimensionsSelectionChanged(object sender, EventArgs e)
        {
            if (this.comboDimensions.SelectedItem is null)
                return;

            LogicalRect bounds = this.comboDimensions.SelectedItem.Bounds;

            // Any item with non-empty bounds asks listeners to move the region as well as resize
            // it.
            bool move = this.comboDimensions.SelectedItem.Bounds != LogicalRect.Empty;
            this.CaptureDimensions = bounds;
            // Clears the combo's default-value marker once the user has made an explicit choice.
            this.comboDimensions.SetDefaultValue(null);
            NotifyDimensionsChanged(bounds, move);
        }

        private void CreateAudioCombo(SoundSource initialSoundSource)
        {
            this.comboAudio = new RecordingComboBox<RecordingControlsSoundSource>();
            this.comboAudio.Location = new Point(34, 4);

            this.comboAudio.SetImages("audio_combo_selected.png", "audio_combo_hovered.png", "audio_combo.png", "audio_combo_locked.png");
            // The combo stays locked while it is filled and its paint timer is started, and is
            // unlocked before a default is selected.
            this.comboAudio.Locked = true;
            this.comboAudio.BeginItemUpdate();
            this.PopulateSources();
            // Appends the entry with a null sound source, which stands for no audio and is the one
            // GetMutedComboItemIndex finds.
            this.comboAudio.AddItem(new RecordingControlsSoundSource(this, null, this.soundSourceBitmaps));
            this.comboAudio.EndItemUpdate();
            this.comboAudio.StartPaintTimer();
            this.comboAudio.SelectionChanged += ComboAudioSelectionChanged;
            this.comboAudio.MouseEnter += ComboMouseEnter;
            this.comboAudio.MouseLeave += ComboMouseLeave;
            this.comboAudio.Locked = false;

            SetDefaultSelectionFromSettings(initialSoundSource);

            this.Controls.Add(this.comboAudio);
        }

        public void UpdateSoundSelectionFromSettings()
        {
            SetDefaultSelectionFromSettings();
        }

        /// <summary>
        /// With an explicit source, the last item equal to it is selected, and the selection stays
        /// as it is if none matches. Without one, the capture settings choose the microphone by its
        /// wave id, or the null-source entry; either lookup falls back to index 0.
        /// </summary>
        private void SetDefaultSelectionFromSettings(SoundSource initialSoundSource = null)
        {
            if (initialSoundSource != null)
            {
                foreach (RecordingControlsSoundSource source in this.comboAudio.Items)
                {
                    bool match = source.SoundSource != null && source.SoundSource.Equals(initialSoundSource);
                    if (match)
                    {
                        this.comboAudio.SelectedIndex = Array.IndexOf(this.comboAudio.Items, source);
                    }
                }
            }
            else
            {
                if (parent.CaptureSettings.RecordMicrophone)
                {
                    int micSourceId = parent.CaptureSettings.VistaMicrophoneID;
                    this.comboAudio.SelectedIndex = this.FindVistaAudioSource(micSourceId);
                }
                else
                {
                    this.comboAudio.SelectedIndex = this.GetMutedComboItemIndex();
                }
            }
        }

        /// <summary>
        /// Returns the index of the first item whose source has the given wave id, or 0 when there
        /// are no items or none matches.
        /// </summary>
        private int FindVistaAudioSource(int micSourceId)
        {
            var items = this.comboAudio.Items;
            if (items != null)
            {
                foreach (RecordingControlsSoundSource source in items)
                {
                    if (source.SoundSource != null && source.SoundSource.VistaSourceWaveID == micSourceId)
                    {
                        return Array.IndexOf(items, source);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the index of the first entry with a null sound source, or 0 if there is none.
        /// </summary>
        private int GetMutedComboItemIndex()
        {
            var items = this.comboAudio.Items;

            foreach (RecordingControlsSoundSource source in items)
            {
                bool match = source.SoundSource == null;
                if (match)
                {
                    return Array.IndexOf(items, source);
                }
            }

            return 0;
        }

        /// <summary>
        /// Lazily yields each value the first time it appears, in input order, using default
        /// equality. Each check scans the list of values seen so far, so the cost grows with the
        /// square of the input size.
        /// </summary>
        public IEnumerable<T> DedupCollection<T>(IEnumerable<T> input)
        {
            var passedValues = new List<T>();
            foreach (T value in input)
            {
                if (!passedValues.Contains(value))
                {
                    passedValues.Add(value);
                    yield return value;
                }
            }
        }

        private void ComboMouseEnter(object sender, EventArgs e)
        {
            // The pointer is now over a child combo, so no button of the form is hovered.
            this.Action = PaintAction.None;
            this.Invalidate();
        }

        private void ComboMouseLeave(object sender, EventArgs e)
        {
            // Recomputes the hovered button from the real cursor position, because the pointer may
            // land straight on a button after leaving the combo.
            UpdateAction(this.PointToClient(Cursor.Position), MouseButtons.None);
            this.Invalidate();
        }

        private void ComboAudioSelectionChanged(object sender, EventArgs e)
        {
            RecordingSoundSource source = this.comboAudio.SelectedItem;

            if (source is null)
                return;

            // Blocks the UI thread until the recorder has taken the new source; only after that
            // are the SoundSourceChanged listeners told.
            this.jtf.Run(() =>
            {
                return this.soundRecorderQuery.SetSoundSourceAsync(source.SoundSource);
            });

            NotifySoundSourceChanged(source.SoundSource);
        }

        /// <summary>
        /// Reads false while paused, so a paused recording never hides the controls.
        /// </summary>
        public bool HideControlsOnStart
        {
            get
            {
                if (paused)
                    return false;
                return this.hideControlOnStart;
            }
            set
            {
                this.hideControlOnStart = value;
            }
        }

        public RecordingControlPlacement Placement { get; set; }

        /// <summary>
        /// Tries below, above, right and left of the selection in that order, and each needs
        /// strictly more free space than the form's height or width. Example: screen bottom 1080
        /// and selection bottom 1050 with height 35 leaves 30, so the form goes above.
        /// </summary>
        public void UpdateLocation(Rectangle screenSize, Rectangle selectedRectangle)
        {
            // default to show the record controls
            this.HideControlsOnStart = false;

            // place below if there's room on the screen
            if (screenSize.Bottom - selectedRectangle.Bottom > this.Height)
            {
                this.Location = new Point(selectedRectangle.Left, selectedRectangle.Bottom + 1);
                this.Placement = RecordingControlPlacement.Below;
                return;
            }

            // place above if there's room on the screen
            if (selectedRectangle.Top - screenSize.Top > this.Height)
            {
                this.Location = new Point(selectedRectangle.Left, selectedRectangle.Top - 1 - this.Height);
                this.Placement = RecordingControlPlacement.Above;
                return;
            }

            // place to the right if there's room on the screen
            if (screenSize.Right - selectedRectangle.Right > this.Width)
            {
                this.Location = new Point(selectedRectangle.Right + 1, selectedRectangle.Top);
                this.Placement = RecordingControlPlacement.Right;
                return;
            }

            // place to the left if there's room on the screen
            if (selectedRectangle.Left - screenSize.Left > this.Width)
            {
                this.Location = new Point(selectedRectangle.Left - 1 - this.Width, selectedRectangle.Top);
                this.Placement = RecordingControlPlacement.Left;
                return;
            }

            // place inside, at the bottom of the screen
            int left = Math.Max(screenSize.Left, this.parent.Left);
            this.Location = new Point(left + 4, screenSize.Bottom - 4 - this.Height);
            this.Placement = RecordingControlPlacement.Inside;
            this.HideControlsOnStart = true;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Activates the form when the pointer enters it.
            this.Activate();
            UpdateAction(this.PointToClient(Cursor.Position), MouseButtons.None);
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            this.Action = PaintAction.None;

            this.Invalidate();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Sets the runtime size, replacing the size from InitializeComponent, and then lets
            // the parent reposition the form for that size.
            this.Size = new Size(410, 35);
            this.parent.UpdateControlsLocation();
        }

        /// <summary>
        /// While recording, every area except the end, record and restart buttons shows the move
        /// cursor, matching the drag that UpdateAction starts in those areas.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if (State == RecordingControlsState.Recording)
                {
                    var p = this.PointToClient(Cursor.Position);

                    var drawRect = this.DrawRect;

                    // exclude a few areas from being movable
                    if (this.EndRect(drawRect).Contains(p) ||
                        this.RecordRect(drawRect).Contains(p) ||
                        this.RestartRect(drawRect).Contains(p))
                        return Cursors.Default; // we want to show the end button

                    return Cursors.SizeAll;
                }

                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        public event EventHandler SettingsClicked;

        private void NotifySettingsClicked()
        {
            if (SettingsClicked != null)
                SettingsClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the user clicks Done while recording, or when Time reaches the two-hour
        /// mark.
        /// </summary>
        public event EventHandler RecordingFinished;
        private delegate void NotifyRecordingFinishedHandler();
        /// <summary>
        /// Can be called from the timer thread; it re-posts itself asynchronously to the UI thread
        /// before raising the event.
        /// </summary>
        private void NotifyRecordingFinished()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NotifyRecordingFinishedHandler(NotifyRecordingFinished));
                return;
            }

            if (RecordingFinished != null)
                RecordingFinished(this, EventArgs.Empty);
        }

        public event EventHandler RecordingCancelled;

        private void NotifyRecordingCancelled()
        {
            if (RecordingCancelled != null)
                RecordingCancelled(this, EventArgs.Empty);
        }

        public event EventHandler RecordingStarted;

        public void NotifyRecordingStarted()
        {
            if (RecordingStarted != null)
                RecordingStarted(this, EventArgs.Empty);
        }

        public event EventHandler RecordingPaused;

        public void NotifyRecordingPaused()
        {
            if (RecordingPaused != null)
                RecordingPaused(this, EventArgs.Empty);
        }

        public event EventHandler RecordingResumed;

        public void NotifyRecordingResumed()
        {
            if (RecordingResumed != null)
                RecordingResumed(this, EventArgs.Empty);
        }

        public event EventHandler RecordingRestarted;

        public void NotifyRecordingRestarted()
        {
            if (RecordingRestarted != null)
                RecordingRestarted(this, EventArgs.Empty);
        }

        public event SoundSourceChangedHandler SoundSourceChanged;

        private void NotifySoundSourceChanged(SoundSource source)
        {
            if (SoundSourceChanged != null)
                SoundSourceChanged(source);
        }

        public event DimensionsChangedHandler DimensionsChanged;

        private void NotifyDimensionsChanged(LogicalRect newbounds, bool move)
        {
            if (DimensionsChanged != null)
                DimensionsChanged(newbounds, move);
        }

        /// <summary>
        /// Fills the whole client area in dark grey, draws a one-pixel border and then the buttons.
        /// The cog is drawn only before recording, and the status only during countdown or
        /// recording.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;

            Rectangle r = this.DrawRect;

            // fill
            using (Brush b = new SolidBrush(Color.FromArgb(39, 39, 39)))
            {
                g.FillRectangle(b, r);
            }

            // border
            r.Width -= 1;
            // DrawRectangle draws one pixel past width and height, so shrinking by one keeps the
            // right and bottom edges visible.
            r.Height -= 1;
            g.DrawRectangle(Pens.Black, r);

            PaintRecordingButton(g);
            PaintEndButton(g);
            if (this.State == RecordingControlsState.PreRecording)
                PaintSettings(g);
            PaintStatus(g);
        }

        private void PaintSettings(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
            {
                Rectangle cog = this.SettingsRect(this.DrawRect);
                // The cog bitmap holds three equal frames side by side: normal, hover and click.
                // Example: with a 96 px strip, a frame is 32 px and hover draws from x=32.
                int cogwidth = this.cogs.Width / 3;

                int offset = 0;
                if (this.Action == PaintAction.SettingsHover)
                    offset = cogwidth;
                else if (this.Action == PaintAction.SettingsClick)
                    offset = cogwidth * 2;

                g.DrawImage(this.cogs, new Rectangle(cog.Left, cog.Top, cog.Width, cog.Height), new Rectangle(offset, 0, cogwidth, this.cogs.Height), GraphicsUnit.Pixel);
            }
        }

        private void PaintStatus(Graphics g)
        {
            if (this.State == RecordingControlsState.Recording || this.State == RecordingControlsState.Countdown)
            {
                Rectangle statusRect = this.StatusRect(this.DrawRect);
                // Once an end or restart click has been taken, the status image no longer shows
                // hover or click feedback.
                if (this.endClicked)
                    this.PaintImage(g, status, statusRect);
                else
                {
                    if (this.Action == PaintAction.RestartHover)
                        this.PaintImage(g, statushover, statusRect);
                    else if (this.Action == PaintAction.RestartClick)
                        this.PaintImage(g, statusclick, statusRect);
                    else
                        this.PaintImage(g, status, statusRect);
                }
                // time recording
                using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12))
                {
                    Rectangle rect = statusRect;
                    // Leaves room for the restart button plus a 10 px gap on the right, and adds a
                    // 10 px margin on the left.
                    rect = rect.TrimRight(RestartRect(DrawRect).Width + 10);
                    rect = rect.TrimLeft(10);

                    TimeSpan t = TimeSpan.FromSeconds(this.time);
                    using (var format = new StringFormat())
                    {
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = StringAlignment.Near;
                        // Hours come from TotalHours cast to int, so they can go past 23. Example:
                        // 3725 seconds gives 01:02:05.
                        string timeText = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);

                        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                        g.DrawString(timeText, font, Brushes.White, rect, format);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the image at its own pixel size, anchored at the top-left of bounds; the width and
        /// height of bounds are ignored.
        /// </summary>
        private void PaintImage(Graphics graphics, ImageWrapper image, Rectangle bounds)
        {
            graphics.DrawImage(image, new Rectangle(bounds.Left, bounds.Top, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
        }

        private void PaintEndButton(Graphics g)
        {
            switch (this.Action)
            {
                case PaintAction.EndHover:
                    PaintEndHover(g);
                    break;
                case PaintAction.EndClick:
                    PaintEndClick(g);
                    break;
                default:
                    PaintEnd(g);
                    break;
            }
        }

        private void PaintRecordingButton(Graphics g)
        {
            switch (this.Action)
            {
                case PaintAction.RecordHover:
                    PaintRecordHover(g);
                    break;
                case PaintAction.RecordClick:
                    PaintRecordClick(g);
                    break;
                default:
                    PaintRecordButton(g);
                    break;
            }
        }

        /// <summary>
        /// During countdown or recording, while not paused, the button shows pause, or the pressed
        /// pause image when pausing is disabled. In every other case it shows record, or the
        /// pressed record image while the audio combo is updating.
        /// </summary>
        private void PaintRecordButton(Graphics g)
        {
            if (this.State == RecordingControlsState.Recording || this.State == RecordingControlsState.Countdown)
            {
                if (!this.paused)
                {
                    if (this.PauseEnabled)
                        g.DrawImage(this.pause, RecordRect(DrawRect));
                    else
                        g.DrawImage(this.pauseclick, RecordRect(DrawRect));
                    return;
                }
            }

            if (this.RecordEnabled)
                g.DrawImage(this.record, RecordRect(DrawRect));
            else
                g.DrawImage(this.recordclick, RecordRect(DrawRect));
        }

        /// <summary>
        /// The same button is record before recording starts and pause/resume afterwards, so click
        /// feedback follows the state.
        /// </summary>
        private void PaintRecordClick(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
                g.DrawImage(this.recordclick, RecordRect(DrawRect));
            else
                PaintPauseButtonClick(g);
        }

        private void PaintRecordHover(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
                g.DrawImage(this.recordhover, RecordRect(DrawRect));
            else
                PaintPauseButtonHover(g);
        }

        /// <summary>
        /// Before recording the end button is Cancel, and afterwards it is Done. After an accepted
        /// end click it keeps the pressed image.
        /// </summary>
        private void PaintEnd(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
            {
                g.DrawImage(this.endClicked ? this.cancelclick : this.cancel, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.CancelCaps, MetroTheme.Fontname);
            }
            else
            {
                g.DrawImage(this.endClicked ? this.doneclick : this.done, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.DoneCaps, MetroTheme.Fontname);
            }
        }

        private void PaintEndClick(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
            {
                g.DrawImage(this.cancelclick, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.CancelCaps, MetroTheme.Fontname);
            }
            else
            {
                g.DrawImage(this.doneclick, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.DoneCaps, MetroTheme.Fontname);
            }
        }

        private void PaintEndHover(Graphics g)
        {
            if (this.State == RecordingControlsState.PreRecording)
            {
                g.DrawImage(this.endClicked ? this.cancelclick : this.cancelhover, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.CancelCaps, MetroTheme.Fontname);
            }
            else
            {
                g.DrawImage(this.endClicked ? this.doneclick : this.donehover, EndRect(DrawRect));
                g.DrawTextToFit(11, EndRect(DrawRect), Color.White, FontStyle.Regular, true, Zaldaren.Capture.Properties.Resources.DoneCaps, MetroTheme.Fontname);
            }
        }

        private void PaintPauseButtonClick(Graphics g)
        {
            if (!this.paused)
                g.DrawImage(this.pauseclick, RecordRect(DrawRect));
            else
                g.DrawImage(this.recordclick, RecordRect(DrawRect));
        }

        private void PaintPauseButtonHover(Graphics g)
        {
            if (!this.paused)
            {
                if (this.PauseEnabled)
                    g.DrawImage(this.pausehover, RecordRect(DrawRect));
                else
                    g.DrawImage(this.pauseclick, RecordRect(DrawRect));
            }
            else
                g.DrawImage(this.recordhover, RecordRect(DrawRect));
        }

        /// <summary>
        /// The button and feedback kind under the mouse, set by UpdateAction and the mouse
        /// enter/leave handlers and read by every paint helper.
        /// </summary>
        private PaintAction Action { get; set; }

        /// <summary>
        /// Side effects run only on a real change. PreRecording restores the 410 px layout and
        /// stops the timer. Countdown and Recording narrow the form to 384 px, lock audio, hide the
        /// dimensions combo and reposition the form. Recording also starts the timer, and Countdown
        /// may hide the form.
        /// </summary>
        public RecordingControlsState State
        {
            get
            {
                return this.state;
            }
            set
            {
                if (this.state != value)
                {
                    this.state = value;

                    switch (this.state)
                    {
                        case RecordingControlsState.PreRecording:
                            this.endClicked = false;
                            this.comboAudio.Locked = false;
                            this.comboDimensions.Visible = true;
                            this.Width = 410;
                            StopTimer();
                            break;
                        case RecordingControlsState.Countdown:
                            this.endClicked = false;
                            this.comboAudio.Locked = true;
                            this.comboDimensions.Visible = false;
                            this.Width = 384;
                            if (this.parent != null)
                                this.parent.UpdateControlsLocation();
                            if (this.HideControlsOnStart)
                                this.Hide();
                            break;
                        case RecordingControlsState.Recording:
                            this.comboAudio.Locked = true;
                            this.comboDimensions.Visible = false;
                            this.Width = 384;
                            if (this.parent != null)
                                this.parent.UpdateControlsLocation();
                            StartTimer();
                            break;
                        default:
                            // Any value outside the three known states is rejected after the field
                            // has already been stored.
                            throw new ArgumentOutOfRangeException();
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The client rectangle at (0,0), built from the outer bounds, which for this borderless
        /// form is the whole drawable area.
        /// </summary>
        private Rectangle DrawRect => new Rectangle(0, 0, Bounds.Width, Bounds.Height);

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UpdateAction(e.Location, e.Button);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            UpdateAction(e.Location, e.Button);
        }

        /// <summary>
        /// Invalidates only when the value really changes; setting it raises no pause or resume
        /// event.
        /// </summary>
        public bool Paused
        {
            get
            {
                return this.paused;
            }
            set
            {
                if (this.paused != value)
                {
                    this.paused = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Always repaints, because the pause button's image depends on this flag.
        /// </summary>
        public bool PauseEnabled
        {
            get
            {
                return this.pauseenabled;
            }
            set
            {
                this.pauseenabled = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Record is refused while the audio combo is updating its items.
        /// </summary>
        public bool RecordEnabled
        {
            get
            {
                return !this.comboAudio.Updating;
            }
        }

        /// <summary>
        /// Has no effect while pausing is disabled. Otherwise it raises RecordingPaused even if the
        /// recording is already paused.
        /// </summary>
        public void Pause()
        {
            if (this.PauseEnabled)
            {
                this.Paused = true;
                this.NotifyRecordingPaused();
            }
        }

        public void Resume()
        {
            if (this.PauseEnabled)
            {
                this.Paused = false;
                this.NotifyRecordingResumed();
            }
        }

        /// <summary>
        /// Handles left clicks during the countdown. End cancels rather than finishes, record
        /// toggles pause, and restart returns to PreRecording. endClicked stops end and restart
        /// from firing twice.
        /// </summary>
        private void HandleCountdownAction(Point p, MouseButtons button)
        {
            if (button != MouseButtons.Left)
                return;

            Rectangle r = this.DrawRect;

            if (EndRect(r).Contains(p))
            {
                if (!this.endClicked)
                {
                    this.endClicked = true;
                    NotifyRecordingCancelled();
                }
            }
            else if (RecordRect(r).Contains(p))
            {
                if (this.PauseEnabled)
                {
                    this.paused = !this.paused;
                    this.Invalidate();
                    if (this.paused)
                        this.NotifyRecordingPaused();
                    else
                        this.NotifyRecordingResumed();
                }
            }
            else if (RestartRect(r).Contains(p))
            {
                if (!this.endClicked)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.endClicked = true;
                    NotifyRecordingRestarted();
                    this.State = RecordingControlsState.PreRecording;
                }
            }
        }

        /// <summary>
        /// Hit-tests end, record, restart and then settings, in that order, so where rectangles
        /// overlap the earlier one wins. Settings counts only before recording, and record only
        /// when enabled. A left press on empty space while recording starts a native window drag.
        /// </summary>
        private void UpdateAction(Point p, MouseButtons button)
        {
            var r = this.DrawRect;

            // update action under the mouse
            if (EndRect(r).Contains(p))
            {
                if (button == MouseButtons.None)
                    this.Action = PaintAction.EndHover;
                if (button == MouseButtons.Left)
                    this.Action = PaintAction.EndClick;
            }
            else if (RecordRect(r).Contains(p))
            {
                if (this.RecordEnabled)
                {
                    if (button == MouseButtons.None)
                        this.Action = PaintAction.RecordHover;
                    if (button == MouseButtons.Left)
                        this.Action = PaintAction.RecordClick;
                }
            }
            else if (RestartRect(r).Contains(p))
            {
                if (button == MouseButtons.None)
                    this.Action = PaintAction.RestartHover;
                if (button == MouseButtons.Left)
                    this.Action = PaintAction.RestartClick;
            }
            else if (this.State == RecordingControlsState.PreRecording && SettingsRect(r).Contains(p))
            {
                if (button == MouseButtons.None)
                    this.Action = PaintAction.SettingsHover;
                if (button == MouseButtons.Left)
                    this.Action = PaintAction.SettingsClick;
            }
            else
            {
                this.Action = PaintAction.None;

                // move the controls
                if (this.State == RecordingControlsState.Recording && button == MouseButtons.Left)
                {
                    this.RecordingControlsMoving = true;
                    // The mouse capture must be released before the fake caption click, or Windows
                    // will not start the move loop.
                    ReleaseCapture();
                    SendMessage(this.Handle, WM_NCLBUTTONDOWN, (IntPtr)HT_CAPTION, (IntPtr)0);
                }
            }

            // repaint
            if (this.lastaction != this.Action)
            {
                this.lastaction = this.Action;
                this.Invalidate();
            }
        }

        public bool RecordingControlsMoving { get; set; }

        /// <summary>
        /// Handles left clicks before recording starts. Cancel raises the cancel event, record
        /// enters the countdown, and the cog raises SettingsClicked.
        /// </summary>
        private void HandlePreRecordingAction(Point p, MouseButtons button)
        {
            if (button != MouseButtons.Left)
                return;

            Rectangle r = this.DrawRect;

            // clicked cancel button
            if (EndRect(r).Contains(p))
            {
                this.NotifyRecordingCancelled();
            }
            // clicked Record button
            else if (RecordRect(r).Contains(p))
            {
                if (!this.RecordEnabled)
                    return;

                if (parent != null)
                {
                    // Captures over 2047 pixels in either direction are refused before the state
                    // changes. Both sizes are read from the capture area.
                    if (parent.CaptureArea.UnwrapLogical().Width > 2047 || parent.CaptureArea.UnwrapLogical().Height > 2047)
                    {
                        MessageBoxEx.Show(this, Zaldaren.Capture.Properties.Resources.MaxRecordingSizeMessage, Zaldaren.Capture.Properties.Resources.MaxRecordingSizeTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // The state changes before the event is raised, so listeners already see
                // Countdown.
                this.State = RecordingControlsState.Countdown;
                this.NotifyRecordingStarted();
            }
            // clicked cog
            else if (SettingsRect(r).Contains(p))
            {
                NotifySettingsClicked();
            }
        }

        /// <summary>
        /// Handles left clicks while recording, and first clears the moving flag that a drag set.
        /// Done hides the form and raises finished once. Record toggles pause, and restart goes
        /// back to PreRecording, which clears endClicked again.
        /// </summary>
        private void HandleRecordingAction(Point p, MouseButtons button)
        {
            if (button != MouseButtons.Left)
                return;

            this.RecordingControlsMoving = false;

            var r = this.DrawRect;

            // clicked end button
            if (EndRect(r).Contains(p))
            {
                if (!this.endClicked)
                {
                    this.endClicked = true;
                    this.Hide();

                    this.NotifyRecordingFinished();
                }
            }
            // clicked pause / resume button
            else if (RecordRect(r).Contains(p))
            {
                if (this.PauseEnabled)
                {
                    this.paused = !this.paused;
                    this.Invalidate();
                    if (this.paused)
                        this.NotifyRecordingPaused();
                    else
                        this.NotifyRecordingResumed();
                }
            }
            // clicked restart
            else if (RestartRect(r).Contains(p))
            {
                if (!this.endClicked)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Marking the end as clicked stops a second click on restart or done from
                    // acting before the state resets.
                    this.endClicked = true;
                    NotifyRecordingRestarted();
                    this.State = RecordingControlsState.PreRecording;
                }
            }
        }

        /// <summary>
        /// Fixed client-space hit rectangles, laid out for the 410 px and 384 px widths the State
        /// setter uses.
        /// </summary>
        public Rectangle RestartRect(Rectangle bounds)
        {
            return new(bounds.Left + 276, bounds.Top + 4, 31, 27);
        }

        public Rectangle SettingsRect(Rectangle bounds)
        {
            return new(bounds.Left + 299, bounds.Top + 4, 32, 27);
        }

        public Rectangle EndRect(Rectangle bounds)
        {
            // The same base rectangle is shifted by 11 px while counting down or recording, giving
            // x=310 at bounds (0,0), and by 35 px before recording, giving x=334 to the right of
            // the cog.
            Rectangle r = new(bounds.Left + 299, bounds.Top + 5, 70, 25);
            if (this.State == RecordingControlsState.Recording || this.State == RecordingControlsState.Countdown)
                r.Offset(11, 0);
            else if (this.State == RecordingControlsState.PreRecording)
                r.Offset(35, 0);
            return r;
        }

        public Rectangle RecordRect(Rectangle bounds)
        {
            // The record/pause button uses the hover bitmap's size, so all its images are expected
            // to be that size.
            return new(bounds.Left + 4, bounds.Top + 4, this.recordhover.Width, this.recordhover.Height);
        }

        /// <summary>
        /// Uses the dimensions combo's bounds, so the timer display takes over the slot of the
        /// combo that is hidden while recording.
        /// </summary>
        public Rectangle StatusRect(Rectangle bounds)
        {
            return new(bounds.Left + this.comboDimensions.Left, bounds.Top + this.comboDimensions.Top, this.comboDimensions.Width, this.comboDimensions.Height);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this.comboAudio.EndPaintTimer();
                this.cogs.Dispose();
                this.cancel.Dispose();
                this.cancelhover.Dispose();
                this.cancelclick.Dispose();
                this.record.Dispose();
                this.recordhover.Dispose();
                this.recordclick.Dispose();
                this.done.Dispose();
                this.donehover.Dispose();
                this.doneclick.Dispose();
                this.pause.Dispose();
                this.pausehover.Dispose();
                this.pauseclick.Dispose();
                this.status.Dispose();
                this.statushover.Dispose();
                this.statusclick.Dispose();
                this.soundSourceBitmaps.Dispose();
                this.components?.Dispose();

                this.soundRecorderQueryStream?.Dispose();
            }
        }

        /// <summary>
        /// Marshals itself to the UI thread with a blocking Invoke when called from another thread.
        /// </summary>
        public void EnableControls()
        {
            if (this.InvokeRequired)
                this.Invoke(new EnableControlsHandler(EnableControls));
        }

        /// <summary>
        /// Passes the default to the combo, then repaints the combo and this form together with
        /// their children.
        /// </summary>
        public void SetDefaultValue(RecordingDimension dimension)
        {
            this.comboDimensions.SetDefaultValue(dimension);
            this.comboDimensions.Invalidate(true);
            this.Invalidate(true);
        }

        protected override void WndProc(ref Message m)
        {
            // WM_WINDOWPOSCHANGING is only adjusted while recording, which is when the user can
            // drag the controls.
            if (m.Msg == 0x46 /*WM_WINDOWPOSCHANGING*/)
                if (this.State == RecordingControlsState.Recording)
                    this.ConstrainPosChanging(m);

            base.WndProc(ref m);
        }

        private void ConstrainPosChanging(Message m)
        {
            if (this.parent == null)
                return;

            // The screen that holds the form right now sets the outer limit for the move.
            Screen screen = Screen.FromControl(this);

            // Reads the proposed position from the message; only x and y are written back, so size
            // changes pass through unchanged.
            var windowPos = (WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(WINDOWPOS))!;

            var pos = new Rectangle(windowPos.x, windowPos.y, windowPos.cx, windowPos.cy);
            var bounds = this.parent.LocationRelativeToControls;
            var area = screen.Bounds;

            // The screen area is reduced by the size of the region tied to the controls on the
            // side where the region sits, so the whole pair stays on screen. Inside placement
            // applies no reduction.
            switch (this.Placement)
            {
                case RecordingControlPlacement.Above:
                    area = area.TrimBottom(bounds.Height);
                    area = area.TrimRight(bounds.Width - this.Width);
                    break;
                case RecordingControlPlacement.Below:
                    area = area.TrimTop(bounds.Height);
                    area = area.TrimRight(bounds.Width - this.Width);
                    break;
                case RecordingControlPlacement.Left:
                    area = area.TrimRight(bounds.Width);
                    area = area.TrimBottom(bounds.Height - this.Height);
                    break;
                case RecordingControlPlacement.Right:
                    area = area.TrimLeft(bounds.Width);
                    area = area.TrimBottom(bounds.Height - this.Height);
                    break;
            }

            pos = area.BringWithinBounds(pos);

            windowPos.x = pos.Left;
            windowPos.y = pos.Top;

            // Writes the clamped position into the same native structure, so Windows applies it
            // when it processes the message.
            Marshal.StructureToPtr(windowPos, m.LParam, true);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(278, 245);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RecordingControls";
            this.ResumeLayout(false);
        }
    }
}
