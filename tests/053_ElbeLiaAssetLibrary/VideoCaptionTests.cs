using System;
using System.IO;
using System.Linq;
using ElbeLia;
using ElbeLia.AssetLibrary.Internal;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Doubles.IO;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Design;

namespace Zaldaren.Tests.AssetLibrary
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class VideoCaptionTests
    {
        private readonly ProductContainerFixture fixture;

        public VideoCaptionTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A video of the project's media, shown as a row of the media library, gets captions
        // imported from a WebVTT file as the add-captions command imports them (the file made a
        // captions asset of the project); the video asset then holds them, the library row counts
        // them, and their cues read back from the video.
        [Fact]
        public void CaptionsImportedFromAWebVttFileAreReadBackFromTheVideo()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var folder = Path.Combine(Path.GetTempPath(), "video-captions-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var project = ProjectProvider.Current;

                    // As the video import makes the asset of an inserted file.
                    var movie = Path.Combine(folder, "intro.mp4");
                    File.WriteAllBytes(movie, new byte[64]);
                    var video = project.Assets.CreateVideoAsset(new VideoImportAsset { InputFilePath = movie });
                    var row = new AssetLibraryItem(AssetLibraryItemType.Video, new IAsset[] { video });
                    Assert.Equal(0, row.MixedClosedCaptionsCount);

                    var captionsFile = Path.Combine(folder, "intro-captions.vtt");
                    File.WriteAllText(captionsFile, "WEBVTT\n\n00:00:00.000 --> 00:00:01.500\nWelcome to the course\n\n00:00:01.500 --> 00:00:03.000\nLet's begin\n");
                    var service = new ClosedCaptionsFileService(project, new PathWrapper(), new FileSystemWrapper());
                    Assert.True(service.IsValidClosedCaptionsFile(captionsFile));
                    ((IMutableMediaAsset)video).ClosedCaptionsAsset = service.CreateClosedCaptionsAsset(captionsFile);

                    Assert.True(video.HasClosedCaptions);
                    Assert.Equal(1, row.MixedClosedCaptionsCount);
                    var captions = project.Assets.FindAsset(video.ClosedCaptionsAssetGuid);
                    Assert.Same(captions, video.GetClosedCaptionsForAsset());
                    Assert.Equal(new[] { "Welcome to the course", "Let's begin" }, ClosedCaptionsAssetHelper.GetCaptionStrings(captions));
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
