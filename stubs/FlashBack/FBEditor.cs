// Stand-in for the FlashBack SDK's movie editor COM server (FBEditor, FBMovie and their helper
// objects), which can't be had here: it loads the stand-in recorder's movie files, draws their frames
// and cursor, edits frames, markers and sounds, saves them back and exports them to FLV.
using System;
using System.Drawing;
using System.IO;
using FlashBackStandIn;
using ValnoNo;

namespace BBFlashBackEditor
{
    public enum FBProgressorEventIDs
    {
        FBPROGRESS_EXPORT
    }

    public enum FBFLVTypes
    {
        FBFLV_SORENSON
    }

    public enum SoundFormat
    {
        FBSS_TYPE_MP3
    }

    public delegate void _IFBEditorEvents_ProgressorEventExEventHandler(int count, int current, out bool cancel, FBProgressorEventIDs id);

    public interface FBExportToFLVParams
    {
        bool ShowOptions { get; set; }
        bool HighlightMouseClicks { get; set; }
        bool UseQMinQMax { get; set; }
        int Quality { get; set; }
        int KeyFrameRate { get; set; }
        FBFLVTypes FLVType { get; set; }
        int FrameRateCustom { get; set; }
        int SoundFormat { get; set; }
        bool UseBestFormat { get; set; }
        bool ExportSound { get; set; }
        int AlignIfPadded { get; set; }
        bool OutputSizeKeepAspectRatio { get; set; }
        bool ScaleToPercents { get; set; }
        int OutputSizePercentX { get; set; }
        int OutputSizePercentY { get; set; }
    }

    public class FBExportToFLVParamsClass : FBExportToFLVParams
    {
        public bool ShowOptions { get; set; }
        public bool HighlightMouseClicks { get; set; }
        public bool UseQMinQMax { get; set; }
        public int Quality { get; set; }
        public int KeyFrameRate { get; set; }
        public FBFLVTypes FLVType { get; set; }
        public int FrameRateCustom { get; set; }
        public int SoundFormat { get; set; }
        public bool UseBestFormat { get; set; }
        public bool ExportSound { get; set; }
        public int AlignIfPadded { get; set; }
        public bool OutputSizeKeepAspectRatio { get; set; }
        public bool ScaleToPercents { get; set; }
        public int OutputSizePercentX { get; set; }
        public int OutputSizePercentY { get; set; }
    }

    public interface FBCursorHighlightProps
    {
        bool HighlightMouseCursor { get; set; }
    }

    public class FBCursorHighlightPropsClass : FBCursorHighlightProps
    {
        public bool HighlightMouseCursor { get; set; }
    }

    public interface FBSoundProperties
    {
        bool ShowOptions { get; set; }
        string Filename { get; set; }
        int IsMP3 { get; set; }
    }

    public class FBSoundPropertiesClass : FBSoundProperties
    {
        public bool ShowOptions { get; set; }
        public string Filename { get; set; }
        public int IsMP3 { get; set; }
    }

    public class FBMarkerPropertiesClass
    {
        public int Frame { get; set; } = -1;
        public string Name { get; set; }
    }

    public class FBEditor
    {
        FBMovie movie;
        int currentFrame;

        public event _IFBEditorEvents_ProgressorEventExEventHandler ProgressorEventEx;

        public bool HighlightCursor { get; set; }
        public bool ApplyEffects { get; set; }
        public bool EnableLogging { get; set; }

        /// <summary>
        /// Returns null when the file is not a movie.
        /// </summary>
        public FBMovie Load(string filename)
        {
            var data = MovieData.Load(filename);
            if (data == null)
            {
                Log(FBLog.Level.Error, "Cannot load movie " + filename);
                return null;
            }
            movie = new FBMovie(this, filename, data);
            currentFrame = 0;
            Log(FBLog.Level.Info, "Movie loaded: " + filename);
            return movie;
        }

        MovieData Data
        {
            get
            {
                if (movie == null || movie.Data == null)
                {
                    throw new InvalidOperationException("No movie loaded");
                }
                return movie.Data;
            }
        }

