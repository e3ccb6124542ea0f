using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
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

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class StoryChecksTests
    {
        private readonly ProductContainerFixture fixture;

        public StoryChecksTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The accessibility check as the program's module registers it, over a slide with a picture
        // inserted from a file as the insert-picture command inserts it: the picture has no alt
        // text of its own until the author gives it one.
        [Fact]
        public void APictureWithoutAltTextIsReportedUntilItHasSome()
        {
            InStoryWithAPicture((scope, picture) =>
            {
                var check = scope.Resolve<IGetPotentialIssues>();
                var missing = Assert.Single(check.GetPotentialIssues(CancellationToken.None), i => i.Code == IssueCode.A11yIssueMissingCustomAltText);
                Assert.Same(picture, missing.Shape);
                Assert.False(missing.Passed);

                picture.AltText = "A blue square";
                Assert.True(Assert.Single(check.GetPotentialIssues(CancellationToken.None), i => i.Code == IssueCode.A11yIssueMissingCustomAltText).Passed);
            });
        }

        private void InStoryWithAPicture(Action<ILifetimeScope, IPictureShape> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(40, 30))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Blue);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
                b.RegisterModule(new ElbeLia.Accessibility.Checkers.AccessibilityModule());
                b.RegisterType<ElbeLia.Ai.AltText.Services.AiAltTextGenerationService>().SingleInstance().AsImplementedInterfaces();
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    // As the program sets up the editor's slide timeline: a new shape is timed on it.
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ProjectProvider.CurrentSlide = slide;
                    var picture = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
                    test(scope, picture);
                    file.Close();
                }
                finally
                {
                    File.Delete(path);
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
