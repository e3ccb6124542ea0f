using System;
using System.IO;
using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class PublishTests
    {
        private readonly ProductContainerFixture fixture;

        public PublishTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The Publish command's dialog targets, as the command makes them: the publish targets factory
        // from the program's container (with its out-of-credits publish gate and the gate's services),
        // the targets listed by their invariant names, and all of them disposed with the targets.
        [Fact]
        public void ThePublishCommandMakesItsTargetsThroughTheProgramsContainer()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<Zaldaren.Globalization.Module>();
                // As 033's module registers the factory and its uploader (and the engagement window,
                // which the publish command takes).
                b.RegisterType<ElbeLia.Engagement.EngagementWindowLauncher>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ElbeLia.Publish.ExPublishTargetsFactory>().SingleInstance();
                b.RegisterType<ElbeLia.Publish.BackfillSourceContentUploader>().As<Zaldaren.Design.Publish.Tracking.IBackfillSourceContentUploader>().SingleInstance();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));

                    var targets = new ElbeLia.Commands.PublishCommand().CreatePublishTargets();
                    var contexts = targets.Targets.Cast<TargetContext>().ToList();
                    targets.Dispose();

                    Assert.Equal(new[] { "Web", "Video", "Word", "LMS / LRS" }, contexts.Select(t => t.InvariantLanguageName).Where(n => n != "Zaldaren 360" && n != "Reach 360"));
                    Assert.Empty(targets.Targets);
                    Assert.Empty(targets.Actions);
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // A new story published with the publish dialog's web target (its context, as the publish targets
        // set it up) to a folder that is not a full path: refused before anything is written. (A full
        // publish needs the installed player frame and built-in players, which are not here.)
        [Fact]
        public void APublishToARelativeFolderFailsWithoutWriting()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var story = file.Story;

                    PublishArgs args = null;
                    var target = new TargetContext { Project = story, ProjectMetadata = story, PlayerContentProvider = story };
                    target.Publish(null, new PublishArgs { OutputFolder = "relative-publish-folder" }, (sender, e) => args = e);

                    Assert.NotNull(args);
                    Assert.False(args.Success);
                    Assert.True(args.Aborted);
                    Assert.IsType<IOException>(args.FailureException);
                    Assert.False(Directory.Exists("relative-publish-folder"));
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
