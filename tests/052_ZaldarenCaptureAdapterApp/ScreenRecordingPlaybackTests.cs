using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Nerdbank.Streams;
using StreamJsonRpc;
using Xunit;
using Zaldaren.Capture.Adapter;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class ScreenRecordingPlaybackTests
    {
        /// <summary>
        /// The playback adapter shares its frames with the client through a named mutex and named
        /// shared memory, which Mono keeps within one process; so here the adapter is served from a
        /// UI thread of the test process, on a stream pair, as the program serves it on its pipe.
        /// </summary>
        [Fact]
        public async Task LoadsPlaysAndGoesToAFrameInTheSharedBitmap()
        {
            var movie = await CaptureAdapter.RecordAsync(("FirstFrame", 200));
            var instanceName = Connection.NewInstanceName(ConnectionType.Playback);
            using var mutex = new Mutex(false, instanceName);
            using var ui = new UiThread();
            var streams = FullDuplexStream.CreatePair();
            IScreenRecordingPlayback adapter = null;
            ui.Invoke(() => JsonRpc.Attach(streams.Item1, adapter = ScreenRecordingPlaybackAdapter.New(instanceName, ui.JoinableTaskFactory)));
            var playback = JsonRpc.Attach<IScreenRecordingPlayback>(streams.Item2);
            try
            {
                var frames = new System.Collections.Concurrent.BlockingCollection<int>();
                playback.OnCurrentFrameChanged += (_, frame) => frames.Add(frame);

                var file = await playback.TryLoadFileAsync(movie);
                Assert.Equal(CaptureAdapter.Screen.Size, new Size(file.Width, file.Height));
                Assert.Equal(0, Take(frames));

                await playback.PlayAsync();
                int played;
                do
                {
                    played = Take(frames);
                }
                while (played < file.FrameCount - 1);

                await playback.GotoFrameAsync(1);
                while (Take(frames) != 1)
                {
                }

                // The frame is shared in the bitmap named by the file's handle. Its pixels are not
                // compared: Mono's libgdiplus draws a 32bpp ARGB bitmap over outside memory into a copy
                // of its own, and does not write it back when the Graphics is released.
                using (var shared = new MemoryMappedBitmap(file.BitmapHandle))
                using (var frame = shared.GetBitmap())
                {
                    Assert.Equal(CaptureAdapter.Screen.Size, frame.Size);
                }
            }
            finally
            {
                ((IDisposable)playback).Dispose();
                ui.Invoke(() => adapter?.Dispose());
                File.Delete(movie);
            }
        }

        static int Take(System.Collections.Concurrent.BlockingCollection<int> frames)
        {
            Assert.True(frames.TryTake(out int frame, 10000));
            return frame;
        }

        /// <summary>
        /// The test run's Windows Forms thread (<see cref="WindowsFormsThread"/>), set up as the
        /// program's main thread.
        /// </summary>
        sealed class UiThread : IDisposable
        {
            public JoinableTaskFactory JoinableTaskFactory { get; } =
                new JoinableTaskFactory(new JoinableTaskContext(WindowsFormsThread.Thread, WindowsFormsThread.Context));

            public void Invoke(Action action) => WindowsFormsThread.Context.Send(_ => action(), null);

            public void Dispose()
            {
            }
        }
    }
}
