// Stand-in for the FlashBack SDK's screen recorder COM server (FBRecorder), which can't be had here.
// The "screen" it records is a set of image files: the folder or file named by the environment
// variable FLASHBACK_STANDIN_SCREEN (images taken in name order, one a frame, over and over); with
// none set the screen is black. Frames are taken at FramesPerSec over the time spent recording
// (pauses left out) and written with the markers and the recorded sound into the movie file on Stop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using FlashBackStandIn;
using ValnoNo;

namespace BBFlashBackRecorder
{
    public delegate void _IFBRecorderEvents_OnCloseOutputFileEventHandler();

    public delegate void _IFBRecorderEvents_CloseFilesProgressEventHandler(int current, int overall);

    public interface FBRecorder
    {
        event _IFBRecorderEvents_OnCloseOutputFileEventHandler OnCloseOutputFile;
        event _IFBRecorderEvents_CloseFilesProgressEventHandler CloseFilesProgress;

        string Filename { get; set; }
        bool EnableLogging { get; set; }
        bool UseDesktopDCOnly { get; set; }
        bool CaptureLayeredWindows { get; set; }
        bool CorrectSoundSync { get; set; }
        bool UseNewSoundFormat { get; set; }
        int RecordMode { get; set; }
        int CompatibilityMode { get; set; }
        float FramesPerSec { get; set; }
        int KeyFramesFrequency { get; set; }
        bool RecordMouseCursor { get; set; }
        bool RecordExtraMouseEvents { get; set; }
        bool RecordKeyboardEvents { get; set; }
        bool UseRegion { get; set; }
        int RecordingRegionType { get; set; }
        int SoundFormat { get; set; }
        bool RecordSound { get; set; }
        bool VistaRecordPCSounds { get; set; }
        bool VistaRecordMicrophone { get; set; }
        bool VistaRecordDualSources { get; set; }
        string VistaSoundSourceName { get; set; }
        int VistaMicrophoneID { get; set; }
        int VistaSoundSource { get; set; }
        bool EnableSoundInputQuery { get; set; }
        int SoundInputMaximum { get; }
        int SoundInputValue { get; }
        int PCSoundsMicSoundInputMaximum { get; }
        int PCSoundsMicSoundInputValue { get; }
        int MonitorsCount { get; }
        int VistaSoundSourcesCount { get; }

        void GetMonitor(int index, out string hMonitor, out int primary, out int left, out int top, out int right, out int bottom);
        void SelectMonitor(int index);
        void SetRecordRegion(int x, int y, int width, int height);
        void SetRecordingRegionPosition(int x, int y);
        void Start();
        void Pause();
        void Stop();
        void InsertMarker(string name, out int index);
        bool SaveSound(string filename, bool showProgress);
        int GetSoundSources(int deviceId);
        void GetSoundSource(int index, out int recId, out int deviceId, out int audioChannels, out int frequency, out int bits);
        void SetSoundLineMuteValue(int deviceId, int recId, bool muted);
        void GetSoundDeviceByName(string name, out int deviceId);
        void GetVistaSoundSource(int index, out string deviceName, out string sourceName, out string sourceFullName, out int waveId, out int componentType);
        void GetVistaSoundVolumeValue(int sourceId, out int value, out int minimum, out int maximum);
        void SetVistaSoundVolumeValue(int sourceId, int value);
    }

    public class FBRecorderClass : FBRecorder
    {
        const string ScreenVariable = "FLASHBACK_STANDIN_SCREEN";

        readonly List<Bitmap> screens = new List<Bitmap>();
        readonly Stopwatch recorded = new Stopwatch();
        readonly List<MovieData.Marker> markers = new List<MovieData.Marker>();
        Rectangle region;
        Rectangle monitor;
        bool started;
        bool muted;

