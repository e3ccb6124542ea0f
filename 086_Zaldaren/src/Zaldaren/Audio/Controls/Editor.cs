using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Audio.Dialogs;
using Zaldaren.ComponentModel;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Audio.Controls;

/// <summary>
/// The audio editor's wave view: draws the waveform of the working file with its selection and
/// playhead, keeps the slides and markers, and edits through the working file's own operations
/// (cut, paste, gain, normalize, silence), with an undo stack of the file's data blocks.
/// </summary>
public class Editor : UserControl, IAudioEvents
{
    private const int RulerHeight = 20;

    private readonly WorkingFile workingfile = new WorkingFile();
    private readonly MarkerCollection markers = new MarkerCollection();
    private readonly AudioSlidesCollection audioslides = new AudioSlidesCollection();
    public readonly UndoRedoManager undoredomanager = new UndoRedoManager();
    private WavePlayer player;
    private AudioEditorStatus status = AudioEditorStatus.Ready;
    private bool dirty;
    private long selectionstart = -1;
    private long selectionend = -1;
    private long playposition;
    private long anchorsample = -1;
    private bool hascopied;
    private int scrollbarvalue;
    private int wavezoom = AudioConversion.maxZoom;
    private long playstart;

    /// <summary>The zoom (samples per pixel) of the last editor that drew.</summary>
    public static float Zoom { get; set; } = 1;

    /// <summary>The sample rate of the sound (44100 before one is opened).</summary>
    public uint SampleRate => workingfile.Valid && workingfile.SamplesPerSecond > 0 ? workingfile.SamplesPerSecond : 44100;

    public event AudioChangeEventHandler OnFilePropertiesChange;
    public event AudioPositionChangeEventHandler OnPlayBackPositionChange;
    public event AudioChangeEventHandler OnViewChange;
    public event AudioChangeEventHandler OnSelectionChange;
    public event AudioChangeEventHandler OnStatusChange;
    public event AudioClipboardChange OnClipboardChange;
    public event AudioChangeEventHandler OnDirtyChange;
    public event AudioChangeEventHandler OnCurrentPositionChange;
    public event AudioChangeEventHandler OnSlidesChange;
    public event AudioSetSelectedSlideEventHandler OnSelectSlide;
    public event AudioEditorEditorKeyboardEventHandler OnKeyboardEvent;
    public event ProgressEventHandler Progress
    {
        add => workingfile.Progress += value;
        remove => workingfile.Progress -= value;
    }

