using System.Drawing;
using System.Linq;
using System.Threading;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class AccessibilityJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public AccessibilityJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The accessibility check as the program's module registers it, over a slide with a picture
        // that has no alt text of its own: the check lists it.
        [Fact]
        public void APictureWithoutAltTextIsReported()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule(new ElbeLia.Accessibility.Checkers.AccessibilityModule());
                b.RegisterType<ElbeLia.Ai.AltText.Services.AiAltTextGenerationService>().SingleInstance().AsImplementedInterfaces();
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var savedTimelineFactory = Zaldaren.Timeline.Model.Instances.ClassFactory;
                var file = new StoryFile();
                try
                {
                    // As the program's module sets the story's class factory, and the program the
                    // editor's slide timeline.
                    var factory = new exClassFactory();
                    Zaldaren.Design.Instances.ClassFactory = factory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = factory;
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ProjectProvider.CurrentSlide = slide;
                    Picture picture;
                    using (var image = new Bitmap(40, 30))
                    {
                        picture = ShapeFactory.Create<Picture>(shape => shape.Initialize(slide, image));
                    }

                    var issue = Assert.Single(scope.Resolve<IGetPotentialIssues>().GetPotentialIssues(CancellationToken.None),
                        i => i.Code == IssueCode.A11yIssueMissingCustomAltText);
                    Assert.Same(picture, issue.Shape);
                }
                finally
                {
                    file.Close();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = savedTimelineFactory;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
