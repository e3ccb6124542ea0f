using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.Tests.CloudProjects
{
    /// <summary>
    /// The cloud projects' sync as its module registers it: a project created, saved (staged,
    /// committed, pushed in the background), its local copy released, then opened again by
    /// rebuilding the file from what the cloud holds.
    /// </summary>
    public sealed class CloudProjectSyncTests : IDisposable
    {
        private readonly string userId = "user-" + Guid.NewGuid().ToString("N");
        private readonly Cloud cloud = new Cloud();
        private readonly SessionSource sessions = new SessionSource();
        private readonly IContainer container;

        public CloudProjectSyncTests()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new Zaldaren.CloudProjects.Module());
            builder.RegisterInstance(cloud).As<ICloudManager>();
            builder.RegisterInstance(new JoinableTaskContext().Factory);
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(sessions).As<IObservable<ISession>>();
            container = builder.Build();
        }

        public void Dispose()
        {
            container.Dispose();
            var account = Path.GetDirectoryName(CloudProjectPaths.GetManagedFileDirectory(CloudProjectPaths.GetAccountKey(userId)));
            if (Directory.Exists(account))
            {
                Directory.Delete(account, true);
            }
        }

        [Fact]
        public async Task ASavedProjectIsPushedAndItsFileRebuiltFromTheCloud()
        {
            var sync = container.Resolve<ICloudProjectSync>();
            sessions.SignIn(userId);
            var notices = new BlockingCollection<CloudProjectNotice>();
            sync.NoticeRaised += (_, e) => notices.Add(e.Value);

            var created = await sync.CreateProjectAsync("Course", CancellationToken.None);
            var parts = WritePackage(created.FilePath);
            var ticket = await sync.StageSaveAsync(created.FilePath, null, "Course", null, null, CancellationToken.None);
            await sync.CommitSaveAsync(created.FilePath, ticket.StageId);

            Assert.True(notices.TryTake(out var notice, 30000));
            Assert.Equal((CloudProjectNoticeKind.FirstSyncReady, userId), (notice.Kind, notice.OwnerUserId));
            Assert.Equal(CloudProjectLocalCopyRelease.Deleted, await sync.ReleaseLocalCopyAsync(created.FilePath, false, CancellationToken.None));
            Assert.False(File.Exists(created.FilePath));

            var opened = await sync.OpenProjectAsync(created.ProjectId, null, CancellationToken.None);

            Assert.Equal(CloudProjectOpenOutcome.Rebuilt, opened.Outcome);
            Assert.Equal(parts, ReadParts(opened.FilePath));
            Assert.Equal(CloudProjectOpenOutcome.UpToDate, (await sync.OpenProjectAsync(created.ProjectId, null, CancellationToken.None)).Outcome);
        }

        [Fact]
        public async Task WithNoOneSignedInNothingIsCreatedOrOpened()
        {
            var sync = container.Resolve<ICloudProjectSync>();

            Assert.Equal(CloudProjectSaveStatus.NotSignedIn, (await sync.CreateProjectAsync("Course", CancellationToken.None)).Status);
            Assert.Equal(CloudProjectOpenOutcome.NotSignedIn, (await sync.OpenProjectAsync("project", null, CancellationToken.None)).Outcome);
            Assert.Empty(cloud.Projects);
        }

        [Fact]
        public async Task AnUnsyncedLocalCopyIsKeptUnlessTheUserConfirmsItIsTheOnlyOne()
        {
            var sync = container.Resolve<ICloudProjectSync>();
            sessions.SignIn(userId);
            var created = await sync.CreateProjectAsync("Course", CancellationToken.None);
            WritePackage(created.FilePath);

            Assert.Equal(CloudProjectLocalCopyRelease.NotInCloud, await sync.ReleaseLocalCopyAsync(created.FilePath, false, CancellationToken.None));
            Assert.True(File.Exists(created.FilePath));
            Assert.Equal(CloudProjectLocalCopyRelease.Deleted, await sync.ReleaseLocalCopyAsync(created.FilePath, true, CancellationToken.None));
        }

        internal static Dictionary<string, string> WritePackage(string path)
        {
            var parts = new Dictionary<string, string>
            {
                ["/story/media/image.png"] = new string('x', 3000),
                ["/story/slides/slide1.xml"] = "<slide>one</slide>",
            };
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var package = System.IO.Packaging.Package.Open(path, FileMode.Create))
            {
                foreach (var part in parts)
                {
                    var bytes = Encoding.UTF8.GetBytes(part.Value);
                    using (var stream = package.CreatePart(new Uri(part.Key, UriKind.Relative), "application/octet-stream", CompressionOption.Normal).GetStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }

            return parts;
        }

        internal static Dictionary<string, string> ReadParts(string path)
        {
            using (var package = System.IO.Packaging.Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                return package.GetParts().ToDictionary(part => part.Uri.ToString(), part =>
                {
                    using (var reader = new StreamReader(part.GetStream()))
                    {
                        return reader.ReadToEnd();
                    }
                });
            }
        }

        internal sealed class SessionSource : IObservable<ISession>
        {
            private readonly List<IObserver<ISession>> observers = new List<IObserver<ISession>>();
            private ISession current;

            /// <summary>Like the service's session observable, a new subscriber gets the latest session.</summary>
            public IDisposable Subscribe(IObserver<ISession> observer)
            {
                observers.Add(observer);
                if (current != null)
                {
                    observer.OnNext(current);
                }

                return new Unsubscriber(() => observers.Remove(observer));
            }

            public void SignIn(string userId)
            {
                var session = current = new RpcSession(userId + "@example.com", userId, "machine", null, default, null, default, default, default, false, false, false, false, false, false, false, null, null, null);
                foreach (var observer in observers.ToList())
                {
                    observer.OnNext(session);
                }
            }

            private sealed class Unsubscriber : IDisposable
            {
                private readonly Action dispose;

                public Unsubscriber(Action dispose) => this.dispose = dispose;

                public void Dispose() => dispose();
            }
        }

        /// <summary>The cloud project store the service talks to, kept in memory.</summary>
        internal sealed class Cloud : ICloudManager
        {
            private readonly ConcurrentDictionary<string, byte[]> blobs = new ConcurrentDictionary<string, byte[]>();

            public ConcurrentDictionary<string, (string Etag, CloudProjectManifest Manifest)> Projects { get; } = new ConcurrentDictionary<string, (string, CloudProjectManifest)>();

            public Task<CloudManagerProject> CreateProjectAsync(string title, CancellationToken cancellationToken)
            {
                var id = Guid.NewGuid().ToString("N");
                Projects[id] = (null, null);
                return Task.FromResult(new CloudManagerProject { ProjectId = id, Title = title });
            }

            public Task<bool> DeleteProjectAsync(string projectId, CancellationToken cancellationToken) => Task.FromResult(Projects.TryRemove(projectId, out _));

            public Task<BlobCheckResult> CheckBlobsAsync(string projectId, IReadOnlyList<BlobDescriptor> blobDescriptors, CancellationToken cancellationToken)
            {
                var result = new BlobCheckResult();
                result.MissingBlobs.AddRange(blobDescriptors.Where(blob => !blobs.ContainsKey(blob.Sha256)).Select(blob => new BlobUploadTarget
                {
                    Sha256 = blob.Sha256,
                    Kind = BlobUploadKind.Single,
                    Url = blob.Sha256,
                    ExpiresAt = DateTimeOffset.UtcNow.AddHours(1),
                }));
                return Task.FromResult(result);
            }

            public Task<string> UploadBlobAsync(string presignedUrl, IReadOnlyDictionary<string, string> headers, string localFilePath, long offset, long length, IProgress<int> progress, CancellationToken cancellationToken)
            {
                blobs[presignedUrl] = File.ReadAllBytes(localFilePath).Skip((int)offset).Take((int)length).ToArray();
                return Task.FromResult("etag");
            }

            public Task<BlobPartUrlPage> GetPartUrlsAsync(string projectId, string sha256, string uploadId, int fromPartNumber, CancellationToken cancellationToken) => throw new NotSupportedException();

            public Task CommitBlobAsync(string projectId, string sha256, string uploadId, IReadOnlyList<BlobUploadedPart> parts, long length, CancellationToken cancellationToken) => Task.CompletedTask;

            public Task<ManifestPutResult> PutManifestAsync(string projectId, string etag, CloudProjectManifest manifest, CancellationToken cancellationToken)
            {
                var current = Projects[projectId];
                if (current.Etag != etag)
                {
                    return Task.FromResult<ManifestPutResult>(new ManifestPutResult.Conflicted(current.Etag, current.Manifest));
                }

                var newEtag = Guid.NewGuid().ToString("N");
                Projects[projectId] = (newEtag, manifest);
                return Task.FromResult<ManifestPutResult>(new ManifestPutResult.Succeeded(newEtag));
            }

            public Task<CloudProjectLookup> GetProjectAsync(string projectId, CancellationToken cancellationToken) =>
                Task.FromResult<CloudProjectLookup>(Projects.TryGetValue(projectId, out var project) && project.Manifest != null
                    ? new CloudProjectLookup.Found(project.Etag, project.Manifest)
                    : new CloudProjectLookup.NotFound());

            public Task<IReadOnlyDictionary<string, BlobDownloadUrl>> GetDownloadUrlsAsync(string projectId, IReadOnlyList<string> hashes, CancellationToken cancellationToken) =>
                Task.FromResult<IReadOnlyDictionary<string, BlobDownloadUrl>>(hashes.Where(blobs.ContainsKey).ToDictionary(hash => hash, hash => new BlobDownloadUrl { Url = hash, ExpiresAt = DateTimeOffset.UtcNow.AddHours(1) }));

            public Task DownloadBlobAsync(string presignedUrl, string destinationFilePath, IProgress<int> progress, CancellationToken cancellationToken)
            {
                File.WriteAllBytes(destinationFilePath, blobs[presignedUrl]);
                return Task.CompletedTask;
            }
        }
    }
}