        public FBRecorderClass()
        {
            var path = Environment.GetEnvironmentVariable(ScreenVariable);
            var files = string.IsNullOrEmpty(path)
                ? new string[0]
                : Directory.Exists(path)
                    ? Directory.GetFiles(path).OrderBy(file => file, StringComparer.Ordinal).ToArray()
                    : new[] { path };
            foreach (var file in files)
            {
                using (var image = Image.FromFile(file))
                {
                    screens.Add(new Bitmap(image));
                }
            }
            var size = screens.Count > 0 ? screens[0].Size : new Size(640, 480);
            monitor = new Rectangle(Point.Empty, size);
            region = monitor;
        }

        public event _IFBRecorderEvents_OnCloseOutputFileEventHandler OnCloseOutputFile;
        public event _IFBRecorderEvents_CloseFilesProgressEventHandler CloseFilesProgress;

        public string Filename { get; set; }
        public bool EnableLogging { get; set; }
        public bool UseDesktopDCOnly { get; set; }
        public bool CaptureLayeredWindows { get; set; }
        public bool CorrectSoundSync { get; set; }
        public bool UseNewSoundFormat { get; set; }
        public int RecordMode { get; set; }
        public int CompatibilityMode { get; set; }
        public float FramesPerSec { get; set; } = 25.0F;
        public int KeyFramesFrequency { get; set; }
        public bool RecordMouseCursor { get; set; }
        public bool RecordExtraMouseEvents { get; set; }
        public bool RecordKeyboardEvents { get; set; }
        public bool UseRegion { get; set; }
        public int RecordingRegionType { get; set; }
        public int SoundFormat { get; set; }
        public bool RecordSound { get; set; }
        public bool VistaRecordPCSounds { get; set; }
        public bool VistaRecordMicrophone { get; set; }
        public bool VistaRecordDualSources { get; set; }
        public string VistaSoundSourceName { get; set; }
        public int VistaMicrophoneID { get; set; }
        public int VistaSoundSource { get; set; }
        public bool EnableSoundInputQuery { get; set; }

        public int SoundInputMaximum => SoundDevice.LevelMaximum;

        /// <summary>
        /// The level heard through the chosen source, while sound input is queried.
        /// </summary>
        public int SoundInputValue => EnableSoundInputQuery ? SoundInputLevel : 0;

        int SoundInputLevel => muted ? 0 : SoundDevice.Level(VistaSoundSource);

        public int PCSoundsMicSoundInputMaximum => SoundDevice.LevelMaximum;

        public int PCSoundsMicSoundInputValue => EnableSoundInputQuery ? SoundDevice.Level(SoundDevice.SpeakerId) : 0;

        public int MonitorsCount => 1;

        public int VistaSoundSourcesCount => 1;

        public void GetMonitor(int index, out string hMonitor, out int primary, out int left, out int top, out int right, out int bottom)
        {
            CheckIndex(index, MonitorsCount);
            hMonitor = "\\\\.\\DISPLAY1";
            primary = 1;
            left = monitor.Left;
            top = monitor.Top;
            right = monitor.Right;
            bottom = monitor.Bottom;
        }

        public void SelectMonitor(int index)
        {
            CheckIndex(index, MonitorsCount);
        }

        public void SetRecordRegion(int x, int y, int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("The recording region is empty");
            }
            region = new Rectangle(x, y, width, height);
        }

        public void SetRecordingRegionPosition(int x, int y)
        {
            region.Location = new Point(x, y);
        }

