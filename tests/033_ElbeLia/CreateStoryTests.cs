using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class CreateStoryTests
    {
        private readonly ProductContainerFixture fixture;

        public CreateStoryTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A new story made through the program's modules.
        [Fact]
        public void ANewStoryStartsWithAnInsertedSlideInItsCurrentScene()
        {
            var saved = ContainerFactoryBase.Container;
            // The design module's services take the WPF dispatcher of the thread that builds them.
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    // As the main window's NewProject: a new story with no slides gets one.
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());
                    var slide = Assert.Single(file.Story.Scenes.SelectMany(s => s.Slides));
                    Assert.Same(ProjectProvider.CurrentScene, slide.Scene);
                    // Its theme is a copy of the theme library's built-in "Clean", with a Content master.
                    Assert.Equal("Clean", file.Story.DefaultTheme.Name);
                    Assert.NotNull(file.Story.DefaultTheme.GetMasterForRole(Roles.Content));
                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private sealed class FixedLogs : Zaldaren.Diagnostics.ILogsDirectory
        {
            public FixedLogs(string path) => Path = path;

            public string Path { get; }

            public string MachinePath => Path;

            public string UserPath => Path;

            public string PresenterPath => Path;

            public string WindowsEventLogsPath => Path;
        }

        // Undo takes back a layer inserted on the current slide and selects again the layer that was
        // selected before (UndoGroupContext, through the slide's time manager controller).
        [Fact]
        public void UndoTakesBackALayerInsertedOnTheCurrentSlide()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());
                    var slide = Assert.Single(file.Story.Scenes.SelectMany(s => s.Slides));
                    ProjectProvider.CurrentSlide = slide;
                    // As the layers panel's new layer: one undo step (a shape would need the text engine).
                    var layer = slide.TimeManagerController.NewTimeManager();
                    Assert.Same(layer, Assert.Single(slide.SubSlides));
                    file.Story.Undo();
                    Assert.Empty(slide.SubSlides);
                    Assert.Same(slide, slide.SelectedTimeManager);
                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // The modules that the program's container factory and module register (those in the build; none
        // that need WPF at run time), over the product container.
        internal static void RegisterProgramModules(ContainerBuilder b, ProductContainerFixture fixture)
        {
            b.RegisterModule(new Zaldaren.Windows.Forms.IntermediateModule(null, null));
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterStartupModule(Zaldaren.Model.Product.Storyline, true, new FixedLogs(fixture.LogsDirectory), "Storyline", "Storyline"));
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
            b.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
            b.RegisterType<Zaldaren.TimerFactory>().AsImplementedInterfaces();
            b.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();
            b.RegisterModule<Zaldaren.ThreeSixty.Facade.Module>();
            // 020's module registers these two with WPF dialog hooks, which Mono can't load.
            b.RegisterType<Zaldaren.Windows.Forms.DesktopServiceConnectionMessageHandler>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<Zaldaren.Windows.Forms.LinkMessageBoxWrapper>().AsImplementedInterfaces().SingleInstance();
            b.RegisterModule<Zaldaren.Design.Module>();
            b.RegisterModule(new Zaldaren.ThreeSixty.Model.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.StorylineModule());
            b.RegisterType<ElbeLia.CloudManager.CloudProjectAvailability>().As<ElbeLia.CloudManager.ICloudProjectAvailability>().SingleInstance();
            b.RegisterType<ElbeLia.Internal.StorylineDesktopServiceConfiguration>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<Zaldaren.ThreeSixty.Common.Service.StorylineJsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<ElbeLia.Internal.InProductContent>().As<IInProductContent>().SingleInstance();
        }
    }
}
