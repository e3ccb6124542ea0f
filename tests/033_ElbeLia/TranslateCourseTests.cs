using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia;
using ElbeLia.Commands;
using ElbeLia.Localization;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Globalization;
using Zaldaren.Tests.Foundation;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class TranslateCourseTests : IDisposable
    {
        private readonly ProductContainerFixture fixture;
        private readonly List<string> files = new List<string>();

        public TranslateCourseTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }

        // The translate command's run over a new story through the program's course translator
        // (the service is a stand-in that sends the HTML back with its words replaced).
        [Fact]
        public void TranslatingACourseWithoutTextAddsTheTargetLanguage()
        {
            var saved = ContainerFactoryBase.Container;
            var savedSession = Zaldaren.Instances.AnalyticsSession;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var service = new Service(this);
            var proxies = new ProxyGenerator();
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterInstance(new JoinableTaskContext().Factory).As<JoinableTaskFactory>();
                b.RegisterInstance(service).As<ITranslator>();
                b.RegisterType<TranslationItemProcessor>().As<ITranslationItemProcessor>();
                b.RegisterType<TranslationUnitProvider>().As<ITranslationUnitProvider>();
                b.RegisterType<TranslationActivity>().As<ITranslationActivity>().SingleInstance();
                // Asked for only when captions are generated or the service wants the source content.
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IBackgroundJobManager>());
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IAiCaptionGeneratorManager>());
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IBulkOperationManager>());
                b.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IBackfillSourceContentUploader>());
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                // The session's analytics counters (the language change counts one); no session class stands yet.
                Zaldaren.Instances.AnalyticsSession = proxies.CreateInterfaceProxyWithoutTarget<Zaldaren.Analytics.IAnalyticsSession>(new Uncounted());
                try
                {
                    // As the program's module: the timeline service a batch of changes pauses.
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var newSlide = new NewSlideCommand();
                    newSlide.Update();
                    newSlide.Execute(Array.Empty<object>());
                    var project = (IProject)file.Project;
                    var french = new Language("fr-FR");
                    var settings = new CourseTranslationSettings
                    {
                        Source = new Language("en-US"),
                        Targets = new[] { new TranslationTargetInfo { Language = french } },
                    };

                    var results = scope.Resolve<JoinableTaskFactory>().Run(() =>
                        RibbonTranslateCourseCommand.TranslateAsync(project, settings, null, CancellationToken.None));

                    // A course with no text sends nothing: its target counts as translated and is added to
                    // the course, whose source becomes its primary language, in the one engine a
                    // translated course plays in.
                    Assert.Empty(service.Requests);
                    var result = Assert.Single(results.TextTranslationResults);
                    Assert.Equal("fr-FR", result.LanguageCode);
                    Assert.True(result.Translated);
                    Assert.True(project.IsMultiLanguageProject);
                    Assert.Equal("en-US", project.Languages.PrimaryLanguage.Name);
                    Assert.Contains(project.Languages, language => language.Name == "fr-FR");
                    Assert.NotEqual(Guid.Empty.ToString(), project.LocalizationProjectId);
                    Assert.Equal(TranslationMethod.AITranslateCourse, project.TranslationMethod);
                    Assert.Equal(Zaldaren.Enums.RenderingEngineType.DomOnly, project.RenderingEngineType);
                    file.Close();
                }
                finally
                {
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    Zaldaren.Instances.AnalyticsSession = savedSession;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // A translation beginning on another thread while the last one ends is told to subscribers
        // after the end's notice has been handled, in the order the count changed.
        [Fact]
        public void ABeginOnAnotherThreadIsNotifiedAfterTheEndBeingHandled()
        {
            var activity = new TranslationActivity();
            var running = activity.BeginTranslation();
            var notices = new List<string>();
            Thread other = null;
            using (activity.IsTranslatingChanged.Subscribe(isTranslating =>
            {
                lock (notices) notices.Add("enter " + isTranslating);
                if (other == null)
                {
                    other = new Thread(() => activity.BeginTranslation());
                    other.Start();
                    other.Join(500);
                }
                lock (notices) notices.Add("leave " + isTranslating);
            }))
            {
                running.Dispose();
                other.Join();
            }

            Assert.Equal(new[] { "enter False", "leave False", "enter True", "leave True" }, notices);
        }

        // The review holds change requests for a language the course lacks: none is applied, so the
        // time of the last applied request stays where it was and they are fetched again later.
        [Fact]
        public async Task ChangeRequestsForALanguageTheCourseLacksAreNotMarkedApplied()
        {
            var proxies = new ProxyGenerator();
            var applied = new Dictionary<string, DateTime>();
            var requests = new Zaldaren.Globalization.HumanTranslationReview.ChangeRequests();
            requests.Items.Add(new Zaldaren.Globalization.HumanTranslationReview.ChangeRequest { Locale = "de-DE", ProposedAt = new DateTime(2026, 1, 2) });
            var answers = new Answers
            {
                ["LocalesWithPendingChangesAsync"] = Task.FromResult(new List<(string Locale, int PendingChanges)> { ("de-DE", 1) }),
                ["GetChangeRequestsAsync"] = Task.FromResult(Result<Zaldaren.Globalization.HumanTranslationReview.ChangeRequests>.Success(requests)),
                ["get_LastAppliedChangeRequests"] = applied,
                ["get_Languages"] = proxies.CreateInterfaceProxyWithoutTarget<ILanguages>(new Answers()),
            };
            var importer = new ElbeLia.Review.ReviewChangeRequestsImporter(
                proxies.CreateInterfaceProxyWithoutTarget<Zaldaren.Design.Publish.ThreeSixty.Model.IReview>(answers), null, null, null, null, null,
                proxies.CreateInterfaceProxyWithoutTarget<Zaldaren.Design.AccessibilityChecker.IGetPotentialIssues>(answers));

            await importer.ImportAllAsync(proxies.CreateInterfaceProxyWithoutTarget<IProject>(answers), null, null, CancellationToken.None);

            Assert.Empty(applied);
        }

        /// <summary>
        /// Answers a call by its method's name, or with the return type's default.
        /// </summary>
        private sealed class Answers : Dictionary<string, object>, IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = TryGetValue(invocation.Method.Name, out var answer) ? answer
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }

        private string NewFile(string extension)
        {
            var file = Path.Combine(Path.GetTempPath(), "translate-course-" + Guid.NewGuid().ToString("N") + extension);
            files.Add(file);
            return file;
        }

        private sealed class Uncounted : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
            }
        }

        /// <summary>
        /// The translation service (the 360 API in the program): it reads the sent HTML and writes
        /// the translated copy for each target.
        /// </summary>
        private sealed class Service : ITranslator
        {
            private readonly TranslateCourseTests owner;

            public Service(TranslateCourseTests owner) => this.owner = owner;

            public List<BulkTranslationParameters> Requests { get; } = new List<BulkTranslationParameters>();

            public string SentHtml { get; private set; }

            public Task<MediaVideoSupportedLanguages> GetVideoLanguagePairsAsync(CancellationToken cancellationToken = default) =>
                Task.FromResult<MediaVideoSupportedLanguages>(null);

            public Task<string> UploadContentFileAsync(string filePath, CancellationToken cancellationToken) =>
                throw new NotSupportedException();

            public Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TryTranslateDocumentInBulkAsync(BulkTranslationParameters parameters, CancellationToken cancellationToken)
            {
                Requests.Add(parameters);
                SentHtml = File.ReadAllText(parameters.InputFileName);
                var results = parameters.TargetLanguages.Select(target =>
                {
                    var output = owner.NewFile(".html");
                    File.WriteAllText(output, SentHtml.Replace("Untitled", "Sans titre"));
                    return new BulkTranslationResult(true, target.LanguageTag, output);
                }).ToList();
                return Task.FromResult<Result<List<BulkTranslationResult>, TranslationRequestError>>(results);
            }

            public Task<List<MediaTranslationResult>> TranslateMediaInBulkAsync(BulkMediaTranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken) =>
                Task.FromResult(new List<MediaTranslationResult>());

            public Task<List<MediaTranslationResult>> RetranslateMediaInBulkAsync(BulkMediaRetranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken) =>
                Task.FromResult(new List<MediaTranslationResult>());
        }
    }
}
