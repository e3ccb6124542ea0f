using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Windows.Forms;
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
        // the targets listed by their invariant names and disposed. Their publish gate before a publish
        // (the dialog's tracking hooks), with the 360 service out of reach: a publish without translation
        // goes on, its tracking being optional (a translated one is stopped: PublishGateTests).
        [Fact]
        public async Task ThePublishCommandsTargetsComeFromTheProgramsContainerWithTheirPublishGate()
        {
            var shown = new List<string>();
            var proxies = new ProxyGenerator();
            await WithProgramScope(b =>
            {
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IPublishTrackingClient>(new Unreachable()));
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IMessageBoxExService>(new Recorded(shown)));
            }, async file =>
            {
                using (var targets = new ElbeLia.Commands.PublishCommand().CreatePublishTargets())
                {
                    var contexts = targets.Targets.Cast<TargetContext>().ToList();
                    Assert.Equal(new[] { "Web", "Video", "Word", "LMS / LRS" }, contexts.Select(t => t.InvariantLanguageName).Where(n => n != "Zaldaren 360" && n != "Reach 360"));
                    var hooks = (IPublishTrackingHooks)targets;
                    var web = contexts.Single(t => t.InvariantLanguageName == "Web");

                    Assert.Equal(PublishGateDecision.Proceed, await hooks.BeforePublishAsync(web, Guid.NewGuid()));
                    Assert.Empty(shown);
                }
            });
        }

        // The Web target, as the Publish command makes it, publishes the languages the publish dialog hands it:
        // with "each language in its own folder" a player per language in a folder named after it, each in its
        // own language; a single chosen translation in that language at the folder's top. Under Mono the first
        // player's writing stops at the prompt scene's text (b), so each case shows its first player.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task APublishWritesEachChosenLanguageInItsLanguage(bool eachInItsOwnFolder)
        {
            await WithWebTarget((story, web, output) =>
            {
                var primary = story.Languages.PrimaryLanguage;
                var french = story.Languages.GetOrAdd("fr-FR");
                web.UI.Languages = eachInItsOwnFolder ? new List<Zaldaren.Translation.ILanguage> { primary, french } : new List<Zaldaren.Translation.ILanguage> { french };
                web.UI.LanguageOutputType = LanguageOutputType.SeparatedIntoIndividualFolders;
                var writers = new RecordedWriters(story);
                PublishArgs published = null;

                // As the publish dialog's Publish button hands the panel's choices on.
                web.Publish(writers, new PublishArgs
                {
                    OutputFolder = output,
                    Languages = web.UI.Languages,
                    PrimaryLanguage = ProjectProvider.Current.Languages.PrimaryLanguage,
                    LanguageOutputType = web.UI.LanguageOutputType,
                }, (sender, e) => published = e);

                var folder = Path.Combine(output, story.OutputFolderName);
                var (written, language, outputType) = Assert.Single(writers.Created);
                Assert.Equal(eachInItsOwnFolder ? Path.Combine(folder, primary.Name) : folder, written);
                Assert.Equal(eachInItsOwnFolder ? primary : french, language);
                Assert.Equal(eachInItsOwnFolder ? LanguageOutputType.SeparatedIntoIndividualFolders : LanguageOutputType.SingleLanguageFolder, outputType);
                Assert.Contains("PlayerPromptCreator.CreateVectorTextObj", published.FailureException.ToString());
            });
        }

        // "Publish all languages in one package" on the Web target: one player, whose launch page holds the
        // languages' titles and the shipped script that applies the browser's (or the default) language.
        [Fact]
        public async Task AWebPublishOfAllLanguagesInOnePackageHasTheirDataAndScriptInItsLaunchPage()
        {
            await WithWebTarget((story, web, output) =>
            {
                var (page, _) = PublishWithLaunchPage(story, web, output, story.Languages.PrimaryLanguage, story.Languages.GetOrAdd("fr-FR"));

                var html = File.ReadAllText(page);
                Assert.Contains("window.globals.localization = ", html);
                Assert.Contains("\"langCode\": \"fr-FR\"", html);
                Assert.Contains(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player", "snippets", "localization.js")), html);
                Assert.DoesNotMatch("__[A-Z0-9_]+__", html);
            });
        }

        // The success page's View on a Web publish opens the course's launch page, not the analytics frame
        // written before it.
        [Fact]
        public async Task ViewOnAWebPublishOpensItsLaunchPage()
        {
            await WithWebTarget((story, web, output) =>
            {
                var (page, files) = PublishWithLaunchPage(story, web, output, story.Languages.PrimaryLanguage);

                Assert.Contains(Path.Combine(Path.GetDirectoryName(page), "analytics-frame.html"), files);
                Assert.Equal(page, web.GetLaunchPage(files));
            });
        }

        /// <summary>
        /// The Web target's publish of the languages the publish dialog hands it, in one package, with its launch page as
        /// PublishWorker writes it once the player is written (in the publish's completion, while its settings stand;
        /// white pages). Under Mono the player's writing stops at the prompt scene's text (b), the page colour at (a).
        /// </summary>
        private static (string Page, IList<string> Files) PublishWithLaunchPage(Story story, TargetContext web, string output, params Zaldaren.Translation.ILanguage[] languages)
        {
            var writers = new RecordedWriters(story);
            (string, IList<string>) published = default;
            web.Publish(writers, new PublishArgs { OutputFolder = output, Languages = languages, PrimaryLanguage = languages[0], LanguageOutputType = LanguageOutputType.CombinedIntoOneFolder }, (sender, e) =>
            {
                Assert.Contains("PlayerPromptCreator.Create", e.FailureException.ToString());
                var writer = Assert.Single(writers.Writers);
                var folder = Path.Combine(output, story.OutputFolderName);
                Html.SaveToFile(writer, folder, "Fire Safety", story.Description, story.PlayerData.NavigationSettings, story.PlayerData.GetLanguages(writer),
                    System.Drawing.Color.White, story.PlayerData.ColorScheme.GetHtmlPagePreloaderColor());
                published = (Path.Combine(folder, new ContentFileNameBuilder(writer).HtmlFileName), e.Files);
            });
            return published;
        }

        /// <summary>The Web target as the Publish command makes it, on a new story, publishing to a temporary folder.</summary>
        private async Task WithWebTarget(Action<Story, TargetContext, string> test)
        {
            var output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var savedContent = Zaldaren.Instances.InProductContent;
            try
            {
                await WithProgramScope(_ => { }, file =>
                {
                    // As the program's modules set them (the player's string groups link to its pages).
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    Zaldaren.Instances.InProductContent = ContainerFactoryBase.Container.Resolve<Zaldaren.IInProductContent>();
                    using (var targets = new ElbeLia.Commands.PublishCommand().CreatePublishTargets())
                    {
                        test(file.Story, targets.Targets.Cast<TargetContext>().Single(t => t.InvariantLanguageName == "Web"), output);
                    }

                    return Task.CompletedTask;
                });
            }
            finally
            {
                Zaldaren.Instances.InProductContent = savedContent;
                ProjectFile.TimelineService = null;
                Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                if (Directory.Exists(output))
                {
                    Directory.Delete(output, true);
                }
            }
        }

        /// <summary>The player writers a publish makes (the program's), with the folder and language each writes.</summary>
        private sealed class RecordedWriters(Story story) : Zaldaren.Player.IPlayerWriterFactory
        {
            public List<(string Folder, Zaldaren.Translation.ILanguage Language, LanguageOutputType OutputType)> Created { get; } = new();

            public List<Zaldaren.Player.IPlayerWriter> Writers { get; } = new();

            public Zaldaren.Player.IPlayerWriter Create(string outputFolder, Zaldaren.Player.PlayerWriterSettings settings, object userData = null)
            {
                var publish = settings.PublishSettingsOverride ?? story.PlayerPublishSettings;
                Created.Add((outputFolder, publish.Language, publish.LanguageOutputType));
                Writers.Add(new PlayerWriterFactory().Create(outputFolder, settings, userData));
                return Writers[Writers.Count - 1];
            }
        }

        private async Task WithProgramScope(Action<ContainerBuilder> register, Func<StoryFile, Task> test)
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
                register(b);
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    await test(file);
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        /// <summary>The 360 service's proxy when the service can't be reached.</summary>
        private sealed class Unreachable : IInterceptor
        {
            public void Intercept(IInvocation invocation) => throw new ServiceException("Unable to connect to the service's JSON-RPC pipe");
        }

        /// <summary>The message boxes shown, answered OK.</summary>
        private sealed class Recorded : IInterceptor
        {
            private readonly List<string> shown;

            public Recorded(List<string> shown) => this.shown = shown;

            public void Intercept(IInvocation invocation)
            {
                shown.Add((string)invocation.Arguments[2]);
                invocation.ReturnValue = System.Windows.Forms.DialogResult.OK;
            }
        }

        // A compression setting written to a target that has no compression settings yet (an empty
        // string, as a new target's) starts their section and is kept.
        [Fact]
        public void ACompressionSettingWrittenToNoSettingsStartsTheirSection()
        {
            var xml = string.Empty;

            ElbeLia.Publish.EnhancedPublishCompressionControl.SetAttribValue(ref xml, "global_publishcompression", "option", "normalizeAudio", "1");

            var document = new System.Xml.XmlDocument();
            document.LoadXml(xml);
            Assert.Equal("1", ((System.Xml.XmlElement)document.SelectSingleNode("/global_publishcompression/option")).GetAttribute("normalizeAudio"));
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
