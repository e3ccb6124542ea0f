using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia;
using ElbeLia.TeamSlides;
using Xunit;
using Zaldaren.ComponentModel;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Tests.AuthoringStart
{
    public sealed class TeamSlidesPackagingTests
    {
        // Publishing to team slides: the saved project is zipped as a .teamslides package, and the
        // template's metadata names the package and the included slides as the manifest reads them back.
        [Fact]
        public async Task TheSavedProjectIsZippedAndItsMetadataReadsBackAsATeamProject()
        {
            var saveProgress = new SaveProgress();
            var saver = new Saver(saveProgress);
            var packager = new TeamSlidesPackager(saver, saveProgress, new Zaldaren.Doubles.IO.ZipFileWrapper(), new PathHelperService());
            var reported = new List<double>();

            var zipPath = await packager.PackageSelectedSlidesAsync(new Recorder(reported), null, CancellationToken.None);
            try
            {
                Assert.Equal(ProjectSaveType.SelectedSlides, saver.SaveType);
                Assert.Equal(new[] { 0d, 0.5, 1d }, reported);
                // The folder the project was saved to is gone; the package holds the saved file.
                Assert.False(Directory.Exists(Path.GetDirectoryName(saver.FilePath)));
                using (var zip = ZipFile.OpenRead(zipPath))
                {
                    var entry = Assert.Single(zip.Entries);
                    Assert.EndsWith(".teamslides", entry.FullName);
                    using var reader = new StreamReader(entry.Open());
                    Assert.Equal("story", reader.ReadToEnd());
                }

                var serializer = new RubyCaseJsonConvertSerializer();
                var slideId = Guid.NewGuid().ToString();
                var json = new TeamSlidesSerializer(serializer).SerializeMetadata(new Metadata(), new[] { new Slide(slideId, "Welcome") },
                    "uploads/key", FileChecksumCalculator.GetChecksum(zipPath), "source-1", "Onboarding", "f1");

                var template = serializer.Deserialize<TeamTemplate>(json);
                Assert.Equal(("Onboarding", "f1", "source-1", "About the course", 720), (template.Name, template.FolderId, template.SourceId, template.Description, template.Height));
                Assert.Equal((slideId, "Welcome"), (template.Slides.Single().SourceId, template.Slides.Single().Name));
                var fields = serializer.Deserialize<Dictionary<string, object>>(json);
                Assert.Equal("uploads/key", fields["package_key"]);
                Assert.Equal(FileChecksumCalculator.GetChecksum(zipPath), fields["package_checksum"]);
            }
            finally
            {
                File.Delete(zipPath);
            }
        }

        private sealed class Saver(SaveProgress progress) : ITeamSlidesProjectSaver
        {
            public string FilePath { get; private set; }

            public ProjectSaveType SaveType { get; private set; }

            public void Save(string filePath, ProjectSaveType saveType)
            {
                (FilePath, SaveType) = (filePath, saveType);
                progress.Raise(1, 2);
                File.WriteAllText(filePath, "story");
            }
        }

        private sealed class SaveProgress : IProjectSaveProgress
        {
            public event ProgressEventHandler Progress;

            public void Raise(int current, int upperBound) =>
                Progress?.Invoke(this, new Zaldaren.ComponentModel.ProgressEventArgs(null, ProgressOperation.Progress, ProgressSpecified.All, null, upperBound, current));
        }

        private sealed class Recorder(List<double> values) : IProgress<double>
        {
            public void Report(double value) => values.Add(value);
        }

        private sealed class Slide(string id, string name) : ISlideMetadata
        {
            public string Id => id;

            public string Name => name;

            public Image GetThumbnail(int maxSize) => null;
        }

        private sealed class Metadata : IProjectMetadata
        {
            public ICourseIds Id => null;
            public string LocalizationProjectId { get; set; }
            public string Version { get; set; }
            public string Title { get; set; } = "Course";
            public string Description { get; set; } = "About the course";
            public bool SingleLanguageOutput { get; set; }
            public string Keywords { get; set; }
            public Image Thumbnail => null;
            public string ThumbnailFilePath { get; set; }
            public IList<ISceneMetadata> SceneMetadatas { get; } = new List<ISceneMetadata>();
            public ISlideMetadata ThumbnailSlideMetadata { get; set; }
            public IProjectAuthor Author => null;
            public Size Size => new Size(1280, 720);
            public string Duration { get; set; }
            public DateTime DatePublished { get; set; }
            public IReadOnlyCollection<string> LinkedReviewItems => Array.Empty<string>();
            public TimeSpan CalculateDuration() => TimeSpan.Zero;
            public string TitleForLanguage(Zaldaren.Translation.ILanguage language) => Title;
        }
    }
}
