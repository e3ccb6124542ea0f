/*
 * Wraps one native screen-recording editor and its loaded movie behind async methods. Each public
 * method first switches to the main thread through the JoinableTaskFactory, then takes the `guard`
 * lock before it touches the editor, the movie or the bitmap pool. A movie must be loaded with
 * TryLoadFileAsync before any method that calls AssertMovieLoaded, and after CloseAsync no further
 * load is allowed. Frame and cursor images are drawn into memory-mapped bitmaps that this class
 * owns; callers get handles and give them back with FreeMemoryMappedBitmapAsync so that same-sized
 * bitmaps can be reused. Trimming reads named markers, turns them into frame ranges and deletes
 * those ranges from the end backwards.
 */
using BBFlashBackEditor;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Adapter
{
    public sealed class ScreenRecordingEditor : IScreenRecordingEditor
    {
        private const int FirstFrameBuffer = 0;
        private const int LastFrameBuffer = 0;
        /// <summary>
        /// Number of frames deleted before a Pause marker's frame, so the deleted range of a pause
        /// starts 8 frames early.
        /// </summary>
        private const int StartPauseBuffer = 8;
        /// <summary>
        /// Number of frames deleted after a Resume marker's frame, so the deleted range of a pause
        /// ends 8 frames late.
        /// </summary>
        private const int ResumePauseBuffer = 8;

        /// <summary>
        /// Values are matched by name against the editor's marker names through Enum.Parse in
        /// GetTrimMarkers, so a marker must be named exactly FirstFrame, LastFrame, Pause or
        /// Resume.
        /// </summary>
        private enum TrimMarkerType
        {
            FirstFrame,
            LastFrame,
            Pause,
            Resume
        }
        private sealed class TrimMarker
        {
            public int Frame { get; set; }
            public TrimMarkerType MarkerType { get; set; }

            public override string ToString()
            {
                return string.Format("{{ markerType = {0}, frame = {1} }}", MarkerType, Frame);
            }
        }

        /// <summary>
        /// Single lock object taken by every public method after the switch to the main thread;
        /// UnloadMovie takes it again while it is already held, which works because Monitor locks
        /// are reentrant.
        /// </summary>
        private readonly object guard;
        private readonly int editorThreadId;
        private readonly JoinableTaskFactory jtf;
        private readonly FBEditor editor;
        private FlashbackMovie movie;

        /// <summary>
        /// Owns every bitmap ever created by CreateOrReuseMemoryMappedBitmap; entries are only
        /// removed in CloseAsync, where they are disposed.
        /// </summary>
        private readonly List<MemoryMappedBitmap> bitmaps = new List<MemoryMappedBitmap>();
        /// <summary>
        /// Free list: bitmaps from `bitmaps` whose handles were handed back through
        /// FreeMemoryMappedBitmapAsync and may be overwritten by the next request of the same size.
        /// </summary>
        private readonly List<MemoryMappedBitmap> returnedBitmaps = new List<MemoryMappedBitmap>();

        /// <summary>
        /// Set by CloseAsync; after that TryLoadFileAsync throws instead of loading.
        /// </summary>
        private bool closed;
        private ScreenRecordingFile file;
        private bool IsEditorThread
        {
            get
            {
                return Thread.CurrentThread.ManagedThreadId == editorThreadId;
            }
        }
        public event EventHandler<ProgressorEventExEventArgs> ProgressorEventEx;
        /// <summary>
        /// Creates the editor on the calling thread and subscribes to its progress callback so
        /// progress can be relayed to this class's own event.
        /// </summary>
        public ScreenRecordingEditor(JoinableTaskFactory jtf)
        {
            guard = new object();
            editorThreadId = Thread.CurrentThread.ManagedThreadId;
            this.jtf = jtf;
            editor = new FBEditor();
            editor.ProgressorEventEx += Editor_ProgressorEventEx;
            FloatingPointUnit.Reset();
        }
        /// <summary>
        /// Relays native progress to ProgressorEventEx with a fresh args object whose Cancel starts
        /// false. All subscribers share that object, so whatever value Cancel holds after the last
        /// handler runs is passed back to the editor.
        /// </summary>
        private void Editor_ProgressorEventEx(int count, int current, out bool cancel, FBProgressorEventIDs v)
        {
            FloatingPointUnit.Reset();
            var args = new ProgressorEventExEventArgs
            {
                Overall = count,
                Current = current,
                Cancel = false
            };
            ProgressorEventEx?.Invoke(this, args);
            cancel = args.Cancel;
        }
        public async Task<bool> GetHighlightCursorAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return editor.HighlightCursor;
            }
        }
        public async Task SetHighlightCursorAsync(bool highlightCursor)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                editor.HighlightCursor = highlightCursor;
            }
        }
        public async Task<bool> GetApplyEffectsAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return editor.ApplyEffects;
            }
        }
        public async Task SetApplyEffectsAsync(bool applyEffects)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                editor.ApplyEffects = applyEffects;
            }
        }
        public async Task<bool> GetEnableLoggingAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                return editor.EnableLogging;
            }
        }
        public async Task SetEnableLoggingAsync(bool enableLogging)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                // Switches the global Logging flag as well as the editor's own flag, so the
                // setting reaches more than this editor.
                Logging.LoggingEnabled = enableLogging;
                editor.EnableLogging = enableLogging;
            }
        }
        /// <summary>
        /// Returns null when the editor can't load the file; the previously loaded movie has
        /// already been unloaded by then, so the instance is left with no movie either way.
        /// </summary>
        public async Task<ScreenRecordingFile> TryLoadFileAsync(string filename)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                if (closed)
                {
                    throw new InvalidOperationException("Cannot load movie after `Close`.");
                }
                // Closes any earlier movie first so only one movie and one ScreenRecordingFile are
                // live at a time.
                UnloadMovie();
                var newMovie = editor.Load(filename);
                if (newMovie == null)
                {
                    FloatingPointUnit.Reset();
                    return null;
                }
                movie = new FlashbackMovie(newMovie);
                // Turns cursor highlighting off both on the editor and in the movie's own
                // cursor-highlight properties, read and written back through a properties object.
                editor.HighlightCursor = false;
                var props = new FBCursorHighlightPropsClass();
                movie.GetCursorHighlightProps(props);
                props.HighlightMouseCursor = false;
                movie.SetCursorHighlightProps(props);
                // Both FrameCount and Length are the movie's frame count; BitmapHandle starts as
                // the null handle.
                file = new ScreenRecordingFile
                {
                    Filename = filename,
                    FrameCount = movie.Frames,
                    FramesPerSecond = movie.FramesPerSecond,
                    Length = movie.Frames,
                    Width = movie.Width,
                    Height = movie.Height,
                    BitmapHandle = MemoryMappedBitmapHandle.Null,
                };
                FloatingPointUnit.Reset();
                return file;
            }
        }
        /// <summary>
        /// Clears `movie` and `file` together, which is what makes AssertMovieLoaded fail
        /// afterwards.
        /// </summary>
        private void UnloadMovie()
        {
            lock (guard)
            {
                if (movie != null)
                {
                    movie.Close();
                    movie = null;
                    file = null;
                }
                FloatingPointUnit.Reset();
            }
        }
        /// <summary>
        /// Starts from the movie's default export parameters and overrides them. Quality is set
        /// only for the two listed key-frame options; any other value keeps the default quality.
        /// </summary>
        private FBExportToFLVParams GetFLVParams(bool mute, FlvKeyFrameFrequency keyFrameFrequency, int quality)
        {
            var param = new FBExportToFLVParamsClass();
            movie.AssignDefaultFLVParams(param);
            param.ShowOptions = false;
            param.HighlightMouseClicks = false;
            param.UseQMinQMax = false;
            switch (keyFrameFrequency)
            {
                case FlvKeyFrameFrequency.None:
                    param.Quality = quality;
                    // With a key-frame rate of 9999 frames, at most one key frame appears in the
                    // first 9999 frames.
                    param.KeyFrameRate = 9999;
                    break;
                case FlvKeyFrameFrequency.EverySecond:
                    param.Quality = quality;
                    // With the custom frame rate of 25 set below, one key frame every 25 frames
                    // means one per second.
                    param.KeyFrameRate = 25;
                    break;
            }
            param.FLVType = FBFLVTypes.FBFLV_SORENSON;
            param.FrameRateCustom = 25;
            param.SoundFormat = 0;
            param.UseBestFormat = true;
            param.ExportSound = !mute;
            param.AlignIfPadded = 1;
            param.OutputSizeKeepAspectRatio = true;
            param.ScaleToPercents = true;
            param.OutputSizePercentX = 100;
            param.OutputSizePercentY = 100;
            param.ShowOptions = false;
            FloatingPointUnit.Reset();
            return param;
        }
        /// <summary>
        /// Both fields are checked because TryLoadFileAsync sets them together and UnloadMovie
        /// clears them together.
        /// </summary>
        private void AssertMovieLoaded()
        {
            if (movie == null || file == null)
            {
                throw new InvalidOperationException("No movie loaded. Did you forget to call 'TryLoadFileAsync'?");
            }
        }
        public async Task SaveAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                movie.Save();
                FloatingPointUnit.Reset();
            }
        }
        private void InsertSound(FBSoundProperties sound)
        {
            lock (guard)
            {
                AssertMovieLoaded();
                editor.InsertSound(sound);
                FloatingPointUnit.Reset();
            }
        }
        public async Task GotoFrameAsync(int frame)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                editor.GotoFrame(frame);
                FloatingPointUnit.Reset();
            }
        }
        /// <summary>
        /// Takes the first returned bitmap with exactly the requested width and height off the free
        /// list; only if none matches is a new 32-bit ARGB bitmap created and recorded in
        /// `bitmaps`. Example: returned 100x100 and 32x32 bitmaps, a request for 32x32 reuses the
        /// second and a request for 64x64 makes a new one.
        /// </summary>
        private MemoryMappedBitmap CreateOrReuseMemoryMappedBitmap(int width, int height)
        {
            //NOTE: we will overwite the data on the requested bitmap, so it's available for reuse.
            var existingBitmap = returnedBitmaps.FirstOrDefault(bitmap => bitmap.Handle.Width == width && bitmap.Handle.Height == height);
            if (existingBitmap != null)
            {
                returnedBitmaps.Remove(existingBitmap);
                return existingBitmap;
            }
            var newBitmap = new MemoryMappedBitmap(width, height, PixelFormat.Format32bppArgb);
            bitmaps.Add(newBitmap);
            return newBitmap;
        }
        /// <summary>
        /// Returns the null handle when the frame's cursor has zero width or height; otherwise the
        /// handle belongs to the pool and should come back through FreeMemoryMappedBitmapAsync.
        /// </summary>
        public async Task<MemoryMappedBitmapHandle> TryCreateCursorFromFrameAsync(int frame)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                editor.GetFrames().GetCursorSize(frame, out int width, out int height);
                if (width == 0 || height == 0)
                {
                    return MemoryMappedBitmapHandle.Null;
                }
                var bitmap = CreateOrReuseMemoryMappedBitmap(width, height);
                using (var b = bitmap.GetBitmap())
                {
                    using (var graph = System.Drawing.Graphics.FromImage(b))
                    {
                        var bg = System.Drawing.Color.White;
                        // The bitmap is cleared to white before drawing because white is the
                        // colour later turned transparent.
                        graph.Clear(bg);
                        var hdc = graph.GetHdc();
                        try
                        {
                            editor.GetFrames().DrawCursor(frame, 0, 0, hdc.ToInt32());
                        }
                        finally
                        {
                            graph.ReleaseHdc(hdc);
                        }
                        // Makes every pure-white pixel transparent, which removes the background
                        // and also any white pixels drawn by the cursor itself.
                        b.MakeTransparent(bg);
                        FloatingPointUnit.Reset();
                        return bitmap.Handle;
                    }
                }
            }
        }
        /// <summary>
        /// Draws the editor's current frame, as set by GotoFrameAsync, into a pooled bitmap sized
        /// to the loaded file's width and height.
        /// </summary>
        public async Task<MemoryMappedBitmapHandle> TryDrawCurrentFrameAsync(bool showMouse)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var bitmap = CreateOrReuseMemoryMappedBitmap(file.Width, file.Height);
                using (var b = bitmap.GetBitmap())
                {
                    using (var graph = System.Drawing.Graphics.FromImage(b))
                    {
                        var hdc = graph.GetHdc();
                        try
                        {
                            editor.DrawCurrentFrame(hdc.ToInt32(), showMouse);
                        }
                        finally
                        {
                            graph.ReleaseHdc(hdc);
                        }
                        FloatingPointUnit.Reset();
                        return bitmap.Handle;
                    }
                }
            }
        }
        /// <summary>
        /// Handles that match no owned bitmap are ignored, and a handle freed twice is added to the
        /// free list only once. The bitmap stays in `bitmaps`, so it is still disposed at close.
        /// </summary>
        public async Task FreeMemoryMappedBitmapAsync(MemoryMappedBitmapHandle handle)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                // if true, the next time another code block calls CreateOrReuseMemoryMappedBitmap, we may reuse this bitmap
                // to save on system resources.
                var bitmap = bitmaps.Find(item => item.Handle == handle);
                if (bitmap != null && !returnedBitmaps.Contains(bitmap))
                {
                    returnedBitmaps.Add(bitmap);
                }
            }
        }
        public async Task<System.Drawing.Point> GetCursorPositionAsync(int frame)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                editor.GetFrames().GetCursorPosition(frame, out int x, out int y);
                FloatingPointUnit.Reset();
                return new System.Drawing.Point(x, y);
            }
        }
        public async Task<IntPtr> GetCursorAsHandleAsync(int frame)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var cursor = editor.GetFrames().GetCursorAsHandle(frame);
                FloatingPointUnit.Reset();
                return cursor;
            }
        }
        public async Task<System.Drawing.Point> GetCursorHotspotAsync(int frame)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                editor.GetFrames().GetCursorHotSpot(frame, out int x, out int y);
                FloatingPointUnit.Reset();
                return new System.Drawing.Point(x, y);
            }
        }
        public async Task<int> GetFrameFromMarkerAsync(int markerId)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var markers = editor.GetMarkers();
                var marker = new FBMarkerPropertiesClass();
                markers.GetPropertiesByID(markerId, marker);
                // A marker frame of -1 is reported as frame 0.
                int frame = (marker.Frame == -1) ? 0 : marker.Frame;
                FloatingPointUnit.Reset();
                return frame;
            }
        }
        public async Task SetConstantFrameRateHackAsync(string blankMp3FileName)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                // Only inserts the sound file when the movie has no sounds yet, so repeated calls
                // add at most one sound; the movie is saved right after inserting.
                if (editor.GetSounds().Count == 0)
                {
                    var mp3 = new FBSoundPropertiesClass
                    {
                        ShowOptions = false,
                        Filename = blankMp3FileName,
                        IsMP3 = 1
                    };
                    InsertSound(mp3);
                    movie.Save();
                    FloatingPointUnit.Reset();
                }
            }
        }
        public async Task LeftTrimToMarkerAsync(int markerid)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var markers = editor.GetMarkers();
                var marker = new FBMarkerPropertiesClass();
                markers.GetPropertiesByID(markerid, marker);
                var frame = marker.Frame;
                // Deletes frames 0 to frame-1, so the marker's frame becomes frame 0. Example:
                // marker at 120 deletes 120 frames.
                movie.DeleteFrames(0, frame);
                FloatingPointUnit.Reset();
            }
        }
        public async Task RightTrimFromMarkerAsync(int markerid)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var markers = editor.GetMarkers();
                var marker = new FBMarkerPropertiesClass();
                markers.GetPropertiesByID(markerid, marker);
                var frame = marker.Frame;
                // Deletes from the marker's frame to the end; the count is total frames minus the
                // marker frame. Example: 600 frames and a marker at 450 delete 150 frames.
                movie.DeleteFrames(frame, movie.Frames - frame);
                FloatingPointUnit.Reset();
            }
        }
        public async Task<List<string>> ExtractSoundFromMovieAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var sounds = editor.GetSounds();
                var audios = new List<string>();
                if (sounds.Count > 0)
                {
                    // Walks from the last sound to the first so deleting sound i never shifts the
                    // index of a sound not yet extracted; the returned file names are therefore in
                    // reverse sound order.
                    for (int i = sounds.Count - 1; i >= 0; i--)
                    {
                        var filename = PathHelper.GetTempFileName(".mp3");

                        sounds.ExtractSound(i, filename, SoundFormat.FBSS_TYPE_MP3);
                        audios.Add(filename);
                        sounds.Delete(i);
                    }
                    // The movie is saved only when at least one sound was extracted and deleted.
                    movie.Save();
                }
                FloatingPointUnit.Reset();
                return audios;
            }
        }
        private sealed class FrameSequence
        {
            public int StartFrame { get; set; }
            public int EndFrame { get; set; }
            public override string ToString()
            {
                return $"{{startFrame: {StartFrame}, endFrame: {EndFrame}}}";
            }
            /// <summary>
            /// EndFrame is exclusive, so a sequence 92 to 208 covers 116 frames.
            /// </summary>
            public int NumberOfFrames => EndFrame - StartFrame;
        }

        /// <summary>
        /// Example with a 600-frame movie and markers FirstFrame@10, Pause@100, Resume@200,
        /// LastFrame@500: the sequences are 0-10, 92-208 and 500-600. They are deleted last first,
        /// so the lower ranges still point at the right frames when their turn comes.
        /// </summary>
        public async Task TrimRecordingRangeAsync(List<int> playPauseMarkers)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                var markers = GetTrimMarkers(editor, playPauseMarkers);
                var deleteSequences = CreateDeleteSequences(movie, markers);
                for (int i = deleteSequences.Count - 1; i >= 0; i--)
                {
                    var sequence = deleteSequences[i];
                    movie.DeleteFrames(sequence.StartFrame, sequence.NumberOfFrames);
                }
                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Resolves each marker id to its frame and name, keeping the order of the given ids; that
        /// order, not frame order, is what GetNextMarker walks.
        /// </summary>
        private static List<TrimMarker> GetTrimMarkers(FBEditor editor, IEnumerable<int> markerids)
        {
            var markers = new List<TrimMarker>();
            var fbMarkers = editor.GetMarkers();
            foreach (var markerid in markerids)
            {
                var fbMarker = new FBMarkerPropertiesClass();
                fbMarkers.GetPropertiesByID(markerid, fbMarker);
                // Enum.Parse throws ArgumentException when a marker name is none of the four
                // TrimMarkerType names.
                var marker = new TrimMarker
                {
                    Frame = fbMarker.Frame,
                    MarkerType = (TrimMarkerType)Enum.Parse(typeof(TrimMarkerType), fbMarker.Name),
                };
                markers.Add(marker);
            }
            return markers;
        }
        /// <summary>
        /// Builds the list of ranges to delete in marker order. The loop stops only at a LastFrame
        /// marker or at a Pause with no Resume right after it, so the marker list must reach one of
        /// those. FirstFrame and Resume markers met inside the loop add nothing.
        /// </summary>
        private static List<FrameSequence> CreateDeleteSequences(FlashbackMovie movie, List<TrimMarker> markers)
        {
            var deleteSequences = new List<FrameSequence>();
            var frames = movie.Frames;
            var firstMarker = DeleteStartupSequence(markers, deleteSequences);
            var marker = GetNextMarker(markers, firstMarker);
            var finishedQueueingDeleteFrameSequences = false;
            while (!finishedQueueingDeleteFrameSequences)
            {
                switch (marker.MarkerType)
                {
                    case TrimMarkerType.Pause:
                        var seq = new FrameSequence();
                        // A pause range begins StartPauseBuffer frames before the Pause marker; a
                        // Pause at frame 100 starts deleting at 92.
                        seq.StartFrame = marker.Frame - StartPauseBuffer;
                        marker = GetNextMarker(markers, marker);
                        if (marker != null && marker.MarkerType == TrimMarkerType.Resume)
                        {
                            // The range ends ResumePauseBuffer frames after the Resume; a Resume
                            // at 200 ends the range at 208, exclusive.
                            seq.EndFrame = marker.Frame + ResumePauseBuffer;
                        }
                        else
                        {
                            // A Pause with no Resume after it cuts everything to the end of the
                            // movie and ends the scan.
                            seq.EndFrame = frames;
                            finishedQueueingDeleteFrameSequences = true;
                        }
                        deleteSequences.Add(seq);
                        break;
                    // A LastFrame marker deletes from its own frame to the end of the movie and
                    // ends the scan.
                    case TrimMarkerType.LastFrame:
                        deleteSequences.Add(new FrameSequence
                        {
                            StartFrame = marker.Frame,
                            EndFrame = frames
                        });
                        finishedQueueingDeleteFrameSequences = true;
                        break;
                }
                marker = GetNextMarker(markers, marker);
            }
            return deleteSequences;
        }
        /// <summary>
        /// Queues a 0-to-start range when the recording's real start is past frame 0, and returns
        /// the marker the scan continues from.
        /// </summary>
        private static TrimMarker DeleteStartupSequence(List<TrimMarker> markers, List<FrameSequence> deleteSequences)
        {
            var firstMarker = GetFirstMarker(markers);
            if (firstMarker.Frame != 0)
            {
                deleteSequences.Add(new FrameSequence
                {
                    StartFrame = 0,
                    EndFrame = firstMarker.Frame
                });
            }
            return firstMarker;
        }
        /// <summary>
        /// IndexOf compares TrimMarker references, since the class keeps default equality, so this
        /// yields the marker after the given object in list order, or null at the end.
        /// </summary>
        private static TrimMarker GetNextMarker(List<TrimMarker> markers, TrimMarker firstMarker)
        {
            var next = markers.IndexOf(firstMarker);
            next++;
            if (next < markers.Count)
            {
                return markers[next];
            }
            return null;
        }
        /// <summary>
        /// Needs a FirstFrame marker with at least one marker after it. If that next marker is a
        /// Resume, the Resume becomes the start, so the first pause is treated as already begun at
        /// frame 0.
        /// </summary>
        private static TrimMarker GetFirstMarker(List<TrimMarker> markers)
        {
            var firstMarker = markers.Find(item => item.MarkerType == TrimMarkerType.FirstFrame);
            var marker = markers[markers.IndexOf(firstMarker) + 1];
            if (marker.MarkerType == TrimMarkerType.Resume)
            {
                return marker;
            }
            return firstMarker;
        }

        /// <summary>
        /// startframe and endframe are passed straight to the movie's export together with
        /// parameters built by GetFLVParams.
        /// </summary>
        public async Task ExportToFLVAsync(string filename, int startframe, int endframe, bool mute, FlvKeyFrameFrequency keyFrameFrequency, int quality)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                movie.ExportToFLV(filename, this.GetFLVParams(mute, keyFrameFrequency, quality), startframe, endframe);
                FloatingPointUnit.Reset();
            }
        }
        public async Task CloseAsync()
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                // Set before unloading so that no load can follow, even if a later step here
                // throws.
                this.closed = true;
                this.UnloadMovie();
                this.editor.Close();
                // Disposes all pooled bitmaps, returned or not, so any handle still held by a
                // caller no longer refers to a live bitmap after close.
                foreach (var disposable in bitmaps.OfType<IDisposable>())
                {
                    disposable.Dispose();
                }
                bitmaps.Clear();
                returnedBitmaps.Clear();
            }
        }
        public async Task SetMousePointerVisibilityAsync(int startframe, int endframe, bool v)
        {
            await jtf.SwitchToMainThreadAsync();
            lock (guard)
            {
                AssertMovieLoaded();
                this.editor.SetMousePointerVisibility(startframe, endframe, v);
                FloatingPointUnit.Reset();
            }
        }
    }
}
