using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Timer = System.Windows.Forms.Timer;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The context menus of slide editing as the program opens them: the stage's on a right click,
    /// the master strip's on a master or layout, and the names the text's and the timeline's menus
    /// find their commands by.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ContextMenuTests
    {
        private readonly ProductContainerFixture fixture;

        public ContextMenuTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A right click on the program's stage shows the slide's menu, which offers change picture
        // for a selected picture, and the motion paths' menu for a selected motion path.
        [Fact]
        public void ARightClickOnTheStageShowsTheMenuOfWhatIsSelected()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var picture = CommandTests.AddPicture(slide, new RectangleF(100, 50, 80, 40));
                picture.SelectOnly(ShapeSelectionReason.Added);
                UseProgramCommands("ChangePictureContextMenu");
                var stage = window.Stage;
                var popups = new RibbonMenuContextPopup[] { stage.ContextPopup, stage.MotionPathContextPopup, stage.MoveContextPopup };

                RibbonMenuContextPopup shown = null;
                List<Zaldaren.Windows.Forms.ICommand> offered = null;
                RightClick(stage, new Point(120, 60), () =>
                {
                    shown = popups.Single(popup => popup.PopupVisible);
                    offered = shown.Menu.Items.OfType<RibbonMenuItem>().Where(item => item.Visible).Select(item => item.Command).ToList();
                });
                Assert.IsType<ElbeLia.Controls.exStageContextPopup>(shown);
                Assert.Contains(offered, command => command is ChangePictureContextMenuCommand);

                var path = ShapeFactory.CreateShape<ILineMotionPath>(created => created.Initialize(picture, false));
                path.SelectOnly(ShapeSelectionReason.Added);
                RightClick(stage, new Point(120, 60), () => shown = popups.Single(popup => popup.PopupVisible));
                Assert.Same(stage.MotionPathContextPopup, shown);
            }, programStage: true);
        }

        // A right click on a layout in the master strip opens the strip's menu on that layout, with
        // the Slide Master tab's master and layout commands, each with its text; its rename opens on
        // the layout clicked. (Under Mono a layout's new name stops at (a), in its undo snapshot; the
        // rename is cancelled.)
        [Fact]
        public void TheMasterStripMenuOffersTheSlideMasterCommandsForTheClickedLayout()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var names = new[]
                {
                    "RibbonInsertSlideMaster", "RibbonInsertFeedbackSlideMaster", "RibbonDuplicateMaster", "RibbonDuplicateLayout", "RibbonDeleteLayout",
                    "RibbonRenameLayout", "RibbonPreserveMaster", "RibbonShowSlidesUsingLayout", "RibbonCloseSlideMaster"
                };
                var clicked = file.Story.Scenes.SelectMany(s => s.Slides).Single().MasterSlide.Layouts.Last();
                using (file.UndoManager.DisableUndoRegistration())
                {
                    clicked.Name = "Clicked";
                }

                UseProgramCommands(names);
                window.SlideView.ShowStrip(null);
                var strip = window.SlideView.Strip;
                // The press on the clicked layout's layer focuses it and makes the layout current (the
                // layer's constructor observes on WPF's dispatcher, which Mono lacks, so it is made
                // without it).
                var layer = (SlideLayoutLayer)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SlideLayoutLayer));
                typeof(SlideLayoutLayer).GetField("layout", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(layer, clicked);
                strip.Layers.FocusedLayer = layer;
                ProjectProvider.CurrentSlide = clicked;

                IBaseLayout handed = null;
                List<RibbonMenuItem> items = null;
                string renaming = null;
                using (var user = new Timer { Interval = 500 })
                {
                    user.Tick += (sender, e) =>
                    {
                        if (Application.OpenForms.OfType<RenameLayout>().FirstOrDefault(dialog => dialog.Visible) is { } dialog)
                        {
                            renaming = ((Control)typeof(RenameLayout).GetField("textBoxName", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(dialog)).Text;
                            dialog.CancelButton.PerformClick();
                        }
                    };
                    user.Start();
                    RightClick(strip, Point.Empty, () =>
                    {
                        Assert.True(strip.ContextPopup.PopupVisible);
                        handed = strip.ContextPopup.Layout;
                        items = strip.ContextPopup.Menu.Items.OfType<RibbonMenuItem>().ToList();
                        items.Single(item => item.Command is RibbonRenameLayoutCommand).PerformActivate();
                    });
                }

                Assert.Same(clicked, handed);
                Assert.Equal(names, items.Select(item => Zaldaren.Windows.Forms.CommandAttribute.GetName(item.Command.GetType())));
                Assert.All(items, item => Assert.False(string.IsNullOrEmpty(item.Text)));
                Assert.Equal("Clicked", renaming);
                Assert.Null(strip.ContextPopup.Layout);
            }, slideView: true);
        }

        // Every name the text's menu and the timeline's menu (as the program's slide view makes
        // them) look a command up by finds a command in the program's command set: format shape in
        // the one, accessibility in the other.
        [Fact]
        public void TheTextAndTimelineMenusFindACommandForEveryName()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var names = new List<string>();
                Zaldaren.Windows.Forms.Instances.UICommands = new Castle.DynamicProxy.ProxyGenerator()
                    .CreateInterfaceProxyWithTarget(Zaldaren.Windows.Forms.Instances.UICommands, new NamesLookedUp(names));
                new TextContextPopup(window.SlideView.NotesTextBox, window.SlideView).Dispose();
                using (var timeline = new ElbeLia.Timeline.exTimeline(window.SlideView) { TimelineService = ProjectFile.TimelineService })
                {
                    timeline.TimelineTable.CreateTimeLayerContextMenu().Dispose();
                }

                Assert.Contains("FormatShape", names);
                Assert.Contains("Accessibility", names);
                using var commands = new UICommands();
                commands.LoadFromAssembly(new CommandTests.ProgramCommandClasses(names.ToArray()));
                Assert.All(names, name => Assert.NotNull(commands.GetCommand(name)));
            }, slideView: true);
        }

        /// <summary>
        /// The command set with the names looked up found as the program's command set finds them,
        /// among the library's command classes of these names.
        /// </summary>
        private static void UseProgramCommands(params string[] names)
        {
            var commands = new UICommands();
            commands.LoadFromAssembly(new CommandTests.ProgramCommandClasses(names));
            Zaldaren.Windows.Forms.Instances.UICommands = new Castle.DynamicProxy.ProxyGenerator()
                .CreateInterfaceProxyWithTarget(Zaldaren.Windows.Forms.Instances.UICommands, new CommandsByName(commands));
        }

        /// <summary>
        /// Hands the control a right click at the client point as Windows does (WM_CONTEXTMENU, in
        /// screen coordinates); <paramref name="inMenu"/> runs in the loop of the menu the click
        /// opens, after which the menu closes unless an item picked there closed it.
        /// </summary>
        private static void RightClick(Control control, Point client, Action inMenu)
        {
            Exception failure = null;
            var ran = false;
            control.BeginInvoke(new Action(() =>
            {
                try
                {
                    inMenu();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    ran = true;
                    var looper = MenuLoopController.ActiveLooper;
                    if (looper != null && looper.PickupCommand == null)
                    {
                        looper.PickupCommand = new CancelMenuCommand();
                    }
                }
            }));

            var screen = control.PointToScreen(client);
            var message = Message.Create(control.Handle, 0x007B /* WM_CONTEXTMENU */, control.Handle, (IntPtr)((screen.Y << 16) | (screen.X & 0xFFFF)));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(control, new object[] { message });
            if (!ran)
            {
                // No menu loop ran the check: it runs now, with no menu open.
                Application.DoEvents();
            }

            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        // The theme gallery's menu on the default theme's button: Set as default, checked there,
        // taken again leaves no default theme.
        [Fact]
        public void SetAsDefaultOnTheDefaultThemeLeavesNoDefaultTheme()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var saved = Workspace.DefaultThemeGuid;
                var theme = ProjectProvider.Current.DefaultTheme;
                try
                {
                    using (var gallery = new Zaldaren.Design.UI.Ribbon.Widgets.ThemeGallery())
                    {
                        Workspace.DefaultThemeGuid = theme.Guid;
                        ((RibbonContextPopup)gallery.ContextPopup).Widget = new Zaldaren.Design.UI.Ribbon.Widgets.ThemeGalleryButton(gallery, theme, true, true);
                        gallery.ContextMenu.Items.OfType<RibbonMenuItem>()
                            .Single(item => item.Text == Zaldaren.Resources.Properties.Resources.SetAsDefaultTheme).PerformActivate();
                        Assert.Equal(Guid.Empty, Workspace.DefaultThemeGuid);
                    }
                }
                finally
                {
                    Workspace.DefaultThemeGuid = saved;
                }
            });
        }

        /// <summary>The command set, finding the commands looked up by name in the given one.</summary>
        private sealed class CommandsByName : Castle.DynamicProxy.IInterceptor
        {
            private readonly UICommands commands;

            public CommandsByName(UICommands commands)
            {
                this.commands = commands;
            }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IUICommands.GetCommand) && !invocation.Method.IsGenericMethod)
                {
                    invocation.ReturnValue = commands.GetCommand((string)invocation.Arguments[0]);
                    return;
                }

                invocation.Proceed();
            }
        }

        /// <summary>The command set, noting each name a command is looked up by.</summary>
        private sealed class NamesLookedUp : Castle.DynamicProxy.IInterceptor
        {
            private readonly List<string> names;

            public NamesLookedUp(List<string> names)
            {
                this.names = names;
            }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IUICommands.GetCommand) && !invocation.Method.IsGenericMethod)
                {
                    names.Add((string)invocation.Arguments[0]);
                }

                invocation.Proceed();
            }
        }
    }
}
