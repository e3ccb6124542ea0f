/*
 * Wraps a native screen recorder behind an async API: each call moves to the main thread of the
 * supplied JoinableTaskFactory, and most then lock a shared guard before touching the recorder.
 * StartAsync configures monitor, region, frame rate, a fresh temporary .fbr file and sound
 * sources, keeping any wave-out handles it opened. StopAsync pauses, closes those handles, has the
 * recorder save its sound to a .wav beside the .fbr file, and stops. Close-file progress and
 * completion are forwarded as this object's events only while StopAsync runs. Floating-point
 * exceptions are masked again after native calls and in the event handlers.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Zaldaren.Capture.Model;
using BBFlashBackRecorder;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Adapter
{
    public static class ScreenRecorderApiAdapter
    {
        /// <summary>
        /// Logging is initialized before the recorder object is created, so engine messages from
        /// construction on reach the logger.
        /// </summary>
        public static IScreenRecorderApi New(ILogger logger, JoinableTaskFactory jtf)
        {
            Logging.Initialize(logger);

            return new ScreenRecorderApi(jtf);
        }
    }

    /// <summary>
    /// The recorder is created on the constructing thread; the guard serializes calls that reach it
    /// after the switch to the main thread.
    /// </summary>
    internal sealed class ScreenRecorderApi : IScreenRecorderApi
    {
        public event EventHandler<CloseOutputFileProgressEventArgs> CloseOutputFileProgress;
        public event EventHandler OnCloseOutputFile;

        private readonly object guard = new object();

        private readonly int recorderThreadId;
        private readonly JoinableTaskFactory jtf;
        private readonly FBRecorder recorder;
        /// <summary>
        /// Set by StartAsync and read by StopAsync; null when no speaker capture was configured.
        /// </summary>
        private IList<IntPtr> audioHandles;

        private bool IsRecorderThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == this.recorderThreadId; }
        }

        public ScreenRecorderApi(JoinableTaskFactory jtf)
        {
            this.recorderThreadId = Thread.CurrentThread.ManagedThreadId;
            this.jtf = jtf;
            this.recorder = new FBRecorderClass();

            FloatingPointUnit.Reset();
        }

        public async Task<string> GetFilenameAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                return this.recorder.Filename;
            }
        }

        public async Task<bool> GetEnableLoggingAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                return this.recorder.EnableLogging;
            }
        }

        /// <summary>
        /// Sets both the engine log subscription and the recorder's own logging flag, so the two
        /// stay in step.
        /// </summary>
        public async Task SetEnableLoggingAsync(bool enableLogging)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                Logging.LoggingEnabled = enableLogging;
                this.recorder.EnableLogging = enableLogging;
            }
        }

        public async Task<int> InsertMarkerAsync(string name)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                int index;
                // The index comes back through an out parameter and is returned as the task
                // result.
                this.recorder.InsertMarker(name, out index);
                FloatingPointUnit.Reset();
                return index;
            }
        }

        public async Task SetRecordingRegionPositionAsync(int x, int y)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                this.recorder.SetRecordingRegionPosition(x, y);
                FloatingPointUnit.Reset();
            }
        }

        public async Task SetSoundLineMuteValueAsync(int deviceid, int sourceIndex, bool muted)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                // The source at sourceIndex is read after GetSoundSources for the same device;
                // only its recID is used for muting, and the other outputs are discarded.
                this.recorder.GetSoundSources(deviceid);
                int recID;
                int devID;
                int audioChannels;
                int freq;
                int bits;
                this.recorder.GetSoundSource(sourceIndex, out recID, out devID, out audioChannels, out freq, out bits);
                this.recorder.SetSoundLineMuteValue(deviceid, recID, muted);
                FloatingPointUnit.Reset();
            }
        }

        public async Task<SoundVolume> GetVistaSoundVolumeValueAsync(int soundSourceID)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                int volume, min, max;
                // Min and max come back with the value so callers can place the volume within the
                // device's range.
                this.recorder.GetVistaSoundVolumeValue(soundSourceID, out volume, out min, out max);
                FloatingPointUnit.Reset();
                return new SoundVolume { Value = volume, Min = min, Max = max };
            }
        }

        public async Task SetVistaSoundVolumeValueAsync(int soundSourceID, int volume)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                this.recorder.SetVistaSoundVolumeValue(soundSourceID, volume);
                FloatingPointUnit.Reset();
            }
        }

        public async Task StopAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            // Removing before adding keeps each handler attached once even if an earlier stop left
            // it subscribed.
            this.recorder.OnCloseOutputFile -= Recorder_OnCloseOutputFile;
            this.recorder.CloseFilesProgress -= Recorder_CloseFilesProgress;

            bool noWav = false;
            FileStream wavFile = null;
            // The filename is read before the lock; it is the .fbr path chosen by StartAsync.
            string tempfile = this.recorder.Filename;

            byte[] dataArray = new byte[] { };
            byte[] headerArray = new byte[] { };

            lock (this.guard)
            {
                this.recorder.OnCloseOutputFile += Recorder_OnCloseOutputFile;
                this.recorder.CloseFilesProgress += Recorder_CloseFilesProgress;

                // Pausing first and closing the wave-out handles before saving sound stops new
                // audio while the sound file is written.
                this.recorder.Pause();
                CloseWaveOut(this.audioHandles);
                // For "C:\t\abc.fbr" these become "C:\t\abc.wav" and "C:\t\abc.tmp".
                string temporaryWavFile = Path.ChangeExtension(tempfile, ".wav");
                string finalWavFilename = Path.ChangeExtension(tempfile, ".tmp");

                noWav = this.recorder.SaveSound(temporaryWavFile, false);

                // The block runs when SaveSound returned false, reading the first 44 bytes, the
                // size of a standard WAV header, and copying the .wav to the .tmp name.
                if (!noWav)
                {
                    FileInfo fi = new FileInfo(temporaryWavFile);
                    dataArray = new byte[fi.Length - 44];
                    headerArray = new byte[44];
                    wavFile = File.OpenRead(temporaryWavFile);

                    //reads header
                    wavFile.Read(headerArray, 0, headerArray.Length);
                    wavFile.Close();
                    // File.Copy without overwrite throws if the .tmp file already exists.
                    File.Copy(temporaryWavFile, finalWavFilename);
                }

                // Stop runs while the forwarding handlers are attached, so close-file progress and
                // completion during it reach this object's subscribers.
                this.recorder.Stop();
                FloatingPointUnit.Reset();



                // Handlers are removed again, so outside StopAsync the recorder's events are not
                // forwarded.
                this.recorder.OnCloseOutputFile -= Recorder_OnCloseOutputFile;
                this.recorder.CloseFilesProgress -= Recorder_CloseFilesProgress;
            }
        }

        private void Recorder_OnCloseOutputFile()
        {
            FloatingPointUnit.Reset();
            this.OnCloseOutputFile?.Invoke(this, EventArgs.Empty);
        }

        private void Recorder_CloseFilesProgress(int current, int overall)
        {
            FloatingPointUnit.Reset();
            this.CloseOutputFileProgress?.Invoke(this, new CloseOutputFileProgressEventArgs { Current = current, Overall = overall });
        }

        /// <summary>
        /// Recording is fixed at 25 frames per second with a key frame every 2 frames, records the
        /// mouse cursor but not keyboard or extra mouse events, and is clipped to recordingRect.
        /// </summary>
        public async Task StartAsync(Rectangle screenBounds, ScreenRecorderSettings captureSettings, Rectangle recordingRect)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (this.guard)
            {
                this.recorder.UseDesktopDCOnly = true;
                // important when recording editor
                this.recorder.CaptureLayeredWindows = true;

                this.recorder.CorrectSoundSync = true;
                this.recorder.UseNewSoundFormat = true;

                this.recorder.RecordMode = 0;
                this.recorder.CompatibilityMode = 0;
                this.recorder.FramesPerSec = 25.0F;
                this.recorder.KeyFramesFrequency = 2;

                SetMonitor(this.recorder, screenBounds);

                // Each start gets a new reserved .fbr file in the temp folder; StopAsync later
                // derives the .wav and .tmp names from it.
                this.recorder.Filename = PathHelper.GetTempFileName(".fbr");

                this.recorder.RecordMouseCursor = true;
                this.recorder.RecordExtraMouseEvents = false;
                this.recorder.RecordKeyboardEvents = false;

                // The handles are kept so StopAsync can close them.
                this.audioHandles = ConfigureSound(this.recorder, captureSettings);

                this.recorder.UseRegion = true;
                this.recorder.RecordingRegionType = 1;
                this.recorder.SetRecordRegion(recordingRect.X, recordingRect.Y, recordingRect.Width, recordingRect.Height);

                this.recorder.Start();
                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Selects the monitor whose left, top, right and bottom edges equal screenBounds exactly,
        /// e.g. 0,0,1920,1080 for a 1920×1080 primary screen; with no match nothing is selected.
        /// </summary>
        private static void SetMonitor(FBRecorder recorder, Rectangle screenBounds)
        {
            for (int i = 0; i < recorder.MonitorsCount; i++)
            {
                string hMonitor;
                int fsleft;
                int fstop;
                int fsright;
                int fsbottom;
                int primary;
                recorder.GetMonitor(i, out hMonitor, out primary, out fsleft, out fstop, out fsright, out fsbottom);

                var rect = Rectangle.FromLTRB(fsleft, fstop, fsright, fsbottom);
                if (rect == screenBounds)
                {
                    recorder.SelectMonitor(i);
                    return;
                }
            }
        }

        private static IList<IntPtr> ConfigureSound(FBRecorder recorder, ScreenRecorderSettings settings)
        {
            // Vista sound settings are applied before SoundFormat is assigned.
            IList<IntPtr> handles = ConfigureVistaSound(recorder, settings);
            recorder.SoundFormat = settings.SoundFormat;
            return handles;
        }

        /// <summary>
        /// Four cases: none, both, microphone only, speakers only. Only cases that record speakers
        /// open wave-out handles; the others return null.
        /// </summary>
        private static IList<IntPtr> ConfigureVistaSound(FBRecorder recorder, ScreenRecorderSettings settings)
        {
            IList<IntPtr> waveOutHandles = null;
            // do nothing if recording muted
            if (!settings.RecordMicrophone && !settings.RecordSpeakers)
            {
                recorder.RecordSound = false;
            }
            else if (settings.RecordMicrophone && settings.RecordSpeakers)
            {
                recorder.RecordSound = true;
                recorder.VistaRecordPCSounds = true;
                recorder.VistaRecordMicrophone = true;
                recorder.VistaSoundSourceName = settings.VistaPCSoundSourceName;
                recorder.VistaMicrophoneID = settings.VistaMicrophoneID;
                waveOutHandles = InitializeWaveOut();
            }
            else if (settings.RecordMicrophone)
            {
                recorder.RecordSound = true;
                recorder.VistaRecordPCSounds = false;
                recorder.VistaRecordMicrophone = true;
                // Microphone-only sets VistaSoundSource, while the other cases set
                // VistaSoundSourceName and VistaMicrophoneID.
                recorder.VistaSoundSource = settings.VistaMicrophoneID;
            }
            else if (settings.RecordSpeakers)
            {
                recorder.RecordSound = true;
                recorder.VistaRecordPCSounds = true;
                recorder.VistaRecordMicrophone = false;
                recorder.VistaSoundSourceName = settings.VistaPCSoundSourceName;
                waveOutHandles = InitializeWaveOut();
            }

            // Volume levels are set in every case, including when sound recording is off.
            SoundRecorder.SetVolumeLevelsVista(recorder, settings.VistaMicrophoneID);
            return waveOutHandles;
        }

        /// <summary>
        /// Opens every wave-out device with 44100 Hz, 16-bit stereo and returns the handles; with
        /// no devices the list is empty.
        /// </summary>
        private static IList<IntPtr> InitializeWaveOut()
        {
            int devs = WinMmWrapper.waveOutGetNumDevs();

            const int numChannels = 2;
            const int numBits = 16;
            const int numsamples = 44100;
            WinMmWrapper.WaveFormat format = new WinMmWrapper.WaveFormat(numsamples, numBits, numChannels);
            List<IntPtr> waveOutHandles = new List<IntPtr>();
            try
            {
                for (int i = 0; i < devs; i++)
                {
                    int devnum = i;
                    IntPtr handle;
                    WinMmWrapper.Try(WinMmWrapper.waveOutOpen(out handle, new IntPtr(devnum), format, IntPtr.Zero,
                        IntPtr.Zero, 0));
                    waveOutHandles.Add(handle);
                }
            }
            catch
            {
                // If any open throws, the handles already opened are closed before rethrowing, so
                // a failed call leaves none open.
                foreach (var opened in waveOutHandles)
                {
                    WinMmWrapper.waveOutClose(opened);
                }

                throw;
            }

            return waveOutHandles;
        }

        private static void CloseWaveOut(IList<IntPtr> waveOutHandles)
        {
            // Null means StartAsync opened no handles, for example microphone-only or muted
            // recording.
            if (waveOutHandles == null || !waveOutHandles.Any())
            {
                return;
            }

            foreach (var handle in waveOutHandles)
            {
                WinMmWrapper.Try(WinMmWrapper.waveOutClose(handle));
            }
        }
    }
}