    public Editor()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        BackColor = Color.White;
        AllowDrop = true;
        TabStop = true;
        markers.OnSelectionChange += () => OnSelectionChange?.Invoke();
    }

    #region Properties

    public WorkingFile WorkingFile => workingfile;

    public MarkerCollection Markers => markers;

    public AudioSlidesCollection AudioSlides => audioslides;

    public Image DiamondMarker { get; set; }

    public Image SlideMarker { get; set; }

    public Image PlayHeadGripper { get; set; }

    public IToolTipProvider ToolTipProvider { get; set; }

    /// <summary>The host window (the presentation program) whose messages the editor answers.</summary>
    public IntPtr PptHandle { get; set; }

    public string ProjectTempFolder { get; set; }

    /// <summary>Whether disposing the editor deletes its working file's temporary files.</summary>
    public bool DisposeWorkingFile { get; set; } = true;

    public bool LoopSelection { get; set; }

    public int ScrollbarValue => scrollbarvalue;

    public bool ValidWav => workingfile.Valid;

    public bool HasAudio => workingfile.Valid && workingfile.SamplesCount > 0;

    public float Duration => workingfile.Valid ? workingfile.Duration : 0;

    public string DurationAsString => AudioHelper.RulerTimeToString(Duration);

    public string WavefileName => workingfile.Filename;

    public bool Dirty
    {
        get => dirty;
        set
        {
            if (dirty != value)
            {
                dirty = value;
                OnDirtyChange?.Invoke();
            }
        }
    }

    public AudioEditorStatus Status
    {
        get => status;
        set
        {
            status = value;
            OnStatusChange?.Invoke();
        }
    }

    public long SelectionStartSample
    {
        get => selectionstart;
        set => SetSelection(value, Math.Max(value, selectionend));
    }

    public long SelectionEndSample
    {
        get => selectionend;
        set => SetSelection(selectionstart, value);
    }

    public long SelectionLength => selectionstart < 0 || selectionend < 0 ? 0 : selectionend - selectionstart;

    public string SelectionStartString => AudioHelper.RulerTimeToString(SampleToSec(Math.Max(0, selectionstart)));

    public string SelectionEndString => AudioHelper.RulerTimeToString(SampleToSec(Math.Max(0, selectionend)));

    public string SelectionLengthText => AudioHelper.RulerTimeToString(SampleToSec(SelectionLength));

    public string CurrentPosString => AudioHelper.RulerTimeToString(SampleToSec(playposition));

    public string CurrentSlideDuration
    {
        get
        {
            AudioSlide slide = SlideFromSample(playposition);
            return slide == null ? string.Empty : AudioHelper.RulerTimeToString(slide.CurrentDuration);
        }
    }

    public int WaveZoom => wavezoom;

    public string WaveZoomText => string.Format(Properties.Resources.ZoomPercent, ZoomPercentage);

    public int ZoomPercentage => (int)(100f * AudioConversion.maxZoom / Math.Max(1, wavezoom));

    public bool TimingVisible => audioslides.Count > 0;

    public bool CanMultiImport => audioslides.Count > 0;

    public bool CanPlay => HasAudio && status != AudioEditorStatus.Recording;

    public bool CanRecord => status != AudioEditorStatus.Playing && WaveRecorder.NumberOfRecordingDevices > 0;

    public bool CanCopy => HasAudio && SelectionLength > 0;

    public bool CanCut => CanCopy;

    public bool CanCrop => CanCopy;

    public bool CropVisible => audioslides.Count == 0;

    public bool CanPaste => hascopied && HasAudio;

    public bool CanMakeSilent => HasAudio;

    public bool CanAdjust => HasAudio;

    public bool CanExport => HasAudio;

    public bool CanZoomSelection => CanCopy;

    public bool CanUndo => undoredomanager.CanUndo;

    public bool CanRedo => undoredomanager.CanRedo;

    public string UndoText => undoredomanager.CanUndo ? undoredomanager.UndoText : Properties.Resources.CantUndo;

    public string RedoText => undoredomanager.CanRedo ? undoredomanager.RedoText : Properties.Resources.CantRedo;

    public bool CanStartNextSlide => NextSlideAfter(playposition) != null;

    public bool CanStartNextAnim => HasAudio && audioslides.Count > 0;

    public bool HasInsertPosDialog => audioslides.Count > 0;

    #endregion

    #region Samples and positions

    public float SampleToSec(long sample) => workingfile.Valid && workingfile.SamplesPerSecond > 0 ? sample / (float)workingfile.SamplesPerSecond : 0;

    private long SecToSample(float sec) => (long)(sec * workingfile.SamplesPerSecond);

    private float SamplesPerPixel => HasAudio ? Math.Max(1f, workingfile.SamplesCount / (float)Math.Max(1, Width)) * wavezoom / AudioConversion.maxZoom : 1f;

    private long PixelToSample(int x)
    {
        long sample = scrollbarvalue + (long)(x * SamplesPerPixel);
        return Math.Max(0, Math.Min(sample, workingfile.SamplesCount));
    }

    private int SampleToPixel(long sample) => (int)((sample - scrollbarvalue) / SamplesPerPixel);

    public long GetSelectionStartSample() => selectionstart < 0 ? playposition : selectionstart;

    /// <summary>
    /// Sets the selection; the ends are ordered and kept inside the sound (a selection past the
    /// end stops at the last sample).
    /// </summary>
    private void SetSelection(long from, long to)
    {
        long count = workingfile.Valid ? workingfile.SamplesCount : 0;
        if (from > to)
        {
            (from, to) = (to, from);
        }
        selectionstart = from < 0 ? -1 : Math.Min(from, count);
        selectionend = to < 0 ? -1 : Math.Min(to, count);
        markers.UpdateSelectionStart(SampleToPixel(Math.Max(0, selectionstart)), Math.Max(0, selectionstart));
        markers.UpdateSelectionEnd(SampleToPixel(Math.Max(0, selectionend)), Math.Max(0, selectionend));
        OnSelectionChange?.Invoke();
        Invalidate();
    }

    public void SelectAll() => SetSelection(0, workingfile.SamplesCount);

    private void ClearSelection()
    {
        selectionstart = selectionend = -1;
        OnSelectionChange?.Invoke();
    }

    public AudioSlide SlideFromSample(long sample)
    {
        foreach (AudioSlide slide in audioslides)
        {
            if (sample >= slide.StartSample && sample < slide.StartSample + slide.SamplesCount)
            {
                return slide;
            }
        }
        return audioslides.Count > 0 ? audioslides[audioslides.Count - 1] : null;
    }

    private AudioSlide NextSlideAfter(long sample)
    {
        foreach (AudioSlide slide in audioslides)
        {
            if (slide.StartSample > sample)
            {
                return slide;
            }
        }
        return null;
    }

    #endregion

    #region Opening and saving

    public void AfterOpen(bool dirtyafter = false)
    {
        if (workingfile.Valid)
        {
            workingfile.RefreshViewData(Math.Max(1, Width));
        }
        playposition = 0;
        ClearSelection();
        Dirty = dirtyafter;
        OnFilePropertiesChange?.Invoke();
        OnViewChange?.Invoke();
        Invalidate();
    }

    public AudioEditorLoadResult OpenFile(string filename)
    {
        string file = filename;
        return workingfile.Open(ref file, true) ? AudioEditorLoadResult.Ok : AudioEditorLoadResult.Failed;
    }

    public AudioEditorLoadResult OpenFileDirect(string filename) =>
        workingfile.OpenDirect(filename) ? AudioEditorLoadResult.Ok : AudioEditorLoadResult.Failed;

    public AudioEditorLoadResult AppendFile(ref string filename)
    {
        AddUndo(AudioAction.Import);
        bool ok = workingfile.AppendFile(ref filename);
        AfterEdit();
        return ok ? AudioEditorLoadResult.Ok : AudioEditorLoadResult.Failed;
    }

    public AudioEditorLoadResult InsertFileDirect(string filename, AudioAction action, long position)
    {
        if (!workingfile.Valid)
        {
            return OpenFileDirect(filename);
        }
        AddUndo(action);
        long added = 0;
        long at = position < 0 ? GetSelectionStartSample() : position;
        bool ok = workingfile.InsertFileDirect(filename, Math.Min(at, workingfile.SamplesCount), ref added);
        AfterEdit();
        return ok ? AudioEditorLoadResult.Ok : AudioEditorLoadResult.Failed;
    }

    /// <summary>Asks where to insert a file among the slides: at the start or the end of the slide under the cursor.</summary>
    public AudioEditorLoadResult GetInsertFilePosLr(ref long position)
    {
        AudioSlide slide = SlideFromSample(GetSelectionStartSample());
        InsertFilePos pos = InsertFilePos.CurrentPosition;
        if (!InsertFileForm.ShowInsertFile(ref pos, slide))
        {
            return AudioEditorLoadResult.Cancelled;
        }
        position = pos switch
        {
            InsertFilePos.BeginningOfSlide when slide != null => slide.StartSample,
            InsertFilePos.EndofSlide when slide != null => slide.StartSample + slide.SamplesCount,
            _ => GetSelectionStartSample(),
        };
        return AudioEditorLoadResult.Ok;
    }

    /// <summary>Replaces the audio of a slide with a file (an empty name clears it to silence).</summary>
    public void ReplaceAudio(AudioSlide slide, string filename)
    {
        long change = workingfile.ReplaceSlidesAudio(slide, filename);
        slide.SamplesCount += change;
        bool after = false;
        foreach (AudioSlide s in audioslides)
        {
            if (after)
            {
                s.StartSample += change;
            }
            after |= s == slide;
        }
        slide.Changed = true;
        Dirty = true;
    }

    public void EndMultiImport(bool changed)
    {
        if (changed)
        {
            AfterEdit();
            OnSlidesChange?.Invoke();
        }
    }

    public void AddClickMarkers(AudioSlide slide, AudioListItem item)
    {
        foreach (var marker in item.ClickMarkers)
        {
            markers.Add(new Marker(slide.StartSample + SecToSample(marker.Value), AudioMarkerType.ObjectMarker, slide) { Name = marker.Key });
        }
    }

    /// <summary>Saves the whole sound to a new temporary WAV file and returns its name.</summary>
    public string SaveAsTemp(int max)
    {
        string folder = string.IsNullOrEmpty(ProjectTempFolder) ? AudioConversion.WorkingTempFolder : ProjectTempFolder;
        Directory.CreateDirectory(folder);
        string filename = Path.Combine(folder, Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionWav);
        return workingfile.SaveToFile(filename, max) ? filename : string.Empty;
    }

    public void ExcludeTempFile(string filename) => workingfile.ExcludeTempFile(filename);

    public DialogResult CanCloseFile()
    {
        if (!Dirty)
        {
            return DialogResult.No;
        }
        return MessageBoxEx.Show(Properties.Resources.SaveChangesMade, Properties.Resources.AudioEditorTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
    }

    public void Closing() => Stop();

    public void ChangeSettings(IWin32Window owner)
    {
        using var form = new AudioSettingsForm();
        form.ShowDialog(owner);
        Invalidate();
    }

    #endregion

    #region Undo

    public void SaveUndoStack() => undoredomanager.Clear();

    public void CancelUndoStack() => undoredomanager.Clear();

    private void AddUndo(AudioAction action)
    {
        if (workingfile.Valid)
        {
            undoredomanager.AddUndo(workingfile.Root, action, markers, Zoom, scrollbarvalue, audioslides, selectionstart, selectionend);
        }
    }

    public void Undo()
    {
        Stop();
        UndoRedoItemCollection state = undoredomanager.Undo(Current(undoredomanager.UndoAction));
        Restore(state);
    }

    public void Redo()
    {
        Stop();
        UndoRedoItemCollection state = undoredomanager.Redo(Current(undoredomanager.RedoAction));
        Restore(state);
    }

    private UndoRedoItemCollection Current(AudioAction action) =>
        new UndoRedoItemCollection(workingfile.Root, action, markers, Zoom, scrollbarvalue, audioslides, selectionstart, selectionend);

    private void Restore(UndoRedoItemCollection state)
    {
        if (state == null || !workingfile.UndoRedo(state))
        {
            return;
        }
        markers.CopyCollection(state.Markers);
        audioslides.CopyCollection(state.Slides);
        workingfile.ResetView();
        workingfile.RefreshViewData(Math.Max(1, Width));
        selectionstart = state.SelectionStart;
        selectionend = state.SelectionEnd;
        Dirty = true;
        OnFilePropertiesChange?.Invoke();
        OnSelectionChange?.Invoke();
        OnSlidesChange?.Invoke();
        Invalidate();
    }

    #endregion

    #region Editing

    private void AfterEdit()
    {
        if (workingfile.Valid)
        {
            workingfile.ResetView();
            workingfile.RefreshViewData(Math.Max(1, Width));
        }
        playposition = Math.Min(playposition, workingfile.Valid ? workingfile.SamplesCount : 0);
        Dirty = true;
        OnFilePropertiesChange?.Invoke();
        OnViewChange?.Invoke();
        Invalidate();
    }

    /// <summary>Moves the slides after an edit at <paramref name="at"/> that added (or removed) samples.</summary>
    private void ShiftSlides(long at, long change)
    {
        foreach (AudioSlide slide in audioslides)
        {
            if (slide.StartSample > at)
            {
                slide.StartSample = Math.Max(at, slide.StartSample + change);
            }
            else if (at < slide.StartSample + slide.SamplesCount)
            {
                slide.SamplesCount = Math.Max(0, slide.SamplesCount + change);
                slide.Changed = true;
            }
        }
    }

    public void Copy()
    {
        if (!CanCopy)
        {
            return;
        }
        workingfile.SaveCopiedDataToFile(selectionstart, SelectionLength);
        hascopied = true;
        OnClipboardChange?.Invoke(true);
    }

    public void Cut()
    {
        if (!CanCut)
        {
            return;
        }
        Copy();
        AddUndo(AudioAction.Cut);
        DeleteSelection();
    }

    public void Delete()
    {
        if (!CanCopy)
        {
            return;
        }
        AddUndo(AudioAction.Delete);
        DeleteSelection();
    }

    private void DeleteSelection()
    {
        long from = selectionstart;
        long to = selectionend;
        workingfile.Cut(from, to);
        ShiftSlides(from, -(to - from));
        playposition = from;
        ClearSelection();
        AfterEdit();
    }

    public void Crop()
    {
        if (!CanCrop)
        {
            return;
        }
        AddUndo(AudioAction.Crop);
        long from = selectionstart;
        long to = selectionend;
        long count = workingfile.SamplesCount;
        if (to < count)
        {
            workingfile.Cut(to, count);
        }
        if (from > 0)
        {
            workingfile.Cut(0, from);
        }
        playposition = 0;
        ClearSelection();
        AfterEdit();
    }

    public void Paste()
    {
        if (!CanPaste)
        {
            return;
        }
        AddUndo(AudioAction.Paste);
        long at = GetSelectionStartSample();
        long before = workingfile.SamplesCount;
        if (SelectionLength > 0)
        {
            workingfile.Paste(selectionstart, selectionend, null);
        }
        else
        {
            workingfile.Paste(at, null);
        }
        ShiftSlides(at, workingfile.SamplesCount - before);
        ClearSelection();
        AfterEdit();
    }

    /// <summary>
    /// Silence: a selection is made silent; without one, a second of silence is inserted at the
    /// cursor.
    /// </summary>
    public void InsertSilence(IWin32Window owner)
    {
        if (!CanMakeSilent)
        {
            return;
        }
        Stop();
        AddUndo(AudioAction.Silence);
        long before = workingfile.SamplesCount;
        if (SelectionLength > 0)
        {
            workingfile.ReplaceAudio(selectionstart, selectionend, string.Empty);
            long silence = workingfile.SamplesCount - before + SelectionLength;
            workingfile.Cut(selectionstart + SelectionLength, selectionstart + silence);
        }
        else
        {
            long at = GetSelectionStartSample();
            workingfile.ReplaceAudio(at, at, string.Empty);
            ShiftSlides(at, workingfile.SamplesCount - before);
        }
        AfterEdit();
    }

    /// <summary>Changes the volume of the selection (or of the whole sound) by the gain the user sets.</summary>
    public void ChangeVolume(Form owner)
    {
        int gain = 0;
        if (!CanAdjust || !ChangeVolumeForm.ShowChangeVolumeFile(owner, ref gain))
        {
            return;
        }
        ChangeVolume(gain);
    }

    public void ChangeVolume(int gain)
    {
        AddUndo(AudioAction.ChangeVolume);
        if (SelectionLength > 0)
        {
            workingfile.Gain(gain, selectionstart, selectionend);
        }
        else
        {
            workingfile.Gain(gain, 0, workingfile.SamplesCount);
        }
        AfterEdit();
    }

    public void DoNormalize()
    {
        if (!CanAdjust)
        {
            return;
        }
        Stop();
        Status = AudioEditorStatus.Normalizing;
        AddUndo(AudioAction.Normalize);
        workingfile.Normalize(0, workingfile.SamplesCount);
        Status = AudioEditorStatus.Ready;
        AfterEdit();
    }

    /// <summary>Records narration through the recording dialog and inserts it at the cursor.</summary>
    public void DoRecord(Form owner)
    {
        Stop();
        string settings = RecordDialogWrapper.audioSettings;
        string defaults = RecordDialogWrapper.defaultAudioSettings;
        string notes = string.Empty;
        string folder = string.IsNullOrEmpty(ProjectTempFolder) ? AudioConversion.WorkingTempFolder : ProjectTempFolder;
        Status = AudioEditorStatus.Recording;
        try
        {
            if (RecordDialogWrapper.DoRecord(folder, out AudioListItem item, owner, ref settings, ref defaults, ref notes, false))
            {
                InsertFileDirect(item.PcmWaveFileName, AudioAction.Recording, GetSelectionStartSample());
            }
        }
        finally
        {
            Status = AudioEditorStatus.Ready;
        }
    }

    public void DoStartNextSlide()
    {
        AudioSlide next = NextSlideAfter(playposition);
        if (next == null)
        {
            return;
        }
        AddUndo(AudioAction.MarkerMove);
        AudioSlide current = SlideFromSample(playposition);
        long change = playposition - next.StartSample;
        if (current != null)
        {
            current.SamplesCount += change;
            current.Changed = true;
        }
        next.StartSample = playposition;
        next.SamplesCount -= change;
        next.Changed = true;
        Marker marker = markers.FindSlideMarker(next);
        if (marker != null)
        {
            markers.UpdateMarkerPos(marker, SampleToPixel(playposition), playposition);
        }
        Dirty = true;
        OnSlidesChange?.Invoke();
        Invalidate();
    }

    public void DoStartNextAnimation()
    {
        AudioSlide slide = SlideFromSample(playposition);
        if (slide == null)
        {
            return;
        }
        markers.Add(new Marker(playposition, AudioMarkerType.ObjectMarker, slide));
        Dirty = true;
        Invalidate();
    }

    #endregion

    #region Playback

    public void TogglePlayPause(bool fromselection = false)
    {
        if (status == AudioEditorStatus.Playing)
        {
            player?.Pause();
            Status = AudioEditorStatus.Paused;
            return;
        }
        if (!CanPlay)
        {
            return;
        }
        player ??= new WavePlayer(workingfile, this);
        long from = SelectionLength > 0 ? selectionstart : playposition;
        long to = SelectionLength > 0 ? selectionend : workingfile.SamplesCount;
        playstart = from;
        if (player.Play(from, to))
        {
            Status = AudioEditorStatus.Playing;
        }
    }

    public void PlaySlide(AudioSlide slide)
    {
        Stop();
        SetSelection(slide.StartSample, slide.StartSample + slide.SamplesCount);
        TogglePlayPause();
    }

    public void SelectSlide(AudioSlide slide)
    {
        SetSelection(slide.StartSample, slide.StartSample + slide.SamplesCount);
        playposition = slide.StartSample;
        OnSelectSlide?.Invoke(slide);
        OnCurrentPositionChange?.Invoke();
    }

    public void Stop() => Stop(false);

    public void Stop(bool rewind)
    {
        if (player != null && (status == AudioEditorStatus.Playing || status == AudioEditorStatus.Paused))
        {
            player.Stop();
            Status = AudioEditorStatus.Ready;
        }
        if (rewind)
        {
            playposition = 0;
            OnCurrentPositionChange?.Invoke();
            Invalidate();
        }
    }

    void IAudioEvents.NowSample(uint currentsample)
    {
        playposition = playstart + currentsample;
        OnPlayBackPositionChange?.Invoke(SampleToSec(playposition));
        if (IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(Invalidate));
        }
    }

    void IAudioEvents.RecordingDone()
    {
    }

    void IAudioEvents.PlayBackDone()
    {
        status = AudioEditorStatus.Ready;
        if (IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(() => OnStatusChange?.Invoke()));
        }
    }

    void IAudioEvents.NowBuffer(ReadOnlySpan<byte> data)
    {
    }

    #endregion

    #region View

    public void ShowAll()
    {
        wavezoom = AudioConversion.maxZoom;
        scrollbarvalue = 0;
        UpdateView();
    }

    public void ZoomIn()
    {
        wavezoom = Math.Max(1, wavezoom - 1);
        UpdateView();
    }

    public void ZoomOut()
    {
        wavezoom = Math.Min(AudioConversion.maxZoom, wavezoom + 1);
        UpdateView();
    }

    public void ZoomSelection()
    {
        if (!CanZoomSelection || !HasAudio)
        {
            return;
        }
        float part = SelectionLength / (float)workingfile.SamplesCount;
        wavezoom = Math.Max(1, Math.Min(AudioConversion.maxZoom, (int)Math.Ceiling(part * AudioConversion.maxZoom)));
        scrollbarvalue = (int)selectionstart;
        UpdateView();
    }

    private void UpdateView()
    {
        Zoom = SamplesPerPixel;
        OnViewChange?.Invoke();
        Invalidate();
    }

    public void StartSizing()
    {
    }

    public void EndSizing()
    {
        if (workingfile.Valid)
        {
            workingfile.RefreshViewData(Math.Max(1, Width));
        }
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        Rectangle wave = new Rectangle(0, RulerHeight, Width, Math.Max(1, Height - RulerHeight));
        g.FillRectangle(SystemBrushes.Control, 0, 0, Width, RulerHeight);
        if (!HasAudio)
        {
            return;
        }
        if (SelectionLength > 0)
        {
            int x1 = SampleToPixel(selectionstart);
            int x2 = SampleToPixel(selectionend);
            g.FillRectangle(Brushes.LightSteelBlue, x1, wave.Top, Math.Max(1, x2 - x1), wave.Height);
        }
        long from = scrollbarvalue;
        long to = Math.Min(workingfile.SamplesCount, from + (long)(Width * SamplesPerPixel));
        using (var path = workingfile.GetWaveDataPath(new Size(Width, wave.Height), (long)(SampleToSec(from) * 1000), (long)(SampleToSec(to) * 1000)))
        {
            if (path != null)
            {
                var state = g.Save();
                g.TranslateTransform(0, wave.Top);
                using var pen = new Pen(Color.SteelBlue);
                g.DrawPath(pen, path);
                g.Restore(state);
            }
        }
        g.DrawLine(Pens.Gray, 0, wave.Top + wave.Height / 2, Width, wave.Top + wave.Height / 2);
        foreach (AudioSlide slide in audioslides)
        {
            int x = SampleToPixel(slide.StartSample);
            g.DrawLine(Pens.DarkGray, x, 0, x, Height);
            if (SlideMarker != null)
            {
                g.DrawImage(SlideMarker, x, 0);
            }
        }
        int head = SampleToPixel(playposition);
        g.DrawLine(Pens.Red, head, 0, head, Height);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        Focus();
        if (e.Button != MouseButtons.Left || !HasAudio)
        {
            return;
        }
        Stop();
        anchorsample = PixelToSample(e.X);
        playposition = anchorsample;
        ClearSelection();
        OnCurrentPositionChange?.Invoke();
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (e.Button == MouseButtons.Left && anchorsample >= 0)
        {
            SetSelection(anchorsample, PixelToSample(e.X));
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        anchorsample = -1;
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        DoKeyUp(e);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        Invalidate();
    }

    /// <summary>The editor's keys: the edit commands are passed to the form as keyboard events.</summary>
    public void DoKeyUp(KeyEventArgs e)
    {
        AudioEditorKeyboardEvent? command = (e.Control, e.KeyCode) switch
        {
            (true, Keys.X) => AudioEditorKeyboardEvent.Cut,
            (true, Keys.C) => AudioEditorKeyboardEvent.Copy,
            (true, Keys.V) => AudioEditorKeyboardEvent.Paste,
            (true, Keys.Z) => AudioEditorKeyboardEvent.Undo,
            (true, Keys.Y) => AudioEditorKeyboardEvent.Redo,
            (true, Keys.A) => AudioEditorKeyboardEvent.SelectAll,
            (false, Keys.Delete) => AudioEditorKeyboardEvent.Delete,
            (false, Keys.R) => AudioEditorKeyboardEvent.Record,
            _ => null,
        };
        switch (command)
        {
            case AudioEditorKeyboardEvent.Cut: Cut(); break;
            case AudioEditorKeyboardEvent.Copy: Copy(); break;
            case AudioEditorKeyboardEvent.Paste: Paste(); break;
            case AudioEditorKeyboardEvent.Delete: Delete(); break;
            case AudioEditorKeyboardEvent.Undo: Undo(); break;
            case AudioEditorKeyboardEvent.Redo: Redo(); break;
            case AudioEditorKeyboardEvent.SelectAll: SelectAll(); break;
        }
        if (command.HasValue)
        {
            OnKeyboardEvent?.Invoke(command.Value);
        }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Stop();
            player?.Dispose();
            player = null;
            if (DisposeWorkingFile)
            {
                workingfile.Dispose();
            }
        }
        base.Dispose(disposing);
    }
}
