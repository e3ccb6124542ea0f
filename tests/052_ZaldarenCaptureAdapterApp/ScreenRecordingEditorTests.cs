using System.IO;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class ScreenRecordingEditorTests
    {
        [Fact]
        public async Task LoadedRecordingIsTrimmedToItsMarkersAndExported()
        {
            var movie = await CaptureAdapter.RecordAsync(("FirstFrame", 200), ("Pause", 1000), ("Resume", 800), ("LastFrame", 600));
            var flv = Path.ChangeExtension(movie, ".flv");
            var editor = CaptureAdapter.Connect<IScreenRecordingEditor>(ConnectionType.Editor, out var stream);
            using (stream)
            {
                var file = await editor.TryLoadFileAsync(movie);
                int first = await editor.GetFrameFromMarkerAsync(0);
                int pause = await editor.GetFrameFromMarkerAsync(1);
                int resume = await editor.GetFrameFromMarkerAsync(2);
                int last = await editor.GetFrameFromMarkerAsync(3);
                Assert.True(0 < first && first < pause - 8 && pause < resume && resume + 8 < last && last < file.FrameCount);

                await editor.TrimRecordingRangeAsync(new System.Collections.Generic.List<int> { 0, 1, 2, 3 });
                var trimmed = await editor.TryLoadFileAsync(movie);

                // Kept: from the first frame up to the last, less the pause with 8 frames on each side.
                Assert.Equal(last - first - (resume + 8 - (pause - 8)), trimmed.FrameCount);

                int progress = 0;
                editor.ProgressorEventEx += (_, e) => progress = e.Overall;
                await editor.ExportToFLVAsync(flv, 0, trimmed.FrameCount - 1, true, FlvKeyFrameFrequency.EverySecond, 80);
                await editor.CloseAsync();

                Assert.Equal(trimmed.FrameCount, VideoTags(flv));
                Assert.Equal(trimmed.FrameCount, progress);
            }
            File.Delete(movie);
            File.Delete(flv);
        }

        [Fact]
        public async Task FileThatIsNoRecordingLoadsAsNullAndLeavesNoMovieToEdit()
        {
            var notAMovie = Path.GetTempFileName();
            var editor = CaptureAdapter.Connect<IScreenRecordingEditor>(ConnectionType.Editor, out var stream);
            using (stream)
            {
                Assert.Null(await editor.TryLoadFileAsync(notAMovie));
                var error = await Assert.ThrowsAsync<StreamJsonRpc.RemoteInvocationException>(() => editor.SaveAsync());
                Assert.Contains("TryLoadFileAsync", error.Message);
            }
            File.Delete(notAMovie);
        }

        static int VideoTags(string flv)
        {
            var bytes = File.ReadAllBytes(flv);
            Assert.Equal("FLV", System.Text.Encoding.ASCII.GetString(bytes, 0, 3));
            int count = 0;
            for (int offset = 13; offset + 11 <= bytes.Length; offset += 11 + Size(bytes, offset + 1) + 4)
            {
                if (bytes[offset] == 9)
                {
                    count++;
                }
            }
            return count;
        }

        static int Size(byte[] bytes, int offset) => (bytes[offset] << 16) | (bytes[offset + 1] << 8) | bytes[offset + 2];
    }
}
