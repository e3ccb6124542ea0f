using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Dialogs;

namespace Zaldaren.Audio
{
    /// <summary>
    /// The audio of one sound for the design part: the audio editor's working file with a
    /// selection and a playhead in milliseconds, deletion with undo and redo, the wave's outline
    /// for the timeline and saving to wave and MP3 files. Playback goes through the audio
    /// library's player.
    /// </summary>
    public class AudioApi : IDisposable
    {
        public delegate void AudioApiEventHandler(AudioApiEventArgs e);

        private readonly string tempDirectory;
        private readonly UndoRedoManager undoRedoManager = new UndoRedoManager();
        private WorkingFile workingFile = new WorkingFile();
        private IAudioPlayer player;

        public AudioApi(string tempDirectory)
        {
            this.tempDirectory = tempDirectory;
        }

        public event AudioApiEventHandler OnAudioApiEvent;

        public event EventHandler Playing;

        public event EventHandler Stopped;

        public bool IsLoaded => workingFile?.Valid ?? false;

        public bool IsPlaying => player?.IsPlaying ?? false;

        /// <summary>
        /// Set when the audio was changed since it was last written out.
        /// </summary>
        public bool NeedsToSaveMp3 { get; set; }

        /// <summary>
        /// Set when the audio was edited since it was opened, so what was published of it is stale.
        /// </summary>
        public bool IsWaveDirty { get; private set; }

        public int DurationInMs => IsLoaded ? (int)(workingFile.Duration * 1000f) : 0;

        public int SelectionStartMilliseconds { get; set; }

        public int SelectionEndMilliseconds { get; set; }

        public int PlayheadPositionMilliseconds { get; set; }

        /// <summary>
        /// Opens a sound file (converted to a wave where it is none); false where it cannot be read.
        /// </summary>
        public bool OpenFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            workingFile.Close();
            undoRedoManager.Clear();
            if (!workingFile.Open(ref fileName) || !workingFile.Valid)
            {
                return false;
            }

            SelectionStartMilliseconds = SelectionEndMilliseconds = PlayheadPositionMilliseconds = 0;
            NeedsToSaveMp3 = false;
            IsWaveDirty = false;
            Raise(AudioApiEventType.Durationchange, true);
            Raise(AudioApiEventType.PathReady, false);
            return true;
        }

        /// <summary>
        /// Removes the selected time from the audio, as one undo step.
        /// </summary>
        public void Delete()
        {
            if (!IsLoaded)
            {
                return;
            }

            var from = ToSample(Math.Min(SelectionStartMilliseconds, SelectionEndMilliseconds));
            var to = ToSample(Math.Max(SelectionStartMilliseconds, SelectionEndMilliseconds));
            if (to <= from)
            {
                return;
            }

            undoRedoManager.AddUndo(workingFile.Root, AudioAction.Delete, new MarkerCollection(false), 0f, 0, new AudioSlidesCollection(), from, to);
            workingFile.Cut(from, to);
            Changed();
        }

        public void Undo() => Restore(undoRedoManager.Undo(Current(undoRedoManager.UndoAction)));

        public void Redo() => Restore(undoRedoManager.Redo(Current(undoRedoManager.RedoAction)));