        public void GotoFrame(int frame)
        {
            CheckFrame(Data, frame);
            currentFrame = frame;
        }

        public void DrawCurrentFrame(int hdc, bool showMouse)
        {
            Data.DrawFrame(currentFrame, hdc, showMouse);
        }

        public FBFrames GetFrames() => new FBFrames(Data);

        public FBMarkers GetMarkers() => new FBMarkers(Data);

        public FBSounds GetSounds() => new FBSounds(Data);

        public void InsertSound(FBSoundProperties sound)
        {
            Data.Sounds.Add(new MovieData.Sound
            {
                Name = Path.GetFileName(sound.Filename),
                IsMP3 = sound.IsMP3 != 0,
                StartFrame = currentFrame,
                Data = File.ReadAllBytes(sound.Filename)
            });
        }

        public void SetMousePointerVisibility(int startFrame, int endFrame, bool visible)
        {
            var data = Data;
            CheckFrame(data, startFrame);
            CheckFrame(data, endFrame);
            for (int i = startFrame; i <= endFrame; i++)
            {
                data.Frames[i].CursorVisible = visible;
            }
        }

        public void Close()
        {
            movie?.Close();
            movie = null;
        }

        internal bool Progress(int count, int current)
        {
            bool cancel = false;
            ProgressorEventEx?.Invoke(count, current, out cancel, FBProgressorEventIDs.FBPROGRESS_EXPORT);
            return cancel;
        }

        internal void Log(FBLog.Level level, string message)
        {
            if (EnableLogging)
            {
                FBLog.Write(level, message);
            }
        }

