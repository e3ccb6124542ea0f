/*
 * Wraps an FBPlayer so async callers can load a recording, play it, seek, pause and mute it, with
 * each public method switching to the main thread through the JoinableTaskFactory and then taking
 * a lock. Each frame change the player reports is moved onto the hidden form's thread. There it is
 * copied into a memory-mapped bitmap while holding a named mutex, and then raised as
 * OnCurrentFrameChanged. TryLoadFileAsync unloads any previous file and loads the new one, then
 * configures the player, allocates a bitmap sized to the movie and draws the first frame.
 * UnloadFileAsync frees that bitmap again. The mutex is only ever opened by instanceName, never
 * created, so it must already exist before the first load or draw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Capture.Model;
using BBFlashBackPlayer;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Adapter
{
    internal sealed class ScreenRecordingPlayback : IScreenRecordingPlayback, IDisposable
    {
        /// <summary>
        /// Serializes player, bitmap and file access between the async methods and the frame
        /// callback; Monitor is reentrant, so the nested lock when TryLoadFileAsync draws the first
        /// frame does not deadlock.
        /// </summary>
        private readonly object guard = new object();
        private readonly string instanceName;
        private readonly Form hidden;
        private readonly JoinableTaskFactory jtf;
        private readonly FBPlayer player;

        /// <summary>
        /// Opened on first use by TryInitMutex; bitmap allocation, drawing and disposal all run
        /// inside Connection.Protected with it.
        /// </summary>
        private System.Threading.Mutex mutex;
        private ScreenRecordingFile file;
        /// <summary>
        /// Null while no file is loaded, which makes BlitCurrentFrame skip the drawing but still
        /// raise the event.
        /// </summary>
        private MemoryMappedBitmap bitmap;

        public event EventHandler<int> OnCurrentFrameChanged;

        /// <summary>
        /// Builds the player on the calling thread, whose hidden form later takes the frames the
        /// player reports from other threads.
        /// </summary>
        public ScreenRecordingPlayback(string instanceName, JoinableTaskFactory jtf)
        {
            this.instanceName = instanceName;
            this.jtf = jtf;
            this.hidden = new Form();
            // The handle is made here, so InvokeRequired tells the player's timer threads apart.
            _ = this.hidden.Handle;
            this.player = new FBPlayerClass();
            // The player may report frames from its own threads, so the handler goes through
            // BlitCurrentFrame's thread check.
            this.player.OnCurrentFrameChanged += Player_OnCurrentFrameChanged;
            FloatingPointUnit.Reset();
        }

        /// <summary>
        /// Mutex.OpenExisting throws if no mutex has that name; the field then stays null and the
        /// next call tries again.
        /// </summary>
        private void TryInitMutex()
        {
            if (mutex == null)
            {
                mutex = System.Threading.Mutex.OpenExisting(instanceName);
            }
        }

        /// <summary>
        /// Called off the form's thread, it queues itself with BeginInvoke and returns at once, so
        /// the copy and the event happen later on the form's thread.
        /// </summary>
        private void BlitCurrentFrame(int frame)
        {
            if (this.hidden.InvokeRequired)
            {
                // BeginInvoke does not wait, and the frame number is captured by the lambda, so
                // the queued call reports the frame seen at the time.
                this.hidden.BeginInvoke(new Action(() => this.BlitCurrentFrame(frame)));
                return;
            }

            lock (guard)
            {
                TryInitMutex();
                Connection.Protected(this.mutex, () =>
                {
                    if (this.bitmap == null)
                    {
                        return;
                    }

                    using (var bm = this.bitmap.GetBitmap())
                    {
                        using (var graphics = Graphics.FromImage(bm))
                        {
                            // The device context must be released before the Graphics object is
                            // disposed; the finally block does this even if the copy throws.
                            var hdc = graphics.GetHdc();
                            try
                            {
                                this.player.CopyCurrentFrameBitmap(hdc.ToInt32());
                                FloatingPointUnit.Reset();
                            }
                            finally
                            {
                                graphics.ReleaseHdc(hdc);
                            }
                        }
                    }
                });
            }

            // Raised after the lock is left, so handlers run without holding guard.
            OnCurrentFrameChanged?.Invoke(this, frame);
        }

        private void Player_OnCurrentFrameChanged(int frame)
        {
            FloatingPointUnit.Reset();
            this.BlitCurrentFrame(frame);
        }

        public Task<string> GetInstanceNameAsync()
        {
            return Task.FromResult(this.instanceName);
        }

        /// <summary>
        /// Returns null when the player cannot load the file; file and bitmap are then null because
        /// of the unload done first.
        /// </summary>
        public async Task<ScreenRecordingFile> TryLoadFileAsync(string filename)
        {
            // UnloadFileAsync takes and releases guard on its own, so it must run before this
            // method's lock is taken.
            await UnloadFileAsync();

            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                // load the file
                this.player.Filename = filename;
                this.player.LoadFile();

                // if we couldn't load the file, exit
                if (!this.player.IsMovieLoaded)
                {
                    FloatingPointUnit.Reset();
                    return null;
                }

                // configure the player
                this.player.Smoothing = true;
                this.player.Looped = false;
                this.player.DisableFullScreenDblClick = true;
                this.player.UnpauseByClick = false;
                this.player.Zoom = 0;

                TryInitMutex();
                Connection.Protected(this.mutex, () =>
                {
                    // allocate a new bitmap
                    this.bitmap?.Dispose();
                    // Any earlier bitmap is disposed first, so only one mapped bitmap exists at a
                    // time.
                    this.bitmap = new MemoryMappedBitmap(
                        this.player.MovieWidth,
                        this.player.MovieHeight,
                        PixelFormat.Format32bppArgb);
                });

                // populate the properties of the file object
                this.file = new ScreenRecordingFile
                {
                    Filename = filename,
                    FrameCount = this.player.Frames,
                    FramesPerSecond = this.player.FramesPerSec,
                    Length = this.player.Length,
                    Width = this.player.MovieWidth,
                    Height = this.player.MovieHeight,
                    BitmapHandle = this.bitmap.Handle,
                };

                // show the first frame
                BlitCurrentFrame(this.player.CurrentFrame);

                FloatingPointUnit.Reset();
                return this.file;
            }
        }

        public async Task PlayAsync()
        {
            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                this.player.Play();
                FloatingPointUnit.Reset();
            }
        }

        public async Task GotoFrameAsync(int frame)
        {
            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                this.player.GotoFrame(frame);
                FloatingPointUnit.Reset();
            }
        }

        /// <summary>
        /// Does nothing if no movie is loaded; otherwise the player is unloaded before the bitmap
        /// it draws into is freed.
        /// </summary>
        public async Task UnloadFileAsync()
        {
            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                // exit if nothing has been loaded
                if (!this.player.IsMovieLoaded)
                {
                    FloatingPointUnit.Reset();
                    return;
                }

                // unload the movie
                this.player.UnloadFile();

                // delete the metadata about the file
                this.file = null;

                FloatingPointUnit.Reset();

                TryInitMutex();
                // The bitmap is freed under the mutex so it cannot vanish during a draw holding
                // the same mutex.
                Connection.Protected(this.mutex, () =>
                {
                    // free the bitmap
                    this.bitmap?.Dispose();
                    this.bitmap = null;
                });
            }
        }

        /// <summary>
        /// These mute and pause accessors follow the same main-thread-then-lock pattern but skip
        /// the floating-point reset.
        /// </summary>
        public async Task<bool> GetMuteSoundAsync()
        {
            await jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                return this.player.MuteSound;
            }
        }

        public async Task SetMuteSoundAsync(bool muteSound)
        {
            await jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                this.player.MuteSound = muteSound;
            }
        }

        public async Task<bool> GetPauseAsync()
        {
            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                return this.player.Pause;
            }
        }

        public async Task SetPauseAsync(bool isPaused)
        {
            await this.jtf.SwitchToMainThreadAsync();

            lock (guard)
            {
                this.player.Pause = isPaused;
            }
        }

        /// <summary>
        /// Blocks until unloading ends, and disposes the mutex only afterwards because unloading
        /// may still use it.
        /// </summary>
        public void Dispose()
        {
            this.jtf.Run(UnloadFileAsync);
            this.mutex?.Dispose();
            this.hidden.Dispose();
            FloatingPointUnit.Reset();
        }
    }
}
