using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.FFMpeg;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;

namespace Zaldaren.Tests.Video
{
    // The presets (Small, Medium, Large) are seeded from the library into a folder of the test's own,
    // as the program seeds the user's settings folder. The toolkit's module, in the product container,
    // gives the file environment settings that the presets' class reads first.
    [Collection(ProductContainerCollection.Name)]
    public class ImportAndEditTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vid-" + Path.GetRandomFileName())).FullName;
        private readonly ILifetimeScope scope;

        static ImportAndEditTests()
        {
            IDE.DesignMode = false;
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        public ImportAndEditTests(ProductContainerFixture fixture)
        {
            scope = fixture.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterType<Zaldaren.Windows.Forms.WorkspaceStoreFactory>().AsImplementedInterfaces().SingleInstance();
                builder.RegisterModule(new Zaldaren.Windows.Forms.IntermediateModule(null, null));
            });
            EncodingSettings.UserSettingsPath = Path.Combine(dir, "UserSettings");
            EncodingSettings.CreateInitialUserSettings();
        }

        public void Dispose()
        {
            scope.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ImporterTranscodesAClipWithTheLargePreset()
        {
            var clip = MakeClip("clip.avi");
            var package = EncodingPackage.CreateDefaultEncodingPackage(clip);
            package.OutputFileLocation = Path.Combine(dir, "imported.mp4");
            var importer = new Importer(ExportVideoFormat.H264MP4, package);
            ImportCompleteEventArgs completed = null;
            importer.ImportComplete += (sender, e) => completed = e;

            importer.Import();

            Assert.Equal(0, completed.EncodingResultValue);
            Assert.Equal(EncodingExceptionReason.None, completed.ExceptionReason);
            var result = MediaInfoReader.ReadMediaInfo(package.OutputFileLocation);
            Assert.True(result.VideoStreams.Single().VideoEncodingCodec.H264);
            Assert.InRange(result.Duration.TotalSeconds, 0.8, 1.2);
        }

        // As the editor saves: the preset's encoder with the player's trim and crop.
        [Fact]
        public void TrimAndCropAreAppliedToTheSavedVideo()
        {
            var clip = MakeClip("clip.avi");
            var encoder = Preset("Medium", clip);
            encoder.TimeSlice = new VideoTimeSlice(250, 750);
            encoder.CroppingWindow = new VideoCroppingWindow(new Point(20, 10), new Point(101, 71));

            Assert.Equal(0, Encode(encoder).EncodingResultValue);

            var result = MediaInfoReader.ReadMediaInfo(encoder.OutputFileLocation);
            Assert.Equal(new Size(80, 60), result.VideoStreams.Single().Size);
            Assert.InRange(result.Duration.TotalSeconds, 0.4, 0.6);
        }

        // A trim whose end lies past the clip's end is not refused: the saved video ends with the clip.
        [Fact]
        public void TrimPastTheClipsEndEndsWithTheClip()
        {
            var clip = MakeClip("clip.avi");
            var encoder = Preset("Medium", clip);
            encoder.TimeSlice = new VideoTimeSlice(500, 5000);

            Assert.Equal(0, Encode(encoder).EncodingResultValue);

            Assert.InRange(MediaInfoReader.ReadMediaInfo(encoder.OutputFileLocation).Duration.TotalSeconds, 0.4, 0.6);
        }

        // The constant quality quantizer reaches ffmpeg: a lower quantizer, a larger file.
        [Fact]
        public void TheQualityChoiceChangesTheOutput()
        {
            var clip = MakeClip("clip.avi");
            var sizes = new[] { 27, 5 }.Select(quantizer =>
            {
                var encoder = Preset("Large", clip);
                ((ConstantQualityVideoEncodingMethod)encoder.VideoEncodingMethod).Quantizer = quantizer;
                Assert.Equal(0, Encode(encoder).EncodingResultValue);
                return new FileInfo(encoder.OutputFileLocation).Length;
            }).ToArray();

            Assert.True(sizes[1] > sizes[0], $"{sizes[0]} bytes at quantizer 27, {sizes[1]} at 5");
        }

        // The editor compares the package with the one it opened to know whether there is anything to save.
        [Fact]
        public void AWhiteRestoreChangeCountsAsAnEdit()
        {
            var preset = Path.Combine(EncodingSettings.UserSettingsPath, "Large.xml");
            var opened = (Encoder)Encoder.LoadFromXml(preset);
            var edited = (Encoder)Encoder.LoadFromXml(preset);
            ((LossyVideoEncodingMethod)edited.VideoEncodingMethod).WhiteRestore += 10;

            Assert.False(edited.ContentEquals(opened));
        }

        [Fact]
        public void ABrightnessChangeOfABitRateMethodCountsAsAnEdit()
        {
            var opened = new BitRateVideoEncodingMethod();
            var edited = new BitRateVideoEncodingMethod();
            edited.Brightness += 10;

            Assert.False(edited.ContentEquals(opened));
        }

        private Encoder Preset(string name, string clip)
        {
            var encoder = (Encoder)Encoder.LoadFromXml(Path.Combine(EncodingSettings.UserSettingsPath, name + ".xml"));
            encoder.VideoEncodingFormat = ExportVideoFormat.H264MP4;
            encoder.OutputFileLocation = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".mp4");
            encoder.LoadInputVideo(clip);
            return encoder;
        }

        private static EncodingCompleteEventArgs Encode(Encoder encoder)
        {
            EncodingCompleteEventArgs completed = null;
            using var done = new ManualResetEventSlim();
            encoder.EncodingComplete += (sender, e) => { completed = e; done.Set(); };
            Assert.True(encoder.EncodeASync(true, true));
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            return completed;
        }

        private string MakeClip(string name)
        {
            var clip = Path.Combine(dir, name);
            using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -v quiet -f lavfi -i testsrc=size=160x120:rate=10:duration=1 -f lavfi -i sine=frequency=440:duration=1 -c:v mjpeg -c:a pcm_s16le \"{clip}\"") { UseShellExecute = false }))
                ffmpeg!.WaitForExit();
            return clip;
        }
    }
}
