using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using ElbeLia;
using ElbeLia.Publish;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Stubs.ThreeSixty;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.DesktopService;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Publishing;
using ReachTargetContext = Zaldaren.Design.Publish.ReachThreeSixty.TargetContext;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The publish dialog's Review 360 and Reach 360 targets, as the program's publish targets make
    /// them and the publish command initializes them, over the started desktop service and the 360
    /// stand-in. Under Mono the whole publish stops before them, at the prompt scene's text
    /// (PublishWorker.cs:113), so each target's step after the folder is written is called as
    /// TargetContext.DoPublish calls it, on a written page.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ThreeSixtyPublishTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture service;
        private readonly ProductContainerFixture fixture;

        public ThreeSixtyPublishTests(StandInServiceFixture service, ProductContainerFixture fixture)
        {
            this.service = service;
            this.fixture = fixture;
        }

        // Review 360 and Reach 360 are offered to a subscribed account only (the stand-in's accounts
        // have none): the tests begin behind that check, with the toggles a subscribed session gives.
        private sealed class Subscription : Zaldaren.ThreeSixty.Model.IServiceToggles
        {
            public Subscription(bool reach) => IsReachEnabled = reach;

            public bool IsTeamSlidesEnabled => false;
            public bool IsTeamMediaEnabled => false;
            public bool IsPublishToReviewEnabled => true;
            public bool IsReachEnabled { get; }
            public bool IsRiseEnabled => false;
            public bool IsTextToSpeechEnabled => false;
        }

        // The written files go up zipped, with the thumbnail, as a new review item of the title given.
        [Fact]
        public Task AStoryPublishedToReview360IsUploadedAsANewReviewItem() =>
            WithPublishTargets(async (scope, factory, file, targets) =>
            {
                var target = targets.Targets.OfType<ReviewTargetContext>().Single();
                await target.InitializeAsync(file.Story, targets, factory.ReviewItemFactory, factory.Connection,
                    scope.Resolve<JoinableTaskFactory>(), scope.Resolve<IProjectProvider>());
                var online = Assert.IsAssignableFrom<IOnlineTargetContext>(((IFactory)target).TargetContext);
                online.NewReviewItem.RadioButton.Checked = true;
                online.NewReviewItem.TextBox.Text = "Fire Safety review";

                var args = Publish(target, file);

                Assert.True(args.Success, args.FailureException?.ToString());
                Assert.Contains(string.Format(Zaldaren.Design.Properties.Resources.WasPublishedToLandaraFormat, "Fire Safety review"), args.SuccessDescription);
                AssertHoldsThePage(service.StandIn.GetReviewPackage("Fire Safety review"));
            });

        // The first publish makes a course of the project, the next a new version of it; each
        // package is uploaded to its version's address and the version marked uploaded. (Under Mono
        // the Reach page does not load, at its course options' WPF date picker host,
        // CourseOptionsControl.Designer.cs:30: the target is added as the targets add it, without
        // its page.)
        [Fact]
        public Task AStoryPublishedToReach360TwiceIsUploadedAsACourseAndItsNewVersion() =>
            WithPublishTargets(async (scope, factory, file, targets) =>
            {
                var target = (ReachTargetContext)typeof(Zaldaren.Design.Publish.PublishTargets)
                    .GetMethod("AddTarget", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(string), typeof(string), typeof(Type), typeof(Type) }, null)
                    .Invoke(targets, new object[] { "TabReach360Icon.png", "Reach 360", "Reach 360", null, typeof(ReachTargetContext) });
                await target.InitializeAsync(file.Story, targets, new Zaldaren.Design.ReachThreeSixty.ReachPublisher(factory.ReachFactory.Publisher, scope.Resolve<Serilog.ILogger>()),
                    new Subscription(reach: true), factory.Connection);
                Assert.Null(target.LastVersion);

                Assert.True(Publish(target, file).Success);
                var first = target.LastVersion;
                Assert.True(Publish(target, file).Success);

                Assert.Equal(first.CourseId, target.LastVersion.CourseId);
                Assert.NotEqual(first.VersionId, target.LastVersion.VersionId);
                AssertHoldsThePage(service.StandIn.GetUpload(ThreeSixtyStandIn.CoursePackageKey(target.LastVersion.VersionId)));
            });

        private static PublishArgs Publish(Zaldaren.Design.Publish.TargetContext target, StoryFile file)
        {
            var output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var folder = Path.Combine(output, file.Story.OutputFolderName);
                Directory.CreateDirectory(folder);
                var page = Path.Combine(folder, "story.html");
                File.WriteAllText(page, "<html></html>");
                var args = new PublishArgs { OutputFolder = output, Files = new List<string> { page }, PrimaryLanguage = file.Story.Languages.PrimaryLanguage };
                args.Languages = new[] { args.PrimaryLanguage };
                args.Success = (bool)typeof(Zaldaren.Design.Publish.TargetContext).GetMethod("PerformPostProcessing", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(target, new object[] { new Zaldaren.Progress.NullProgressProvider<PublishProgressSectionId>(), null, args });
                return args;
            }
            finally
            {
                Directory.Delete(output, true);
            }
        }

        private static void AssertHoldsThePage(byte[] package)
        {
            Assert.NotNull(package);
            using (var zip = new ZipArchive(new MemoryStream(package)))
            {
                Assert.Contains("story.html", zip.Entries.Select(entry => entry.FullName));
            }
        }

        private async Task WithPublishTargets(Func<ILifetimeScope, Zaldaren.ThreeSixty.Model.IFactory, StoryFile, exPublishTargets, Task> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // The program's modules and the 360 client in one scope, as in the program's one container.
            using (var scope = await service.Service.BeginClientScopeAsync(fixture.Container, b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                // As 033's module registers it.
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var file = new StoryFile();
                try
                {
                    var factory = scope.Resolve<Zaldaren.ThreeSixty.Model.IFactory>();
                    Assert.Equal(Zaldaren.ThreeSixty.Model.ConnectionResult.Success, factory.Connect());
                    await factory.SignIn.ExchangeCodeAsync(service.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                    Zaldaren.Design.Instances.ClassFactory = new exClassFactory();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    // The publish dialog's targets as ExPublishTargetsFactory.Create makes them, without its publish gate.
                    using (var targets = new exPublishTargets(file.Story, new Subscription(reach: false), null))
                    {
                        targets.Initialize();
                        await test(scope, factory, file, targets);
                    }
                }
                finally
                {
                    file.Close();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
