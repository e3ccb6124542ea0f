using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Castle.DynamicProxy;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using RibbonButton = Zaldaren.Windows.Forms.Ribbon.RibbonButton;
using RibbonChunk = Zaldaren.Windows.Forms.Ribbon.RibbonChunk;
using RibbonMainMenuItem = Zaldaren.Windows.Forms.Ribbon.RibbonMainMenuItem;
using RibbonStatusBar = Zaldaren.Windows.Forms.Ribbon.RibbonStatusBar;
using RibbonStatusBarButton = Zaldaren.Windows.Forms.Ribbon.RibbonStatusBarButton;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The main window's ribbon, shortcuts and start page as 020's MainFormBase sets them up when it
    /// loads. A window of the test stands in for exMainForm, whose WPF fields Mono cannot load; it
    /// gives the shipped ribbon definitions and the program's start page as exMainForm does. The
    /// command set holds the program's commands the test presses (the whole set needs WPF to load).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class MainWindowTests
    {
        private readonly ProductContainerFixture fixture;

        public MainWindowTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        private sealed class TestMainWindow : MainFormBase
        {
            protected override bool CheckLicensing() => true;

            protected override IStartPage CreateStartPageInstance() => new ElbeLia.Forms.StartPage(DefaultRecentProjectsPolicy.Instance, null);

            // Hidden until the start view shows it, as exMainForm sets it up.
            protected override void InitializeStartPage(IStartPage startPage) => ((Control)startPage).Visible = false;

            protected override Stream GetRibbonXmlStream() =>
                typeof(Zaldaren.Design.UI.MainForm).Assembly.GetManifestResourceStream("Zaldaren.Design.Resources.ribbon.xml");

            protected override void PopulateRibbon(string xml)
            {
                base.PopulateRibbon(xml);
                base.PopulateRibbon(ElbeLia.Shared.SR.GetRibbonXml());
            }

            protected override RibbonStatusBar CreateStatusBarInstance() => ElbeLia.Forms.MainWindowItems.CreateStatusBar(ribbonManager);

            // The File menu, as MainForm's AttachEvents has exMainForm populate it once the ribbon is built.
            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                ElbeLia.Forms.MainWindowItems.PopulateApplicationMenu(Ribbon.ApplicationMenu);
            }
        }

        [Fact]
        public void TheWindowBuildsItsRibbonFromTheShippedDefinitionAndRunsItsCommandsByButtonAndShortcut()
        {
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                var saved = ContainerFactoryBase.Container;
                var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                using var scope = fixture.Container.BeginLifetimeScope(b =>
                {
                    CreateStoryTests.RegisterProgramModules(b, fixture);
                    // as the start page's test gives it (the start page's subscription content unzips through it)
                    b.RegisterType<Zaldaren.IO.PathHelperService>().As<Zaldaren.IO.IPathHelper>().SingleInstance();
                });
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var commands = new CommandSet(typeof(ElbeLia.Commands.RibbonTabHomeCommand), typeof(Zaldaren.Design.Commands.Ribbon.RibbonChunkProofingCommand),
                    typeof(Zaldaren.Design.Commands.RibbonAccessibleNameCommand), typeof(Zaldaren.Design.Commands.AccessibleNameCommand),
                    // the commands the start page links to
                    typeof(ElbeLia.Commands.StartRecordingCommand), typeof(ElbeLia.Commands.Slides.CreateNewProjectFromTeamSlidesCommand),
                    typeof(ElbeLia.Commands.PackageContentLibraryTemplate), typeof(ElbeLia.Commands.PackageContentLibraryCharacter));
                Zaldaren.Windows.Forms.Instances.UICommands = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(commands);
                var ribbonCommand = commands.Get("RibbonAccessibleName");
                var accessibleName = commands.Get("AccessibleName");
                ribbonCommand.Shortcut = Shortcut.CtrlShiftF12;
                try
                {
                    using var window = new TestMainWindow { Size = new System.Drawing.Size(1000, 700) };
                    window.Show();
                    Application.DoEvents();

                    Assert.Contains((Control)window.StartPage, window.Controls.Cast<Control>());

                    var tab = window.Ribbon.FindTab(commands.Get("RibbonTabHome"));
                    Assert.NotNull(tab);
                    var chunk = tab.Chunks.OfType<RibbonChunk>().Single();
                    Assert.Same(commands.Get("RibbonChunkProofing"), chunk.Command);
                    var button = chunk.Items.OfType<RibbonButton>().Single();
                    Assert.Same(ribbonCommand, button.Command);

                    button.PerformActivate();
                    Assert.True(accessibleName.Checked);

                    // The window's listener runs the command whose shortcut is pressed.
                    Assert.True(ShortcutListener(window).ShortcutActivated(Keys.Control | Keys.Shift | Keys.F12));
                    Assert.False(accessibleName.Checked);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }, null);

            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        [Fact]
        public void TheFileMenuHoldsTheProgramsFileItemsAndTheStatusBarItsCommandButtons()
        {
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                var saved = ContainerFactoryBase.Container;
                var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                using var scope = fixture.Container.BeginLifetimeScope(b =>
                {
                    CreateStoryTests.RegisterProgramModules(b, fixture);
                    b.RegisterType<Zaldaren.IO.PathHelperService>().As<Zaldaren.IO.IPathHelper>().SingleInstance();
                });
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var commands = new CommandSet(typeof(Zaldaren.Design.Commands.Ribbon.NewItemCommand), typeof(ElbeLia.Commands.Overrides.OpenItemCommand),
                    typeof(ElbeLia.Commands.Overrides.SaveItemCommand), typeof(ElbeLia.Commands.Overrides.SaveAsItemCommand),
                    typeof(Zaldaren.Design.Commands.Ribbon.CloseItemCommand), typeof(ElbeLia.Commands.Localization.RibbonLocalizationMenuCommand),
                    typeof(Zaldaren.Design.Commands.GuidePositionCommand),
                    typeof(ElbeLia.BackgroundJobs.BackgroundJobsCommand), typeof(ElbeLia.StorylineLabs.StorylineLabsCommand),
                    // the commands the start page links to
                    typeof(ElbeLia.Commands.StartRecordingCommand), typeof(ElbeLia.Commands.Slides.CreateNewProjectFromTeamSlidesCommand),
                    typeof(ElbeLia.Commands.PackageContentLibraryTemplate), typeof(ElbeLia.Commands.PackageContentLibraryCharacter));
                Zaldaren.Windows.Forms.Instances.UICommands = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(commands);
                try
                {
                    using var window = new TestMainWindow { Size = new System.Drawing.Size(1000, 700) };
                    window.Show();
                    Application.DoEvents();

                    // New, Open, Save, Save As and Close, then the languages page the localization command fills.
                    var items = window.Ribbon.ApplicationMenu.Items.OfType<RibbonMainMenuItem>().ToList();
                    Assert.Equal(commands.Commands.Take(6), items.Select(item => item.Command));
                    Assert.Equal(Zaldaren.Design.Properties.Resources.SaveAsItemCommandText, items[3].Text);
                    Assert.Equal(Zaldaren.Design.Properties.Resources.CloseItemCommandText, items[4].Text);

                    // The status bar at the bottom, with the buttons its commands look for on its extended strip.
                    var statusBar = window.Controls.OfType<RibbonStatusBar>().Single();
                    Assert.Same(statusBar, window.StatusBar);
                    Assert.Equal(commands.Commands.Skip(7).Take(2), statusBar.ExtendedStrip.Items.OfType<RibbonStatusBarButton>().Select(button => button.Command));
                    Assert.Contains(commands.Commands[6], statusBar.MainStrip.Items.OfType<RibbonStatusBarButton>().Select(button => button.Command));
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }, null);

            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        private static CommandShortcutListener ShortcutListener(MainFormBase window) =>
            (CommandShortcutListener)typeof(MainFormBase).GetField("shortcutListener", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(window);

        private sealed class CommandSet : IInterceptor
        {
            private readonly ICommand[] commands;

            public CommandSet(params Type[] types)
            {
                commands = types.Select(type => (ICommand)Activator.CreateInstance(type, true)).ToArray();
            }

            public ICommand[] Commands => commands;

            public ICommand Get(string name) => commands.First(command => CommandAttribute.GetName(command.GetType()) == name);

            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case "GetCommand" when invocation.Method.IsGenericMethod:
                        invocation.ReturnValue = commands.FirstOrDefault(invocation.GenericArguments[0].IsInstanceOfType);
                        break;
                    case "GetCommand":
                        invocation.ReturnValue = commands.FirstOrDefault(command => CommandAttribute.GetName(command.GetType()) == (string)invocation.Arguments[0]);
                        break;
                    case "ToArray":
                        invocation.ReturnValue = commands;
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
            }
        }
    }
}