        internal static void CheckFrame(MovieData data, int frame)
        {
            if (frame < 0 || frame >= data.Frames.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(frame));
            }
        }
    }

    public class FBMovie
    {
        readonly FBEditor editor;
        string filename;
        readonly FBCursorHighlightPropsClass highlight = new FBCursorHighlightPropsClass { HighlightMouseCursor = true };

        internal FBMovie(FBEditor editor, string filename, MovieData data)
        {
            this.editor = editor;
            this.filename = filename;
            Data = data;
        }

        internal MovieData Data { get; private set; }

        public int Width => Data.Width;
        public int Height => Data.Height;
        public int Frames => Data.Frames.Count;
        public int FramesPerSec => (int)Math.Round(Data.FramesPerSec);

        public void GetDefaultFLVParams(FBExportToFLVParams exportParams)
        {
            exportParams.ShowOptions = true;
            exportParams.Quality = 80;
            exportParams.KeyFrameRate = 25;
            exportParams.FLVType = FBFLVTypes.FBFLV_SORENSON;
            exportParams.FrameRateCustom = FramesPerSec;
            exportParams.ExportSound = true;
            exportParams.ScaleToPercents = true;
            exportParams.OutputSizeKeepAspectRatio = true;
            exportParams.OutputSizePercentX = 100;
            exportParams.OutputSizePercentY = 100;
        }

        /// <summary>
        /// Writes frames startFrame to endFrame, both included; false when a progress handler
        /// cancels.
        /// </summary>
        public bool ExportFramesToFLV(string filename, FBExportToFLVParams exportParams, int startFrame, int endFrame)
        {
            FBEditor.CheckFrame(Data, startFrame);
            FBEditor.CheckFrame(Data, endFrame);
            int rate = exportParams.FrameRateCustom > 0 ? exportParams.FrameRateCustom : FramesPerSec;
            int count = endFrame - startFrame + 1;
            using (var writer = new FlvWriter(filename))
            {
                for (int i = 0; i < count; i++)
                {
                    using (var frame = Data.GetFrameBitmap(startFrame + i))
                    using (var scaled = Scale(frame, exportParams))
                    {
                        writer.WriteFrame(scaled, i * 1000 / rate);
                    }
                    if (editor.Progress(count, i + 1))
                    {
                        writer.Dispose();
                        File.Delete(filename);
                        editor.Log(FBLog.Level.Warning, "Export cancelled");
                        return false;
                    }
                }
            }
            editor.Log(FBLog.Level.Info, "Exported " + count + " frames to " + filename);
            return true;
        }

        static Bitmap Scale(Bitmap frame, FBExportToFLVParams exportParams)
        {
            if (!exportParams.ScaleToPercents || (exportParams.OutputSizePercentX == 100 && exportParams.OutputSizePercentY == 100))
            {
                return new Bitmap(frame);
            }
            int width = Math.Max(1, frame.Width * exportParams.OutputSizePercentX / 100);
            int height = Math.Max(1, frame.Height * exportParams.OutputSizePercentY / 100);
            return new Bitmap(frame, width, height);
        }

        public void DeleteFramesAndSound(int start, int count)
        {
            Data.DeleteFrames(start, count);
        }

        public void Save()
        {
            Data.Save(filename);
        }

        public void SaveAs(string path)
        {
            Data.Save(path);
            filename = path;
        }

        public void SetCursorHighlightProps(FBCursorHighlightProps props)
        {
            highlight.HighlightMouseCursor = props.HighlightMouseCursor;
        }

        public void GetCursorHighlightProps(FBCursorHighlightProps props)
        {
            props.HighlightMouseCursor = highlight.HighlightMouseCursor;
        }

        public void Close()
        {
            Data = null;
        }
    }

    public class FBFrames
    {
        readonly MovieData data;

        internal FBFrames(MovieData data)
        {
            this.data = data;
        }

        /// <summary>
        /// A frame whose cursor is hidden has a cursor of no size.
        /// </summary>
        public void GetCursorSize(int frame, out int width, out int height)
        {
            FBEditor.CheckFrame(data, frame);
            width = height = data.Frames[frame].CursorVisible ? MovieData.CursorSize : 0;
        }

        public void DrawCursor(int frame, int x, int y, int hdc)
        {
            FBEditor.CheckFrame(data, frame);
            using (var graphics = DeviceContext.FromHdc(hdc))
            {
                MovieData.DrawCursor(graphics, x, y);
            }
        }

        public void GetCursorPosition(int frame, out int x, out int y)
        {
            FBEditor.CheckFrame(data, frame);
            x = data.Frames[frame].CursorX;
            y = data.Frames[frame].CursorY;
        }

        public void GetCursorHotSpot(int frame, out int x, out int y)
        {
            FBEditor.CheckFrame(data, frame);
            x = 0;
            y = 0;
        }

        public IntPtr GetCursorAsHandle(int frame)
        {
            FBEditor.CheckFrame(data, frame);
            if (!data.Frames[frame].CursorVisible)
            {
                return IntPtr.Zero;
            }
            using (var cursor = new Bitmap(MovieData.CursorSize, MovieData.CursorSize))
            {
                using (var graphics = Graphics.FromImage(cursor))
                {
                    MovieData.DrawCursor(graphics, 0, 0);
                }
                return cursor.GetHicon();
            }
        }
    }

    public class FBMarkers
    {
        readonly MovieData data;

        internal FBMarkers(MovieData data)
        {
            this.data = data;
        }

        /// <summary>
        /// An unknown id leaves the frame at -1.
        /// </summary>
        public void GetPropertiesByID(int id, FBMarkerPropertiesClass properties)
        {
            var marker = data.Markers.Find(item => item.Id == id);
            properties.Frame = marker?.Frame ?? -1;
            properties.Name = marker?.Name;
        }
    }

    public class FBSounds
    {
        readonly MovieData data;

        internal FBSounds(MovieData data)
        {
            this.data = data;
        }

        public int Count => data.Sounds.Count;

        /// <summary>
        /// Writes the sound as it is stored: the stand-in encodes no MP3.
        /// </summary>
        public void ExtractSound(int index, string filename, SoundFormat format)
        {
            File.WriteAllBytes(filename, data.Sounds[index].Data);
        }

        public void Delete(int index)
        {
            data.Sounds.RemoveAt(index);
        }
    }
}