        public void Start()
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new InvalidOperationException("No file name to record into");
            }
            if (!started)
            {
                started = true;
                markers.Clear();
                recorded.Reset();
                Log(FBLog.Level.Info, "Recording started into " + Filename);
            }
            recorded.Start();
        }

        public void Pause()
        {
            recorded.Stop();
            Log(FBLog.Level.Info, "Recording paused");
        }

        int CurrentFrame => (int)(recorded.Elapsed.TotalSeconds * FramesPerSec);

        public void InsertMarker(string name, out int index)
        {
            if (!started)
            {
                throw new InvalidOperationException("Not recording");
            }
            index = markers.Count;
            markers.Add(new MovieData.Marker { Id = index, Name = name, Frame = CurrentFrame });
        }

        /// <summary>
        /// Returns true when there is no sound to save, false when the wave file was written.
        /// </summary>
        public bool SaveSound(string filename, bool showProgress)
        {
            if (!started || !RecordSound)
            {
                return true;
            }
            SoundDevice.WriteWave(filename, SoundInputLevel, recorded.Elapsed);
            return false;
        }

        public void Stop()
        {
            if (!started)
            {
                return;
            }
            recorded.Stop();
            started = false;

            int frameCount = Math.Max(1, (int)Math.Ceiling(recorded.Elapsed.TotalSeconds * FramesPerSec));
            var movie = new MovieData { Width = region.Width, Height = region.Height, FramesPerSec = FramesPerSec };
            for (int i = 0; i < frameCount; i++)
            {
                using (var frame = new Bitmap(region.Width, region.Height))
                {
                    using (var graphics = Graphics.FromImage(frame))
                    {
                        graphics.Clear(Color.Black);
                        if (screens.Count > 0)
                        {
                            graphics.DrawImageUnscaled(screens[i % screens.Count], -region.X, -region.Y);
                        }
                    }
                    movie.Frames.Add(new MovieData.Frame
                    {
                        Png = MovieData.ToPng(frame),
                        CursorX = monitor.Width / 2 - region.X,
                        CursorY = monitor.Height / 2 - region.Y,
                        CursorVisible = RecordMouseCursor
                    });
                }
                CloseFilesProgress?.Invoke(i + 1, frameCount);
            }
            foreach (var marker in markers)
            {
                marker.Frame = Math.Min(marker.Frame, frameCount - 1);
                movie.Markers.Add(marker);
            }
            if (RecordSound)
            {
                var wave = Path.GetTempFileName();
                SoundDevice.WriteWave(wave, SoundInputLevel, recorded.Elapsed);
                movie.Sounds.Add(new MovieData.Sound { Name = "Recorded sound", StartFrame = 0, Data = File.ReadAllBytes(wave) });
                File.Delete(wave);
            }
            movie.Save(Filename);
            Log(FBLog.Level.Info, "Recording stopped: " + frameCount + " frames written to " + Filename);
            OnCloseOutputFile?.Invoke();
        }

        public int GetSoundSources(int deviceId)
        {
            CheckIndex(deviceId, 1);
            return 1;
        }

        public void GetSoundSource(int index, out int recId, out int deviceId, out int audioChannels, out int frequency, out int bits)
        {
            CheckIndex(index, 1);
            recId = SoundDevice.MicrophoneWaveId;
            deviceId = 0;
            audioChannels = 1;
            frequency = 8000;
            bits = 16;
        }

        public void SetSoundLineMuteValue(int deviceId, int recId, bool muted)
        {
            CheckIndex(deviceId, 1);
            CheckIndex(recId, 1);
            this.muted = muted;
        }

        public void GetSoundDeviceByName(string name, out int deviceId)
        {
            deviceId = string.Equals(name, SoundDevice.DeviceName, StringComparison.OrdinalIgnoreCase) ? 0 : -1;
        }

        public void GetVistaSoundSource(int index, out string deviceName, out string sourceName, out string sourceFullName, out int waveId, out int componentType)
        {
            CheckIndex(index, VistaSoundSourcesCount);
            deviceName = SoundDevice.DeviceName;
            sourceName = SoundDevice.MicrophoneName;
            sourceFullName = SoundDevice.MicrophoneFullName;
            waveId = SoundDevice.MicrophoneWaveId;
            componentType = SoundDevice.MicrophoneComponentType;
        }

        public void GetVistaSoundVolumeValue(int sourceId, out int value, out int minimum, out int maximum)
        {
            SoundDevice.GetVolume(sourceId, out value, out minimum, out maximum);
        }

        public void SetVistaSoundVolumeValue(int sourceId, int value)
        {
            SoundDevice.SetVolume(sourceId, value);
        }

        void Log(FBLog.Level level, string message)
        {
            if (EnableLogging)
            {
                FBLog.Write(level, message);
            }
        }

        static void CheckIndex(int index, int count)
        {
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }
    }
}
