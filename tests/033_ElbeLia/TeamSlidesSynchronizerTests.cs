using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.TeamSlides;
using Xunit;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Service = Zaldaren.ThreeSixty.Core.Internal;

namespace Zaldaren.Tests.AuthoringStart
{
    public sealed class TeamSlidesSynchronizerTests
    {
        [Fact]
        public async Task ReadsTheServiceManifestAndKeepsItWhenOnlyTheVersionComesBack()
        {
            var serializer = new RubyCaseJsonConvertSerializer();
            var template = new Service.TeamTemplate(new Service.TeamProfile { FirstName = "Ada", LastName = "Lovelace" })
            {
                Id = "t1", Name = "Onboarding", PublishedAt = DateTimeOffset.UtcNow, Package = new Service.Package { FileSize = 2048, Md5Checksum = "0", Url = new Uri("https://files.example/t1.zip") },
                SourceId = Guid.NewGuid().ToString(), UserId = "u1", FolderId = "f1", Description = "", Width = 1280, Height = 720,
                Thumbnail = new Service.Package { Md5Checksum = "0", Url = new Uri("https://files.example/t1.png") }, Archived = false,
                Slides = new List<Service.TeamSlide> { new() { Id = "s1", SourceId = Guid.NewGuid().ToString(), Name = "Welcome", SearchText = "welcome", Thumbnail = new Service.Package { Md5Checksum = "0", Url = new Uri("https://files.example/s1.png") } } },
            };
            // What the desktop service's team slides synchronization answers: the whole manifest,
            // then, asked with the version already held, only that version.
            var teamSlides = new AnsweringTeamSlides(
                serializer.Serialize(new Service.TeamSlidesManifest("v1", new[] { new Service.TeamFolder { Id = "f1", Name = "Sales" } }, new[] { template })),
                serializer.Serialize(new Service.TeamSlidesManifest("v1")));
            var synchronizer = new TeamSlidesSynchronizer(teamSlides, serializer);

            var manifest = await synchronizer.SynchronizeAsync();
            var again = await synchronizer.SynchronizeAsync();

            Assert.Equal(new string[] { null, "v1" }, teamSlides.VersionsAsked);
            Assert.Same(manifest, again);
            Assert.Equal("Sales", manifest.Folders.Single().Name);
            var received = manifest.Templates.Single();
            Assert.Equal(("f1", "Ada Lovelace", 2048UL, 720), (received.FolderId, received.AuthorName, received.FileSizeBytes, received.Size.Height));
            Assert.Equal("Welcome", received.Slides.Single().Name);
            Assert.Same(received, Zaldaren.ContentLibrary.ViewModel.TeamSlides.TeamSlidesManifestExtensions.GetTemplate(manifest, "s1"));
        }

        private sealed class AnsweringTeamSlides(params string[] answers) : ITeamSlides
        {
            private int next;

            public List<string> VersionsAsked { get; } = new();

            public Task<string> SynchronizeAsync(string currentVersion)
            {
                VersionsAsked.Add(currentVersion);
                return Task.FromResult(answers[next++]);
            }

            public Task<string> CreateFolderAsync(string folderName) => throw new NotSupportedException();
            public Task<string> RenameFolderAsync(string folderId, string newFolderName) => throw new NotSupportedException();
            public Task<string> DeleteFolderAsync(string folderId) => throw new NotSupportedException();
            public Task<string> CreateTemplateAsync(string templateJson) => throw new NotSupportedException();
            public Task<string> MoveTemplateAsync(string templateId, string folderId) => throw new NotSupportedException();
            public Task<string> RenameTemplateAsync(string templateId, string newTemplateName) => throw new NotSupportedException();
            public Task<string> ArchiveTemplateAsync(string templateId) => throw new NotSupportedException();
            public Task<string> DeleteTemplateAsync(string templateId) => throw new NotSupportedException();
            public Task<bool> IsTemplateDownloadedAsync(string templateId) => throw new NotSupportedException();
            public Task<bool> DownloadTemplateAsync(string templateId, IProgress<int> progress, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<string> GetTemplateFilePathAsync(string templateId) => throw new NotSupportedException();
            public Task<string> UploadPackageAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<string> RenderAsync(string itemId) => throw new NotSupportedException();
            public Task<GlobalFilesResponse> GetGlobalFilesAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<string> DownloadGlobalFileAsync(string fileId, IProgress<int> progress, CancellationToken cancellationToken) => throw new NotSupportedException();
        }
    }
}
