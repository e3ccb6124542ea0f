using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class ScreenRecorderTests
    {
        [Fact]
        public async Task RecordingStartedMarkedAndStoppedWritesTheMovieAndItsSound()
        {
            var recorder = CaptureAdapter.Connect<IScreenRecorderApi>(ConnectionType.Recorder, out var stream);
            using (stream)
            {
                var closed = new TaskCompletionSource<bool>();
                int progress = 0;
                recorder.OnCloseOutputFile += (_, __) => closed.TrySetResult(true);
                recorder.CloseOutputFileProgress += (_, e) => progress = Math.Max(progress, e.Current);
                var settings = new ScreenRecorderSettings { RecordMicrophone = true, VistaMicrophoneID = 0 };

                await recorder.StartAsync(CaptureAdapter.Screen, settings, CaptureAdapter.Screen);
                int first = await recorder.InsertMarkerAsync("FirstFrame");
                await Task.Delay(200);
                int last = await recorder.InsertMarkerAsync("LastFrame");
                await recorder.StopAsync();
                var movie = await recorder.GetFilenameAsync();

                Assert.Equal(first + 1, last);
                Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(10000)));
                Assert.True(progress > 0);
                Assert.Equal(".fbr", Path.GetExtension(movie));
                Assert.True(new FileInfo(movie).Length > 0);
                // The sound is kept beside the movie, a wave file of more than its 44-byte header.
                Assert.True(new FileInfo(Path.ChangeExtension(movie, ".tmp")).Length > 44);
                File.Delete(movie);
                File.Delete(Path.ChangeExtension(movie, ".wav"));
                File.Delete(Path.ChangeExtension(movie, ".tmp"));
            }
        }
    }
}
