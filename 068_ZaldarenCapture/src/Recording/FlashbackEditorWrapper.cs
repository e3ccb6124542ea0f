/*
 * Drives a screen-recording editor behind a JSON-RPC connection, turning each asynchronous call
 * into a blocking one through JoinableTaskFactory.Run. Load sets the recording that most
 * operations require; without it they fall back to zero, null or empty results. GenerateMovie sets
 * cursor visibility, has the editor export the chosen frame range to a temporary FLV, then encodes
 * that FLV with FLVConversion into MP4 or WebM. Progress from the editor and from the encoder is
 * mapped into bands of a single 0–100 bar using PercentBefore and PercentScale. The sticky
 * ExportCancelled flag, set from Progress handlers, stops each stage and removes partial output.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.IO;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Properties;
using System.Collections.Generic;
using Zaldaren.Media;
using Zaldaren.Resources;
using Zaldaren.Drawing;
using System.Threading;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;

namespace Zaldaren.Capture.Recording
{
    public sealed class FlashbackEditorWrapper: IDisposable
    {
        /// <summary>
        /// Managed id of the thread that built the wrapper; ThreadValid compares the current thread
        /// against it.
        /// </summary>
        private readonly int threadid;

        /// <summary>
        /// Metadata of the loaded recording. It is null until Load stores a result, and
        /// MovieLoaded, the frame counts and the movie size all read from it.
        /// </summary>
        private ScreenRecordingFile file = null;
        private readonly Stream editorStream;
        private readonly IScreenRecordingEditor editor;
        private readonly JoinableTaskFactory jtf;
        private bool closed;

        /// <summary>
        /// Opens the editor connection, attaches a JSON-RPC proxy over it, and subscribes to the
        /// editor's progress so that loading and export progress reach Progress. The
        /// JoinableTaskFactory gets its own context, which every blocking call below uses.
        /// </summary>
        internal FlashbackEditorWrapper()
        {
            Loggers.Capture.LogInformation("Flashback editor created on thread {ThreadName} {ManagedThreadId}",Thread.CurrentThread.Name,Thread.CurrentThread.ManagedThreadId);
            jtf = new JoinableTaskFactory(new JoinableTaskContext());
            editorStream = CaptureStream.Create(ConnectionType.Editor);
            editor = JsonRpc.Attach<IScreenRecordingEditor>(editorStream);
            threadid = Thread.CurrentThread.ManagedThreadId;
            editor.ProgressorEventEx += Editor_ProgressorEvent;
        }

        internal event ProgressCancelEventHandler Progress;

        /// <summary>
        /// Always sends Count 100, so Current is read as a percentage of the overall bar.
        /// </summary>
        private bool NotifyProgress(int count, int current, string status)
        {
            ProgressCancelEventArgs args = new ProgressCancelEventArgs(100, current, status);
            return OnProgress(args);
        }

        private bool OnProgress(ProgressCancelEventArgs args)
        {
            Progress?.Invoke(args);
            return args.Cancel;
        }

        /// <summary>
        /// Sticky once set: the progress loops combine it with ||, so after one handler cancels,
        /// those loops raise no more Progress events until GenerateMovie clears the flag.
        /// FLVConversion reads it to kill its encoder process.
        /// </summary>
        public bool ExportCancelled { get; set; }

        /// <summary>
        /// Last percent sent on the overall bar. The stepping loops start from it, so each catch-up
        /// begins where the previous report stopped.
        /// </summary>
        private int LastProgresssPercent { get; set; }
        private string CurrentSlideName { get; set; }

        /// <summary>
        /// True while the editor is loading the recording; the first progress event whose Current
        /// reaches Overall ends the loading phase.
        /// </summary>
        private bool loading = true;
        private bool Loading { get => loading; set => loading = value; }

        /// <summary>
        /// Start of the current stage's band on the overall bar.
        /// </summary>
        private int percentBefore = 0;
        private int PercentBefore
        {
            get => percentBefore;
            set => percentBefore = value;
        }

        /// <summary>
        /// Fraction of the bar that the current stage covers; the stage's own 0–100 is multiplied
        /// by it and then added to PercentBefore.
        /// </summary>
        private float percentScale = 0.2f;
        private float PercentScale
        {
            get => percentScale;
            set => percentScale = value;
        }

        /// <summary>
        /// Maps the editor's Current of Overall onto the overall bar as a percent, times
        /// PercentScale, plus PercentBefore. With PercentBefore 30, PercentScale 0.35 and 50 of
        /// 100, that gives 50, then Math.Round(17.5) = 18, then 48. While loading, every percent
        /// from the last value up to the new one is reported with a 15 ms pause; after loading,
        /// each event sends one report. e.Cancel carries ExportCancelled back to whoever raised the
        /// event.
        /// </summary>
        private void Editor_ProgressorEvent(object _sender, ProgressorEventExEventArgs e)
        {
            string prompt;
            float scale = 100 / (float)e.Overall;
            int val = (int)Math.Round(e.Current * scale);
            val = (int)Math.Round(val * PercentScale);
            val += percentBefore;
            if (Loading)
            {
                if (e.Current >= e.Overall)
                {
                    Loading = false;
                }
                prompt = Properties.Resources.LoadingVideoDotDotDot;
                if (!string.IsNullOrEmpty(CurrentSlideName))
                {
                    prompt = string.Format(Properties.Resources.LoadingVideoForX, CurrentSlideName);
                }
                for (int i = LastProgresssPercent; i <= val; i++)
                {
                    ExportCancelled = ExportCancelled || NotifyProgress(100, i, prompt);
                    if (ExportCancelled)
                    {
                        break;
                    }
                    Thread.Sleep(15);
                }
                // Stored even when the loop broke early on cancel, so the next report starts from
                // this value.
                LastProgresssPercent = val;
                e.Cancel = ExportCancelled;
                return;
            }
            prompt = Properties.Resources.ProcessingVideoDotDotDot;
            if (!string.IsNullOrEmpty(CurrentSlideName))
            {
                prompt = string.Format(Properties.Resources.ProcessingVideoForX, CurrentSlideName);
            }
            ExportCancelled = ExportCancelled || NotifyProgress(100, val, prompt);
            LastProgresssPercent = val;
            e.Cancel = ExportCancelled;
        }

        /// <summary>
        /// Receives FLVConversion's reports, whose Count is 100, and maps them the same way as
        /// editor progress. During export the band starts at 65 with scale 0.35, so an encoder
        /// report of 100 lands on 65 + 35 = 100. Missing percents are stepped through with 25 ms
        /// pauses, and the lock keeps concurrent reports from interleaving their loops.
        /// </summary>
        private void flvConverter_Progress(ProgressCancelEventArgs args)
        {
            lock (this)
            {
                string prompt = Properties.Resources.EncodingVideoDotDotDot;
                if (!string.IsNullOrEmpty(CurrentSlideName))
                {
                    prompt = string.Format(Properties.Resources.EncodingVideoForX, CurrentSlideName);
                }
                float scale = 100 / (float)args.Count;
                int val = (int)Math.Round(args.Current * scale);
                val = (int)Math.Round(val * PercentScale);
                val += percentBefore;
                for (int i = LastProgresssPercent; i <= val; i++)
                {
                    ExportCancelled = ExportCancelled || NotifyProgress(100, i, prompt);
                    if (ExportCancelled)
                    {
                        break;
                    }

                    Thread.Sleep(25);
                }
                LastProgresssPercent = val;
            }
        }

        /// <summary>
        /// True once Load has stored a recording; EditorIsValid performs the same test.
        /// </summary>
        internal bool MovieLoaded
        { 
            get { return file != null; }
        }

        #region Flashback
        /// <summary>
        /// Does nothing for a path that doesn't exist, which leaves any previously loaded recording
        /// in place. Otherwise it blocks until the editor answers and stores the result as the
        /// current recording.
        /// </summary>
        internal void Load(string filename)
        {
            LogCall("Load");
            if (File.Exists(filename))
            {
                file = jtf.Run<ScreenRecordingFile>(async delegate
                {
                    return await editor.TryLoadFileAsync(filename);
                });
            }
        }

        /// <summary>
        /// Logs entry into a wrapper call; a null name is logged as an empty string.
        /// </summary>
        private static void LogCall(string functionName)
        {
            Loggers.Capture.LogInformation("--> FlashbackEditor:{FunctionName} called",functionName ?? string.Empty);
        }

        private bool ThreadValid
        {
            get
            {
                return Thread.CurrentThread.ManagedThreadId == threadid;
            }
        }
        private bool EditorIsValid
        {
            get
            {
                return MovieLoaded;
            }
        }
        /// <summary>
        /// Reads and writes the editor's setting whether or not a recording is loaded.
        /// </summary>
        internal bool HighlightCursor
        {
            get
            {
                LogCall("get_HighlightCursor");
                return jtf.Run(() => editor.GetHighlightCursorAsync());
            }
            set
            {
                LogCall("set_HighlightCursor");
                jtf.Run(delegate
                {
                    return editor.SetHighlightCursorAsync(value);
                });
            }
        }

        internal void GotoFrame(int frame)
        { 
            LogCall("GotoFrame");
            if (EditorIsValid)
            {
                jtf.Run(delegate
                {
                    return editor.GotoFrameAsync(frame);
                });
            }
        }

        /// <summary>
        /// Both coordinates are 0 when no recording is loaded.
        /// </summary>
        internal void GetCursorPosition(int frame, out int x, out int y)
        {
            LogCall("GetCursorPosition");
            if (EditorIsValid)
            {
                Point point = jtf.Run(async delegate
                {
                    return await editor.GetCursorPositionAsync(frame);
                });
                x = point.X;
                y = point.Y;
            }
            else
            {
                x = 0;
                y = 0;
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero when no recording is loaded.
        /// </summary>
        internal IntPtr GetCursorAsHandle(int frame)
        {
            LogCall("GetCursorAsHandle");
            if (EditorIsValid)
            {
                return jtf.Run(async delegate
                {
                    return await editor.GetCursorAsHandleAsync(frame);
                });
            }
            return IntPtr.Zero;
        }

        internal void GetCursorHotspot(int frame, out int hsx, out int hsy)
        {
            LogCall("GetCursorHotspot");
            if (EditorIsValid)
            {
                Point point = jtf.Run(async delegate
                {
                    return await editor.GetCursorHotspotAsync(frame);
                });
                hsx = point.X;
                hsy = point.Y;
            }
            else
            {
                hsx = 0;
                hsy = 0;
            }
        }

        /// <summary>
        /// Returns 0 when no recording is loaded, which is also a valid frame number.
        /// </summary>
        internal int FrameFromMarker(int markerID)
        {
            LogCall("FrameFromMarker");
            if (EditorIsValid)
            {
                return jtf.Run(async delegate
                {
                    return await editor.GetFrameFromMarkerAsync(markerID);
                });
            }
            return 0;
        }

        /// <summary>
        /// When no recording is loaded, the getter reports false and the setter does nothing.
        /// </summary>
        internal bool ApplyEffects
        {
            get
            {
                LogCall("get_ApplyEffects");
                return EditorIsValid && jtf.Run(() => editor.GetApplyEffectsAsync());
            }
            set
            {
                LogCall("set_ApplyEffects");
                if (EditorIsValid)
                {
                    jtf.Run(delegate
                    {
                        return editor.SetApplyEffectsAsync(value);
                    });
                } 
            }
        }

        /// <summary>
        /// Like HighlightCursor, forwarded to the editor whether or not a recording is loaded.
        /// </summary>
        internal bool EnableLogging
        {
            get
            {
                LogCall("get_EnableLogging");
                return jtf.Run(() => editor.GetEnableLoggingAsync());
            }
            set
            {
                LogCall("set_EnableLogging");
                jtf.Run(delegate
                {
                    return editor.SetEnableLoggingAsync(value);
                });
            }
        }

        /// <summary>
        /// The sound files taken out of the movie; empty when no recording is loaded.
        /// </summary>
        internal List<string> ExtractSoundFromMovie()
        {
            LogCall("ExtractSoundFromMovie");
            if (EditorIsValid)
            {
                return jtf.Run(() => editor.ExtractSoundFromMovieAsync());
            }
            return new List<string>();
        }

        /// <summary>
        /// Writes the edited movie back to its file.
        /// </summary>
        internal void Save()
        {
            LogCall("Save");
            if (EditorIsValid)
            {
                jtf.Run(() => editor.SaveAsync());
            }
        }

        /// <summary>
        /// Closes the movie and the connection once; the editor program ends when its client is gone.
        /// </summary>
        internal void Close()
        {
            LogCall("Close");
            if (!closed)
            {
                // Set before the remote call, so a second Close or a later Dispose returns at
                // once, even if CloseAsync throws.
                closed = true;
                try
                {
                    jtf.Run(() => editor.CloseAsync());
                }
                finally
                {
                    editorStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Passes the editor the file path of the Blank stock sound; nothing is sent when no
        /// recording is loaded.
        /// </summary>
        public void SetConstantFrameRate()
        {
            LogCall("SetConstantFramerate");
            if (EditorIsValid)
            {
                jtf.Run(delegate
                {
                    return editor.SetConstantFrameRateHackAsync(SoundUtil.GetSoundResourceAsFile(StockSounds.Blank));
                });
            }
        }

        /// <summary>
        /// FrameCount, FramesPerSecond and MovieSize read 0 when no recording is loaded.
        /// </summary>
        public int FrameCount
        {
            get 
            {
                return this.file?.FrameCount ?? 0;
            }
        }

        public int FramesPerSecond
        {
            get
            {
                return this.file?.FramesPerSecond ?? 0;
            }
        }

        public Size MovieSize
        {
            get
            {
                return new Size(this.file?.Width??0, this.file?.Height??0);
            }
        }

        /// <summary>
        /// Sends the marker list to the editor unchanged; nothing is sent when no recording is
        /// loaded.
        /// </summary>
        internal void TrimRecordingRange(List<int> playPauseMarkers)
        {
            LogCall("TrimRecordingRange");
            if (EditorIsValid)
            {
                jtf.Run(delegate
                {
                    return editor.TrimRecordingRangeAsync(playPauseMarkers);
                });
            }
        }

        public void LeftTrimToMarker(int markerid)
        {
            LogCall("LeftTrimToMarker");
            if (EditorIsValid)
            {
                jtf.Run(delegate
                {
                    return editor.LeftTrimToMarkerAsync(markerid);
                });
            }
        }

        public void RightTrimFromMarker(int markerid)
        {
            LogCall("RightTrimFromMarker");
            if (EditorIsValid)
            {
                jtf.Run(delegate
                {
                    return editor.RightTrimFromMarkerAsync(markerid);
                });
            }
        }
        #endregion

        /// <summary>
        /// Returns a 32-bit bitmap of the recording's size with the requested frame drawn at the
        /// origin, or null when no recording is loaded or any step fails. The frame is clamped
        /// first: 500 in a 300-frame recording becomes 299, and -4 becomes 0. The editor draws the
        /// current frame into a memory-mapped bitmap, which is copied here. The handle is then
        /// returned through FreeMemoryMappedBitmapAsync in finally, whether or not the copy
        /// succeeded.
        /// </summary>
        internal BitmapWrapper GetScreenshotFromFrame(long frameNumber, bool showMouse = false)
        {
            LogCall("GetScreenshotFromFrame");
            if (!MovieLoaded)
            {
                return null;
            }
            if (!EditorIsValid)
            {
                return null;
            }
            BitmapWrapper wrapper = new BitmapWrapper(file.Width, file.Height, PixelFormat.Format32bppRgb);
            using (Graphics graphics = Graphics.FromImage((Bitmap)wrapper))
            {
                try
                {
                    frameNumber = MathEx.Constrain(frameNumber, 0L, (long)(file.FrameCount - 1));
                    GotoFrame((int)frameNumber);
                    MemoryMappedBitmapHandle handle = MemoryMappedBitmapHandle.Null;
                    try
                    {
                        handle = jtf.Run(async delegate
                        {
                            return await editor.TryDrawCurrentFrameAsync(showMouse);
                        });
                        if (handle == MemoryMappedBitmapHandle.Null)
                        {
                            // A null handle becomes an exception, so the catch below logs it and
                            // returns null like any other failure.
                            throw new Exception("TryDrawCurrentFrameAsync returned Null handle");
                        }

                        using (MemoryMappedBitmap bitmap = new MemoryMappedBitmap(handle))
                        {
                            using (Bitmap bitmap2 = bitmap.GetBitmap())
                            {
                                graphics.DrawImage(bitmap2, Point.Empty);
                            }
                        }
                    }
                    finally
                    {
                        if (handle != MemoryMappedBitmapHandle.Null)
                        {
                            jtf.Run(delegate
                            {
                                return editor.FreeMemoryMappedBitmapAsync(handle);
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Loggers.Capture.LogCritical(ex,"Failed to get recording screenshot at frame {FrameNumber} (ShowMouse: {ShowMouse}): {ExceptionMessage}",frameNumber,showMouse,ex.Message);
                    // Disposed here because, on failure, the caller receives null and never holds
                    // this bitmap.
                    wrapper.Dispose();
                    wrapper = null;
                }
                return wrapper;
            }
        }

        /// <summary>
        /// Generates the movie. The recording is first exported to an FLV, which is then encoded into the final video.
        /// </summary>
        /// <param name="filepath">The filename for the output movie (filepath and filename).</param>
        /// <param name="startframe">The start frame for the recording.</param>
        /// <param name="endframe">The end frame for the recording.</param>
        /// <param name="showMouseCursor">The mouse cursor visibility.</param>
        /// <param name="mute">if set to <c>true</c> [mute].</param>
        public MediaProperties GenerateMovie(string filepath, int startframe, int endframe, MouseCursorVisibility showMouseCursor, bool mute, ExportFormat format, KeyFrameFrequency keyFrameFrequency, int quality, string contentName)
        {
            // Clears the cancel flag, progress position and slide name left from any previous
            // export, since every progress handler reads them.
            ExportCancelled = false;
            LastProgresssPercent = 0;
            CurrentSlideName = contentName;

            Stopwatch watch = Stopwatch.StartNew();
            Loggers.Capture.LogInformation("Storyline: GenerateMovieSwf Starting");
            if (startframe < 0)
            {
                startframe = 0;
            }
            if (endframe < 0)
            {
                endframe = 0;
            }
            // An empty or reversed range becomes ten frames starting at the end frame: start 50
            // and end 20 give 20 to 30, and start 0 and end 0 give 0 to 10.
            if (endframe <= startframe)
            {
                startframe = endframe;
                endframe = startframe + 10;
            }

            // Any editor progress raised during the cursor pass lands in the 20–30 band.
            PercentBefore = 20;
            PercentScale = 0.1f;
            SetMousePointerVisibility(startframe, endframe, showMouseCursor);
            Size crop = Size.Empty;
            MediaProperties mediaProperties = null;
            if (format == ExportFormat.MP4 || format == ExportFormat.WEBM)
            {
                // The FLV export then covers 30–65 (30 + 0.35 × 100) before
                // CreateExportVideoThroughFlv switches to the encoding band.
                PercentBefore = 30;
                PercentScale = 0.35f;
                crop = CreateExportVideoThroughFlv(filepath, format, startframe, endframe, mute, keyFrameFrequency, quality, true);
                // The returned size serves as both the crop size and the movie size of the result.
                // It is Size.Empty when the export stopped early or was cancelled.
                mediaProperties = MediaProperties.CreateFromFfmpegInfo(filepath, crop);
            }
            else
            {
                // Only MP4 and WEBM go on to export; any other format is rejected before any file
                // is written.
                throw new ArgumentOutOfRangeException("format");
            }

            watch.Stop();
            Loggers.Capture.LogInformation("Storyline: GenerateMovieSwf Ending (Total Running Time = {ElapsedSeconds:0.00} seconds)", watch.Elapsed.TotalSeconds);
            return mediaProperties;
        }

        /// <summary>
        /// Clamps both ends into the recording's frame range before calling the editor. It requires
        /// a loaded recording, because file is read without a check. HideOnFirstFrameOnly hides the
        /// cursor on startframe alone and shows it from the next frame through endframe; any other
        /// value makes no call.
        /// </summary>
        private void SetMousePointerVisibility(int startframe, int endframe, MouseCursorVisibility mouseCursorVisibility)
        {
            int lastFrame = file.FrameCount - 1;
            endframe = MathEx.Constrain(endframe, 0, lastFrame);
            startframe = MathEx.Constrain(startframe, 0, lastFrame);
            switch (mouseCursorVisibility)
            {
                case MouseCursorVisibility.Show:
                    jtf.Run(async delegate
                    {
                        await editor.SetMousePointerVisibilityAsync(startframe, endframe, true);
                    });
                    break;
                case MouseCursorVisibility.Hide:
                    jtf.Run(async delegate
                    {
                        await editor.SetMousePointerVisibilityAsync(startframe, endframe, false);
                    });
                    break;
                case MouseCursorVisibility.HideOnFirstFrameOnly:
                    jtf.Run(async delegate
                    {
                        await editor.SetMousePointerVisibilityAsync(startframe, startframe, false);

                    });
                    jtf.Run(async delegate
                    {
                        await editor.SetMousePointerVisibilityAsync(startframe + 1, endframe, true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Creates the export video through FLV. Returns the crop size if any
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="exportFormat">The export format.</param>
        /// <param name="startframe">The startframe.</param>
        /// <param name="endframe">The endframe.</param>
        /// <param name="mute">if set to <c>true</c> [mute].</param>
        /// <param name="quality">The quality.</param>
        private Size CreateExportVideoThroughFlv(string filename, ExportFormat exportFormat, int startframe, int endframe, bool mute, KeyFrameFrequency keyFrameFrequency, int quality, bool crop)
        {
            // Returns the size from EncodeForExport, or Size.Empty when nothing is loaded or a
            // cancel is found at one of the checks between stages. The temporary FLV is always
            // deleted, and after a cancel the partial output file is deleted as well.
            if (!MovieLoaded)
            {
                return Size.Empty;
            }
            Size crop_size = Size.Empty;
            string path = PathHelper.GetTempFileName(".flv");
            try
            {
                if (ExportCancelled || !MovieLoaded)
                {
                    return Size.Empty;
                }
                CreateFLV(path, crop_size, startframe, endframe, mute, keyFrameFrequency, quality);
                if (ExportCancelled)
                {
                    return Size.Empty;
                }
                // Switches progress to the encoding band, 65–100, for flvConverter_Progress.
                PercentBefore = 65;
                PercentScale = 0.35f;
                FLVConversion converter = new FLVConversion();
                try
                {
                    // Subscribed only for this conversion, and removed in finally even if encoding
                    // throws.
                    converter.Progress += new ProgressCancelEventHandler(flvConverter_Progress);
                    crop_size = converter.EncodeForExport(this, path, filename, exportFormat, crop, CurrentSlideName);
                }
                finally
                {
                    converter.Progress -= new ProgressCancelEventHandler(flvConverter_Progress);
                }
                if (ExportCancelled)
                {
                    return Size.Empty;
                }
            }
            finally
            {
                FileHelper.TryDelete(path);
                if (ExportCancelled)
                {
                    FileHelper.TryDelete(filename);
                }
            }

            return crop_size;
        }

        private void CreateFLV(string filename, Size _size, int startframe, int endframe, bool mute, KeyFrameFrequency keyFrameFrequency, int quality)
        {
            // Only None and EverySecond are mapped; any other value leaves the enum's default.
            FlvKeyFrameFrequency frequency = default;
            switch (keyFrameFrequency)
            {
                case KeyFrameFrequency.None:
                    frequency = FlvKeyFrameFrequency.None;
                    break;
                case KeyFrameFrequency.EverySecond:
                    frequency = FlvKeyFrameFrequency.EverySecond;
                    break;
            }
            // Blocks until the editor has written the FLV. Its progress arrives through
            // Editor_ProgressorEvent, in the band set by the caller.
            jtf.Run(delegate
            {
                return editor.ExportToFLVAsync(filename, startframe, endframe, mute, frequency, quality);
            });
        }

        /// <summary>
        /// Like GetScreenshotFromFrame, but it does not move to a frame first, and it sizes the
        /// result from the width, height and pixel format that the editor reports for the cursor
        /// image. Returns null, after logging, when nothing is loaded or any step fails; the
        /// memory-mapped handle is freed in finally.
        /// </summary>
        internal Bitmap CreateCursorFromFrame(int frame)
        {
            LogCall("CreateCursorFromFrame");
            if (!MovieLoaded)
            {
                return null;
            }
            if (!EditorIsValid)
            {
                return null;
            }
            Bitmap bitmap = null;
            try
            {
                MemoryMappedBitmapHandle handle = MemoryMappedBitmapHandle.Null;
                try
                {
                    handle = jtf.Run(async delegate
                    {
                        return await editor.TryCreateCursorFromFrameAsync(frame);
                    });
                    if (handle == MemoryMappedBitmapHandle.Null)
                    {
                        throw new Exception("TryCreateCursorFromFrameAsync returned Null handle");
                    }
                    bitmap = new Bitmap(handle.Width, handle.Height, handle.PixelFormat);
                    using (MemoryMappedBitmap bitmap2 = new MemoryMappedBitmap(handle))
                    {
                        using (Bitmap bitmap3 = bitmap2.GetBitmap())
                        {
                            using (Graphics graphics = Graphics.FromImage(bitmap))
                            {
                                graphics.DrawImage(bitmap3, Point.Empty);
                            }
                        }
                    }
                }
                finally
                {
                    if (handle != MemoryMappedBitmapHandle.Null)
                    {
                        jtf.Run(delegate
                        {
                            return editor.FreeMemoryMappedBitmapAsync(handle);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Capture.LogCritical(ex,"Failed to create recording cursor at frame {FrameNumber}: {ExceptionMessage}",frame,ex.Message);
                bitmap?.Dispose();
                bitmap = null;
            }
            return bitmap;
        }
        #region IDisposable Members
        /// <summary>
        /// Runs the disposing path once and skips the finaliser, which would otherwise run
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the progress handler and closes the RPC proxy and editor stream. The finaliser
        /// leaves managed objects alone.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Shares the closed flag with Close, so whichever of the two runs first makes the
            // other do nothing.
            if (closed)
            {
                return;
            }
            closed = true;
            if (disposing)
            {
                editor.ProgressorEventEx -= Editor_ProgressorEvent;
                (editor as IDisposable)?.Dispose();
                editorStream.Dispose();
            }
        }

        ~FlashbackEditorWrapper()
        {
            Dispose(false);
        }
        #endregion IDisposable Members
    }
}
