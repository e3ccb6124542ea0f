using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElbeLia.CloudManager;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Tests.CloudProjects;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The program's side of a save to the cloud (SaveToCloudCommand's steps without the story save,
    /// which needs WPF): the cloud project created for the signed-in account, the package the save
    /// writes staged as the save reports it, the save committed; then the project opened again from
    /// the cloud. The service's cloud project sync is 037's, from behind the subscription check (a
    /// signed-in session), as its own tests run it.
    /// </summary>
    public sealed class SaveToCloudTests : IDisposable
    {
        private readonly string userId = "user-" + Guid.NewGuid().ToString("N");
        private readonly CloudProjectSyncTests.SessionSource sessions = new CloudProjectSyncTests.SessionSource();
        private readonly IContainer container;

        public SaveToCloudTests()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new Zaldaren.CloudProjects.Module());
            builder.RegisterInstance(new CloudProjectSyncTests.Cloud()).As<Zaldaren.ThreeSixty.Api.ICloudManager>();
            builder.RegisterInstance(new JoinableTaskContext().Factory);
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(sessions).As<IObservable<ISession>>();
            // Whether cloud projects are offered (the availability) is not asked on this path.
            builder.Register(c => new CloudProjectSync(c.Resolve<ICloudProjectSync>(), c.Resolve<IObservable<ISession>>(), null, c.Resolve<JoinableTaskFactory>(), c.Resolve<Serilog.ILogger>())).SingleInstance();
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
        public async Task ASavedPackageIsStagedCommittedAndOpenedAgainFromTheCloud()
        {
            var sync = container.Resolve<CloudProjectSync>();
            var service = container.Resolve<ICloudProjectSync>();
            var notices = new BlockingCollection<CloudProjectNotice>();
            service.NoticeRaised += (_, e) => notices.Add(e.Value);
            sessions.SignIn(userId);

            var created = await sync.CreateProjectAsync("Course", CancellationToken.None);
            Assert.Equal(CloudProjectCreateOutcomeKind.Created, created.Kind);

            // As the save does: its package written under a temporary name and reported, then moved to the file.
            var temp = created.FilePath + ".saving";
            var parts = CloudProjectSyncTests.WritePackage(temp);
            Guid? stageId;
            using (var stage = sync.BeginStaging(created.FilePath, created.ProjectId, "Course", null))
            {
                typeof(Zaldaren.Design.ProjectFileBase<Zaldaren.Design.IProject>).GetMethod("OnSavingTempPackage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { temp, created.FilePath });
                File.Copy(temp, created.FilePath, true);
                File.Delete(temp);
                stageId = stage.StageId;
            }

            Assert.NotNull(stageId);
            sync.CommitSave(created.FilePath, stageId);
            Assert.True(notices.TryTake(out var notice, 30000));
            Assert.Equal(CloudProjectNoticeKind.FirstSyncReady, notice.Kind);
            Assert.Equal(CloudProjectLocalCopyRelease.Deleted, await sync.CallServiceAsync((s, token) => s.ReleaseLocalCopyAsync(created.FilePath, false, token), CancellationToken.None));

            var opened = await sync.CallServiceAsync((s, token) => s.OpenProjectAsync(created.ProjectId, null, token), CancellationToken.None);

            Assert.Equal(CloudProjectOpenOutcome.Rebuilt, opened.Outcome);
            Assert.Equal(CloudProjectFileCache.GetProjectFilePath(userId, created.ProjectId), opened.FilePath);
            Assert.Equal(parts, CloudProjectSyncTests.ReadParts(opened.FilePath));
        }
    }
}
