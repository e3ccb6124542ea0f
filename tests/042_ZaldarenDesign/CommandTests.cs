using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// Ribbon commands found by class in the program's command set and run on the current story's
    /// slide shown on a stage: the stage's selection is what they act on; each is one undo step.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class CommandTests
    {
        private readonly ProductContainerFixture fixture;

        public CommandTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // Align left (to the selected objects) moves the selected shapes, bring to front reorders the
        // slide's shapes, group puts them into one group and ungroup takes them out again; undo of
        // each puts the slide back as it was (places, order, parents), redo does it again.
        [Fact]
        public void AlignBringToFrontGroupAndUngroupFoundByClassChangeTheSlide()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var first = AddPicture(slide, new RectangleF(100, 50, 80, 40));
                var second = AddPicture(slide, new RectangleF(200, 150, 80, 40));

                first.SelectOnly(ShapeSelectionReason.Added);
                second.Select(ShapeSelectionReason.Added);
                Assert.Equal(new IShape[] { first, second }, FormatterContext.Shapes);
                Command.GetCommand<AlignSelectedObjectsCommand>().Execute(Array.Empty<object>());
                var align = Command.GetCommand<AlignLeftCommand>();
                align.Update();
                Assert.True(align.Enabled);
                align.Execute(Array.Empty<object>());
                Assert.Equal(100, second.Location.Left);
                file.Story.Undo();
                Assert.Equal(new RectangleF(200, 150, 80, 40), second.Location);
                file.Story.Redo();
                Assert.Equal(new RectangleF(100, 150, 80, 40), second.Location);

                first.SelectOnly(ShapeSelectionReason.Added);
                var front = Command.GetCommand<BringToFrontCommand>();
                front.Update();
                Assert.True(front.Enabled);
                front.Execute(Array.Empty<object>());
                Assert.Equal(new IShape[] { second, first }, slide.Shapes.ToArray());
                Assert.Equal(new Zaldaren.Drawing.Imaging.Layer[] { second.Layer, first.Layer }, window.Stage.Layers);
                file.Story.Undo();
                Assert.Equal(new IShape[] { first, second }, slide.Shapes.ToArray());
                Assert.Equal(new[] { 0, 1 }, new[] { first.Index, second.Index });
                Assert.Equal(new Zaldaren.Drawing.Imaging.Layer[] { first.Layer, second.Layer }, window.Stage.Layers);
                file.Story.Redo();
                Assert.Equal(new IShape[] { second, first }, slide.Shapes.ToArray());

                second.Select(ShapeSelectionReason.Added);
                var group = Command.GetCommand<GroupCommand>();
                group.Update();
                Assert.True(group.Enabled);
                group.Execute(Array.Empty<object>());
                var made = Assert.Single(slide.Shapes.OfType<IGroup>());
                Assert.Equal(new[] { first, second }.OrderBy(shape => shape.Guid), made.Children.OfType<IShape>().OrderBy(shape => shape.Guid));
                Assert.All(new[] { first, second }, shape => Assert.Same(made, shape.Parent));
                file.Story.Undo();
                Assert.Equal(new IShape[] { second, first }, slide.Shapes.ToArray());
                Assert.All(new[] { first, second }, shape => Assert.Null(shape.Parent));
                Assert.DoesNotContain(made.Layer, window.Stage.Layers);
                file.Story.Redo();
                Assert.Same(made, Assert.Single(slide.Shapes.OfType<IGroup>()));
                Assert.Contains(made.Layer, window.Stage.Layers);
                Assert.All(new[] { first, second }, shape => Assert.Same(made, shape.Parent));

                made.SelectOnly(ShapeSelectionReason.Added);
                var grouped = slide.Shapes.ToArray();
                var ungroup = Command.GetCommand<UngroupCommand>();
                ungroup.Update();
                Assert.True(ungroup.Enabled);
                ungroup.Execute(Array.Empty<object>());
                Assert.Equal(new[] { first, second }.OrderBy(shape => shape.Guid), slide.Shapes.OrderBy(shape => shape.Guid));
                Assert.All(new[] { first, second }, shape => Assert.Null(shape.Parent));
                Assert.Equal(new RectangleF(100, 150, 80, 40), second.Location);
                file.Story.Undo();
                Assert.Equal(grouped, slide.Shapes.ToArray());
                Assert.All(new[] { first, second }, shape => Assert.Same(made, shape.Parent));
                file.Story.Redo();
                Assert.Empty(slide.Shapes.OfType<IGroup>());
                Assert.All(new[] { first, second }, shape => Assert.Null(shape.Parent));
            });
        }

        // Distribute horizontally (among the selected objects) spaces three shapes evenly between the
        // outer two, which stay; undo puts the middle one back.
        [Fact]
        public void DistributeHorizontallySpacesTheSelectedShapesEvenly()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var left = AddPicture(slide, new RectangleF(0, 0, 40, 30));
                var middle = AddPicture(slide, new RectangleF(50, 100, 40, 30));
                var right = AddPicture(slide, new RectangleF(200, 50, 40, 30));

                left.SelectOnly(ShapeSelectionReason.Added);
                middle.Select(ShapeSelectionReason.Added);
                right.Select(ShapeSelectionReason.Added);
                Command.GetCommand<AlignSelectedObjectsCommand>().Execute(Array.Empty<object>());
                var distribute = Command.GetCommand<DistributeHorizontallyCommand>();
                distribute.Update();
                Assert.True(distribute.Enabled);
                distribute.Execute(Array.Empty<object>());
                Assert.Equal(new[] { new RectangleF(0, 0, 40, 30), new RectangleF(100, 100, 40, 30), new RectangleF(200, 50, 40, 30) },
                    new[] { left.Location, middle.Location, right.Location });
                file.Story.Undo();
                Assert.Equal(new RectangleF(50, 100, 40, 30), middle.Location);
            });
        }

        // The rectangle button of the ribbon's shape gallery, in a project whose default shape style
        // carries its own colours (no theme quick style): the stage takes the drawn points, the command
        // makes the shape, which takes the drawn bounds and is selected; one undo removes it.
        [Fact]
        public void ARectangleDrawnAfterItsCommandIsAddedSelectedAndUndoneInOneStep()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                file.Story.SetDefaultShapeAppearance("DrawingShape", new Zaldaren.Design.Appearance());
                var command = Command.GetCommand<NewRectangleCommand>();
                command.Update();
                Assert.True(command.Enabled);
                command.Execute(Array.Empty<object>());
                Application.DoEvents();
                Assert.True(window.Stage.IsAdding);

                var shape = window.Stage.CompleteAdd(new[] { new PointF(10, 20), new PointF(110, 70) });
                Assert.Same(shape, Assert.IsType<Zaldaren.Design.Shapes.Simple.Rectangles.RectangleShape>(Assert.Single(slide.Shapes)));
                Assert.Equal(new RectangleF(10, 20, 100, 50), shape.Location);
                Assert.True(shape.Selected);
                Assert.False(window.Stage.IsAdding);
                file.Story.Undo();
                Assert.Empty(slide.Shapes);
            });
        }

        // The click box button, in the program's command set, is enabled while a slide is current;
        // when the current slide is cleared the set's next pass disables it.
        [Fact]
        public void TheClickBoxButtonIsDisabledOnceNoSlideIsCurrent()
        {
            InStory(fixture, (file, window) =>
            {
                using var commands = new UICommands();
                commands.LoadFromAssembly(new ProgramCommandClasses(Array.Empty<string>(), typeof(NewClickBoxCommand)));
                Zaldaren.Windows.Forms.Instances.UICommands = commands;
                var clickBox = commands.GetCommand<NewClickBoxCommand>();
                clickBox.Update();
                Assert.True(clickBox.Enabled);

                var slide = ProjectProvider.CurrentSlide;
                ProjectProvider.CurrentSlide = null;
                Command.NotifyCurrentSlideChanged();
                commands.DoEvents();
                Assert.False(clickBox.Enabled);
                ProjectProvider.CurrentSlide = slide;
            });
        }

        // A custom motion path drawn after its command, for the shape the command is given, is
        // added to that shape; one undo removes it.
        [Fact]
        public void ACustomMotionPathDrawnAfterItsCommandIsAddedToTheShapeAndUndoneInOneStep()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var picture = AddPicture(slide, new RectangleF(100, 50, 80, 40));
                var command = Command.GetCommand<Zaldaren.Design.Commands.Ribbon.NewCustomMotionPathCommand>();
                command.Update();
                Assert.True(command.Enabled);
                command.Execute(new object[] { new System.Collections.Generic.List<IShape> { picture } });
                Assert.True(window.Stage.IsAdding);

                var path = Assert.IsAssignableFrom<Zaldaren.Design.Shapes.MotionPaths.ICustomMotionPath>(
                    window.Stage.CompleteAdd(new[] { new PointF(140, 70), new PointF(200, 100), new PointF(260, 70) }));
                Assert.Same(picture, path.Shape);
                Assert.Contains(path, slide.Shapes);
                file.Story.Undo();
                Assert.DoesNotContain(path, slide.Shapes);
            });
        }

        // Web object options with no current slide, and so no web object selected, does nothing.
        [Fact]
        public void WebObjectOptionsWithNoCurrentSlideDoesNothing()
        {
            InStory(fixture, (file, window) =>
            {
                ProjectProvider.CurrentSlide = null;
                Assert.Null(FormatterContext.WebObject);
                Command.GetCommand<Zaldaren.Design.Commands.Ribbon.RibbonChunkWebObjectOptionsCommand>().Execute(Array.Empty<object>());
            });
        }

        // A picture inserted from the media library while a grouped shape is selected joins that
        // group; one undo takes it off the slide.
        [Fact]
        public void APictureFromTheMediaLibraryBesideAGroupedShapeIsUndoneInOneStep()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var first = AddPicture(slide, new RectangleF(100, 50, 80, 40));
                var second = AddPicture(slide, new RectangleF(200, 150, 80, 40));
                first.SelectOnly(ShapeSelectionReason.Added);
                second.Select(ShapeSelectionReason.Added);
                Command.GetCommand<GroupCommand>().Execute(Array.Empty<object>());
                var group = Assert.Single(slide.Shapes.OfType<IGroup>());
                first.SelectOnly(ShapeSelectionReason.Added);
                var before = slide.Shapes.ToArray();
                var library = new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAssetLibraryPresenter>(
                    new InsertedImages(new AssetInfo(first.Asset, new System.Collections.Generic.List<Zaldaren.Model.IAssetConsumer>())));
                var saved = ContainerFactoryBase.Container;
                using (var scope = saved.BeginLifetimeScope(b => b.RegisterInstance(library)))
                {
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    try
                    {
                        Command.GetCommand<ElbeLia.Commands.PictureFromMediaLibraryCommand>().Execute(Array.Empty<object>());
                    }
                    finally
                    {
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                    }
                }

                var inserted = Assert.Single(slide.Shapes.Except(before));
                Assert.Same(group, inserted.Parent);
                file.Story.Undo();
                Assert.DoesNotContain(inserted, slide.Shapes);
            });
        }

        // The names that menus, popups and handlers look commands up by each find a command in the
        // program's command set (loaded by its own UICommands from the library's command classes of
        // those names), and a lookup by the design part's abstract publish command finds the
        // program's publish command.
        [Fact]
        public void TheNamesMenusLookUpAndTheAbstractPublishCommandFindTheProgramsCommands()
        {
            var names = new[]
            {
                "RibbonZoomFit", "HideBackgroundGraphics", "RibbonShowContentOnHover", "RotateLeft", "ResetPictureAndSize",
                "GradientFill", "FontHighlightColorNone", "MoreMotionPaths", "ReversePathDirection", "OrientShapeToPath",
                "RibbonFontReplaceCommand", "RibbonSoundFromMediaLibrary", "StartRecordingPopup",
                "RibbonMovieEditor", "ShowInAssetLibrary", "AddCuePointAtPlayhead", "ResetTimelineToDefault", "AlignToPlayhead",
                "AlignPlayheadToObjectStart", "AlignPlayheadToObjectEnd"
            };
            InStory(fixture, (file, window) =>
            {
                using var commands = new UICommands();
                commands.LoadFromAssembly(new ProgramCommandClasses(names, typeof(PublishCommand)));
                Assert.All(names, name => Assert.NotNull(commands.GetCommand(name)));
                Zaldaren.Windows.Forms.Instances.UICommands = commands;
                Assert.IsType<ElbeLia.Commands.PublishCommand>(Command.GetCommand<PublishCommand>());
            });
        }

        // Rotate right turns the selected shape a quarter turn one way, rotate left the other; each
        // is one undo step.
        [Fact]
        public void RotateLeftTurnsTheShapeTheOtherWayFromRotateRight()
        {
            InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var picture = AddPicture(slide, new RectangleF(100, 50, 80, 40));
                picture.SelectOnly(ShapeSelectionReason.Added);
                var right = Command.GetCommand<RotateRightCommand>();
                right.Update();
                right.Execute(Array.Empty<object>());
                Assert.Equal(90, picture.Rotation);
                file.Story.Undo();
                var left = Command.GetCommand<RotateLeftCommand>();
                left.Update();
                Assert.True(left.Enabled);
                left.Execute(Array.Empty<object>());
                Assert.Equal(-90, picture.Rotation);
                file.Story.Undo();
                Assert.Equal(0, picture.Rotation);
            });
        }

        /// <summary>
        /// The library as the program's command set reads it, with only its command classes of the
        /// given names and those deriving from the given class, if any (the whole set needs the
        /// program's every module, and WPF, to load).
        /// </summary>
        internal sealed class ProgramCommandClasses : System.Reflection.Assembly
        {
            private readonly Type[] types;

            public ProgramCommandClasses(string[] names, Type baseClass = null)
            {
                Type[] all;
                try
                {
                    all = typeof(Command).Assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(type => type != null).ToArray();
                }

                types = all.Where(type =>
                {
                    try
                    {
                        return typeof(Zaldaren.Windows.Forms.CommandBase).IsAssignableFrom(type)
                            && (names.Contains(Zaldaren.Windows.Forms.CommandAttribute.GetName(type)) || baseClass?.IsAssignableFrom(type) == true);
                    }
                    catch (Exception e) when (e is TypeLoadException || e is System.IO.IOException)
                    {
                        return false;
                    }
                }).ToArray();
            }

            public override Type[] GetTypes() => types;
        }

        internal static Picture AddPicture(ISlideBase slide, RectangleF location)
        {
            using (var image = new Bitmap(40, 30))
            {
                var picture = ShapeFactory.Create<Picture>(shape => shape.Initialize(slide, image));
                picture.Location = location;
                return picture;
            }
        }

        // A new story with one slide, shown on the stage of a main window (on the program's UI
        // thread), with the program's command set; with programStage, the bare stage is the program's.
        internal static void InStory(ProductContainerFixture fixture, Action<ElbeLia.StoryFile, TestMainForm> action, int slides = 1, bool slideView = false, bool programStage = false)
        {
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                try
                {
                    InStoryOnUiThread(fixture, action, slides, slideView, programStage);
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }, null);
            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        private static void InStoryOnUiThread(ProductContainerFixture fixture, Action<ElbeLia.StoryFile, TestMainForm> action, int slides, bool slideView, bool programStage)
        {
            var saved = ContainerFactoryBase.Container;
            var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
            var savedView = Command.View;
            var savedFactory = Zaldaren.Design.Instances.ClassFactory;
            var savedTimelineFactory = Zaldaren.Timeline.Model.Instances.ClassFactory;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterType<Zaldaren.Windows.Forms.WaitCursorWrapper>().SingleInstance().AsImplementedInterfaces();
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
                b.RegisterType<Zaldaren.Windows.Forms.MessageBoxExService>().As<Zaldaren.Windows.Forms.IMessageBoxExService>();
                // The trigger operations a paste brackets its shapes with (076's module).
                Zaldaren.Tests.Triggers.TriggerJobsTests.RegisterTriggersModule(b);
                // The Options dialog's translation settings (019's module) and 033's engagement window launcher.
                b.RegisterModule<Zaldaren.Globalization.Module>();
                b.RegisterType<ElbeLia.Engagement.EngagementWindowLauncher>().AsImplementedInterfaces().SingleInstance();
                // As 020's module registers it (the module as a whole needs WPF).
                b.RegisterType<Zaldaren.Doubles.Windows.Forms.ApplicationWrapper>().SingleInstance().AsImplementedInterfaces();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    // The program's command set finds a command by its class (the whole set, as the host
                    // loads it, needs the program's every module to load).
                    Zaldaren.Windows.Forms.Instances.UICommands = new Castle.DynamicProxy.ProxyGenerator()
                        .CreateInterfaceProxyWithoutTarget<IUICommands>(new CommandsByClass());
                    // As the program's module sets the story's class factory, and the program the editor's slide timeline.
                    var factory = new ElbeLia.exClassFactory();
                    Zaldaren.Design.Instances.ClassFactory = factory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = factory;
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new ElbeLia.CommandLineTimelineServiceProvider();
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var newSlide = new ElbeLia.Commands.NewSlideCommand();
                    for (var i = 0; i < slides; i++)
                    {
                        newSlide.Update();
                        newSlide.Execute(Array.Empty<object>());
                    }

                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).First();
                    ProjectProvider.CurrentSlide = slide;
                    // As the slide view does for the slide it opens (the bare stage has none).
                    if (!slideView)
                    {
                        ProjectFile.TimelineService.TimeManagerController = (Zaldaren.Timeline.Interfaces.Model.ITimeManagerController)slide;
                    }

                    using (var window = new TestMainForm(slide, slideView ? new SlideView() : null, programStage ? new ElbeLia.Controls.exStage() : null))
                    {
                        Command.View = Views.Slide;
                        action(file, window);
                    }
                    file.Close();
                }
                finally
                {
                    // The trigger panel's manager listens to the program's messages; this scope's ends here.
                    ((ElbeLia.Triggers.Internal.ViewModel.TriggerGroupManager)scope.Resolve<ElbeLia.Triggers.Internal.ViewModel.ITriggerGroupManager>()).Dispose();
                    FormatterContext.Clear();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = savedTimelineFactory;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    Command.View = savedView;
                    Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        /// <summary>The media library's picker: inserting images gives the given items.</summary>
        private sealed class InsertedImages : Castle.DynamicProxy.IInterceptor
        {
            private readonly AssetInfo[] items;

            public InsertedImages(params AssetInfo[] items)
            {
                this.items = items;
            }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IAssetLibraryPresenter.InsertImages))
                {
                    invocation.ReturnValue = items;
                }
            }
        }

        /// <summary>The command set's GetCommand&lt;T&gt;: one command of each class, made when first asked for.</summary>
        private sealed class CommandsByClass : Castle.DynamicProxy.IInterceptor
        {
            private readonly System.Collections.Generic.Dictionary<Type, object> commands = new System.Collections.Generic.Dictionary<Type, object>();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IUICommands.GetCommand) && invocation.Method.IsGenericMethod)
                {
                    var type = invocation.Method.GetGenericArguments()[0];
                    if (!commands.TryGetValue(type, out var command))
                    {
                        commands[type] = command = Activator.CreateInstance(type, true);
                    }

                    invocation.ReturnValue = command;
                }
                else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
                {
                    invocation.ReturnValue = Activator.CreateInstance(invocation.Method.ReturnType);
                }
            }
        }
    }
}