        /// <summary>
        /// Writes the audio into a new wave file in the temp directory and gives its path.
        /// </summary>
        public string SaveAsTempFile()
        {
            var directory = string.IsNullOrEmpty(tempDirectory) ? Path.GetTempPath() : tempDirectory;
            Directory.CreateDirectory(directory);
            var fileName = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".wav");
            SaveWorkingFile(fileName);
            return fileName;
        }

        /// <summary>
        /// Writes the audio as a wave file.
        /// </summary>
        public bool SaveWorkingFile(string fileName) => IsLoaded && workingFile.SaveToFile(fileName);

        /// <summary>
        /// Writes the audio as an MP3 file at its own sample rate.
        /// </summary>
        public bool ExtractMp3(string fileName)
        {
            if (!IsLoaded)
            {
                return false;
            }

            var wave = SaveAsTempFile();
            try
            {
                return workingFile.WavToMp3(wave, fileName, (Frequencies)workingFile.SamplesPerSecond, EncodingBitrates.Br128Kbps);
            }
            finally
            {
                File.Delete(wave);
            }
        }

        /// <summary>
        /// Opens the audio editor on the audio; when the edit is saved, the edited sound is written
        /// to outputFile and loaded here. False where nothing was changed.
        /// </summary>
        public bool Edit(IWin32Window owner, string outputFile)
        {
            if (!IsLoaded)
            {
                return false;
            }

            var toEdit = SaveAsTempFile();
            string newWave = null;
            string newMp3 = null;
            if (!AudioEditorForm.Edit(tempDirectory, toEdit, ref newWave, ref newMp3, out _, owner) || string.IsNullOrEmpty(newWave))
            {
                return false;
            }

            File.Copy(newWave, outputFile, true);
            return OpenFile(outputFile);
        }

        public void Play()
        {
            if (!IsLoaded)
            {
                return;
            }

            player ??= new AudioPlayer();
            player.Play(SaveAsTempFile());
            Raise(AudioApiEventType.PlaybackStarted, false);
            Playing?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            player?.Stop();
            Raise(AudioApiEventType.PlaybackStopped, false);
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The outline of the wave from startMs to endMs, fitted to size; null where nothing is
        /// loaded.
        /// </summary>
        public PathData GetWaveGraphicsPathData(Size size, long startMs, long endMs, CancellationToken? cancellationToken = null) =>
            IsLoaded ? workingFile.GetWavePathData(size, startMs, endMs, cancellationToken) : null;

        public void CancelGetWaveGraphicsPath() => workingFile?.CancelGetWaveDataPath();

        /// <summary>
        /// Tells the listeners the duration of the audio now in use again (as a dirty path, so
        /// they take it even when it did not change).
        /// </summary>
        public void RefreshDuration() => Raise(AudioApiEventType.Durationchange, true);

        /// <summary>
        /// Marks the waveform as out of date and tells the listeners to draw it again.
        /// </summary>
        public void RefreshWaveform()
        {
            IsWaveDirty = true;
            Raise(AudioApiEventType.PathPathDirty, true);
        }

        /// <summary>
        /// Unloads the audio; unless silent, listeners are told (Closed) that the audio changed.
        /// </summary>
        public void Close(bool silent = true)
        {
            player?.Stop();
            var wasLoaded = IsLoaded;
            workingFile?.Close();
            undoRedoManager.Clear();
            if (wasLoaded && !silent)
            {
                Raise(AudioApiEventType.Closed, true);
            }
        }

        public void Dispose()
        {
            Close();
            player?.Dispose();
            player = null;
            workingFile?.Dispose();
            workingFile = null;
            OnAudioApiEvent = null;
            Playing = null;
            Stopped = null;
        }

        private UndoRedoItemCollection Current(AudioAction action) =>
            new UndoRedoItemCollection(workingFile.Root, action, new MarkerCollection(false), 0f, 0, new AudioSlidesCollection(),
                ToSample(SelectionStartMilliseconds), ToSample(SelectionEndMilliseconds));

        private void Restore(UndoRedoItemCollection state)
        {
            if (state == null || !workingFile.UndoRedo(state))
            {
                return;
            }

            Changed();
        }

        private void Changed()
        {
            NeedsToSaveMp3 = true;
            IsWaveDirty = true;
            var duration = DurationInMs;
            SelectionStartMilliseconds = Math.Min(SelectionStartMilliseconds, duration);
            SelectionEndMilliseconds = Math.Min(SelectionEndMilliseconds, duration);
            PlayheadPositionMilliseconds = Math.Min(PlayheadPositionMilliseconds, duration);
            Raise(AudioApiEventType.Durationchange, true);
            Raise(AudioApiEventType.AudioChanged, true);
        }

        private long ToSample(int milliseconds) =>
            Math.Min(workingFile.SamplesCount, (long)Math.Max(0, milliseconds) * workingFile.SamplesPerSecond / 1000L);

        private void Raise(AudioApiEventType type, bool pathDirty)
        {
            OnAudioApiEvent?.Invoke(new AudioApiEventArgs(type, DurationInMs / 1000f, pathDirty));
        }
    }
}
