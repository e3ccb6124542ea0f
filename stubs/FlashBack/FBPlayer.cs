// Stand-in for the FlashBack SDK's movie player control (FBPlayer, with its _IFBPlayerEvents events),
// which can't be had here: it loads the stand-in recorder's movie files, plays them on a timer at the
// movie's frame rate, goes to frames and copies the current frame onto a device context.
using System;
using System.Threading;
using FlashBackStandIn;

namespace BBFlashBackPlayer
{
    public delegate void _IFBPlayerEvents_OnLoadingEventHandler(int a, int b);
    public delegate void _IFBPlayerEvents_OnPauseEventHandler(int a);
    public delegate void _IFBPlayerEvents_OnFrameWithObjectEventHandler(int a);
    public delegate void _IFBPlayerEvents_OnCurrentFrameChangedEventHandler(int a);
    public delegate void _IFBPlayerEvents_OnMouseDownEventHandler(int a, int b, int c, out bool d);
    public delegate void _IFBPlayerEvents_OnMouseUpEventHandler(int a, int b, int c, out bool d);
    public delegate void _IFBPlayerEvents_OnMouseMoveEventHandler(int a, int b, out bool c);
    public delegate void _IFBPlayerEvents_OnMouseDblClickEventHandler(int a, int b, int c, out bool d);

    /// <summary>
    /// The player's outgoing events, as a sink implements them.
    /// </summary>
    public interface _IFBPlayerEvents
    {
        void OnLoading(int a, int b);
        void OnPause(int a);
        void OnFrameWithObject(int a);
        void OnCurrentFrameChanged(int a);
        void OnMouseDown(int a, int b, int c, ref bool d);
        void OnMouseUp(int a, int b, int c, ref bool d);
        void OnMouseMove(int a, int b, ref bool c);
        void OnMouseDblClick(int a, int b, int c, ref bool d);
    }

    /// <summary>
    /// The player's outgoing events, as a client subscribes to them.
    /// </summary>
    public interface _IFBPlayerEvents_Event
    {
        event _IFBPlayerEvents_OnLoadingEventHandler OnLoading;
        event _IFBPlayerEvents_OnPauseEventHandler OnPause;
        event _IFBPlayerEvents_OnFrameWithObjectEventHandler OnFrameWithObject;
        event _IFBPlayerEvents_OnCurrentFrameChangedEventHandler OnCurrentFrameChanged;
        event _IFBPlayerEvents_OnMouseDownEventHandler OnMouseDown;
        event _IFBPlayerEvents_OnMouseUpEventHandler OnMouseUp;
        event _IFBPlayerEvents_OnMouseMoveEventHandler OnMouseMove;
        event _IFBPlayerEvents_OnMouseDblClickEventHandler OnMouseDblClick;
    }

    public interface FBPlayer : _IFBPlayerEvents_Event
    {
        string Filename { get; set; }
        bool IsMovieLoaded { get; }
        bool Smoothing { get; set; }
        bool Looped { get; set; }
        bool DisableFullScreenDblClick { get; set; }
        bool UnpauseByClick { get; set; }
        int Zoom { get; set; }
        int MovieWidth { get; }
        int MovieHeight { get; }
        int Frames { get; }
        int FramesPerSec { get; }
        int Length { get; }
        int CurrentFrame { get; }
        bool MuteSound { get; set; }
        bool Pause { get; set; }

        void LoadFile();
        void UnloadFile();
        void Play();
        void GotoFrame(int frame);
        void CopyCurrentFrameBitmap(int hdc);
    }

    public class FBPlayerClass : FBPlayer
    {
        readonly object sync = new object();
        MovieData movie;
        Timer timer;
        int currentFrame;
        bool paused;

        public event _IFBPlayerEvents_OnLoadingEventHandler OnLoading;
        public event _IFBPlayerEvents_OnPauseEventHandler OnPause;
        public event _IFBPlayerEvents_OnFrameWithObjectEventHandler OnFrameWithObject;
        public event _IFBPlayerEvents_OnCurrentFrameChangedEventHandler OnCurrentFrameChanged;
        public event _IFBPlayerEvents_OnMouseDownEventHandler OnMouseDown;
        public event _IFBPlayerEvents_OnMouseUpEventHandler OnMouseUp;
        public event _IFBPlayerEvents_OnMouseMoveEventHandler OnMouseMove;
        public event _IFBPlayerEvents_OnMouseDblClickEventHandler OnMouseDblClick;

        public string Filename { get; set; }
        public bool IsMovieLoaded => movie != null;
        public bool Smoothing { get; set; }
        public bool Looped { get; set; }
        public bool DisableFullScreenDblClick { get; set; }
        public bool UnpauseByClick { get; set; }
        public int Zoom { get; set; }
        public bool MuteSound { get; set; }
        public int MovieWidth => Movie.Width;
        public int MovieHeight => Movie.Height;
        public int Frames => Movie.Frames.Count;
        public int FramesPerSec => (int)Math.Round(Movie.FramesPerSec);

        /// <summary>
        /// The playing time in milliseconds.
        /// </summary>
        public int Length => (int)(Frames * 1000 / Movie.FramesPerSec);

        public int CurrentFrame => currentFrame;

        MovieData Movie => movie ?? throw new InvalidOperationException("No movie loaded");

        /// <summary>
        /// Loads Filename; a file that is not a movie leaves none loaded.
        /// </summary>
        public void LoadFile()
        {
            UnloadFile();
            var data = MovieData.Load(Filename);
            if (data == null)
            {
                return;
            }
            OnLoading?.Invoke(data.Frames.Count, data.Frames.Count);
            lock (sync)
            {
                movie = data;
                currentFrame = 0;
            }
        }

        public void UnloadFile()
        {
            StopTimer();
            lock (sync)
            {
                movie = null;
                currentFrame = 0;
                paused = false;
            }
        }

        /// <summary>
        /// Plays from the current frame on; at the end it stops, or starts over when Looped.
        /// </summary>
        public void Play()
        {
            var data = Movie;
            StopTimer();
            paused = false;
            int interval = (int)Math.Max(1, 1000 / data.FramesPerSec);
            timer = new Timer(_ => Advance(), null, interval, interval);
        }

        public bool Pause
        {
            get => paused;
            set
            {
                if (value == paused)
                {
                    return;
                }
                if (value)
                {
                    StopTimer();
                    paused = true;
                    OnPause?.Invoke(1);
                }
                else
                {
                    Play();
                    OnPause?.Invoke(0);
                }
            }
        }

        public void GotoFrame(int frame)
        {
            lock (sync)
            {
                if (frame < 0 || frame >= Movie.Frames.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(frame));
                }
                currentFrame = frame;
            }
            OnCurrentFrameChanged?.Invoke(frame);
        }

        public void CopyCurrentFrameBitmap(int hdc)
        {
            lock (sync)
            {
                Movie.DrawFrame(currentFrame, hdc, true);
            }
        }

        void Advance()
        {
            int frame;
            lock (sync)
            {
                if (movie == null || timer == null)
                {
                    return;
                }
                if (currentFrame + 1 < movie.Frames.Count)
                {
                    frame = ++currentFrame;
                }
                else if (Looped)
                {
                    frame = currentFrame = 0;
                }
                else
                {
                    timer.Dispose();
                    timer = null;
                    return;
                }
            }
            OnCurrentFrameChanged?.Invoke(frame);
        }

        void StopTimer()
        {
            lock (sync)
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
