using System;
using System.Collections.Generic;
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
using RibbonCheckBox = Zaldaren.Windows.Forms.Ribbon.RibbonCheckBox;
using RibbonChunk = Zaldaren.Windows.Forms.Ribbon.RibbonChunk;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// Where the shipped ribbon definitions put the program's commands, read through 020's
    /// MainFormBase as the main window reads them (the design part's definition, then the
    /// program's). The command set holds the program's classes of the commands the test looks
    /// for (the whole set needs WPF to load).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class RibbonDefinitionTests
    {
        private readonly ProductContainerFixture fixture;

        public RibbonDefinitionTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        private sealed class RibbonWindow : MainFormBase
        {
            protected override bool CheckLicensing() => true;

            protected override Stream GetRibbonXmlStream() =>
                typeof(Zaldaren.Design.UI.MainForm).Assembly.GetManifestResourceStream("Zaldaren.Design.Resources.ribbon.xml");

            protected override void PopulateRibbon(string xml)
            {
                base.PopulateRibbon(xml);
                base.PopulateRibbon(ElbeLia.Shared.SR.GetRibbonXml());
            }
        }

        // The first picture, video, audio, character, shape or interactive object of a slide is
        // inserted from the Insert tab, which shows while nothing is selected.
        [Fact]
        public void WithNothingSelectedTheInsertTabHoldsTheInsertButtonsAndRunsTheProgramsCommand()
        {
            var inserts = new[]
            {
                "RibbonPictureFromFileOrScreenshot", "RibbonMovie", "RibbonSound", "RibbonInsertCharacter", "RibbonShapes",
                "RibbonInsertButtons", "RibbonInsertSliders", "RibbonInsertDials", "RibbonInsertInputControls", "RibbonInsertHotspots",
                "RibbonMarker", "InsertScrollingPanel"
            };
            WithRibbon(new[]
            {
                "ElbeLia.Commands.TabCommands.RibbonTabInsertCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkImagesCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonChunkMediaCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkInsertShapesCommand",
                "ElbeLia.Commands.RibbonChunkInteractiveCommand",
                "ElbeLia.Commands.RibbonPictureFromFileOrScreenshotCommand", "Zaldaren.Design.Commands.Ribbon.RibbonMovieCommand",
                "ElbeLia.Commands.Overrides.RibbonSoundCommand", "Zaldaren.Design.Characters.Commands.RibbonInsertCharacterCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonShapesCommand", "ElbeLia.Commands.RibbonInsertButtonsCommand",
                "ElbeLia.Commands.RibbonInsertSlidersCommand", "ElbeLia.Commands.RibbonInsertDialsCommand",
                "ElbeLia.Commands.RibbonInsertInputControlsCommand", "ElbeLia.Commands.RibbonInsertHotspotsCommand",
                "ElbeLia.Commands.RibbonMarkerCommand", "ElbeLia.Commands.InsertScrollingPanelCommand",
                // the picture button's screenshot menu item
                "ElbeLia.Commands.ScreenClippingCommand"
            }, (window, commands) =>
            {
                Assert.Null(window.Ribbon.ActiveEditingContext);
                var tab = window.Ribbon.FindTab(commands.Get("RibbonTabInsert"));
                Assert.NotNull(tab);
                Assert.True(string.IsNullOrEmpty(tab.EditingContextReference));
                var buttons = tab.Chunks.OfType<RibbonChunk>().SelectMany(chunk => chunk.Items.OfType<RibbonButton>()).ToList();
                foreach (var name in inserts)
                {
                    Assert.Contains(buttons, button => button.Command == commands.Get(name));
                }

                // The scrolling panel's button runs the program's command. The command is enabled
                // as while a slide is edited (that state reads the view of the design part's main
                // form, which the window of the test is not).
                var panel = commands.Get("InsertScrollingPanel");
                panel.Enabled = true;
                var ran = false;
                panel.Executed += (sender, e) => ran = true;
                buttons.Single(button => button.Command == panel).PerformActivate();
                Assert.True(ran);
            });
        }

        // The test and crash commands are on no tab; the tab order dialog and the content slide
        // master view have their buttons (a tab never runs its command).
        [Fact]
        public void TestAndCrashCommandsAreOnNoTabAndTheTabOrderAndSlideMasterViewHaveButtons()
        {
            var crashes = new[]
            {
                "RibbonCauseAccessViolation", "RibbonCauseHardCrash", "RibbonDeadlockUiThread", "RibbonSpinUiThread", "RibbonThrowException",
                "RibbonWasteSomeGdiResources", "RibbonWasteSomeMemory", "RibbonWasteSomeUserResources", "RibbonThrowBackgroundException",
                "RibbonSendErrorSilently"
            };
            WithRibbon(crashes.Select(name => "Zaldaren.Design.Commands.Ribbon." + name + "Command").Concat(new[]
            {
                "ElbeLia.Commands.RibbonTabHomeCommand", "ElbeLia.Commands.TabCommands.RibbonTabDesignCommand",
                "ElbeLia.Commands.TabCommands.RibbonTabViewCommand", "ElbeLia.Commands.TabCommands.RibbonTabDrawingToolsFormatCommand",
                "ElbeLia.Commands.RibbonChunkStoryCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkThemesCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonChunkArrangeCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkProofingCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonChunkViewsCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonTabOrderCommand", "ElbeLia.Commands.RibbonSlideMasterViewCommand"
            }).ToArray(), (window, commands) =>
            {
                var placed = window.Ribbon.Controls.OfType<Zaldaren.Windows.Forms.Ribbon.RibbonTab>()
                    .SelectMany(tab => tab.Chunks.OfType<RibbonChunk>())
                    .SelectMany(chunk => chunk.Items.OfType<RibbonButton>())
                    .Select(button => button.Command).ToList();
                Assert.NotNull(window.Ribbon.FindTab(commands.Get("RibbonTabHome")));
                Assert.All(crashes, name => Assert.DoesNotContain(commands.Get(name), placed));

                Assert.Null(window.Ribbon.FindTab(commands.Get("RibbonTabOrder")));
                Assert.Contains(commands.Get("RibbonTabOrder"), placed);
                Assert.Contains(commands.Get("RibbonSlideMasterView"), placed);
            });
        }

        // A tab shows as its command says: with no project open the Home tab's command hides it,
        // and the converted dial's tab (shown by a title, in no editing context) stays hidden until
        // its command shows it; a selected tab that its command hides gives the selection to a tab
        // that shows.
        [Fact]
        public void ATabShowsOnlyWhileItsCommandIsVisible()
        {
            WithRibbon(new[]
            {
                "ElbeLia.Commands.RibbonTabHomeCommand", "ElbeLia.Commands.TabCommands.RibbonTabInsertCommand",
                "ElbeLia.Commands.DialCommands.RibbonTabDialToolsDesignCommand"
            }, (window, commands) =>
            {
                var (home, insert, dial) = (commands.Get("RibbonTabHome"), commands.Get("RibbonTabInsert"), commands.Get("RibbonTabDialToolsDesign"));
                home.Update();
                insert.Update();
                bool Shows(ICommand command) => window.Ribbon.FindTab(command).GetTabWidget().Visible;
                Assert.False(Shows(home));
                Assert.True(Shows(insert));
                Assert.False(Shows(dial));

                dial.Visible = true;
                Assert.True(Shows(dial));
                window.Ribbon.SelectedTab = window.Ribbon.FindTab(dial);
                dial.Visible = false;
                Assert.False(Shows(dial));
                Assert.Same(window.Ribbon.FindTab(insert), window.Ribbon.SelectedTab);
            });
        }

        // The question views keep the program's own numbers: the Form View button puts the window
        // in the view whose number the window's View reads back in form mode (exMainForm's
        // ViewType.KnowledgeStackMetadata case, read-only here: the window needs WPF), the button
        // reads it back checked and the Question tab's Text chunk shows in it; in the question bank
        // view (the number the window selects the question bank tab for) that tab's command shows
        // it in place of Home. Through the design part's window, which keeps the view it is given.
        [Fact]
        public void TheQuestionViewsKeepTheProgramsOwnNumbers()
        {
            Zaldaren.Tests.Design.CommandTests.InStory(fixture, (file, window) =>
            {
                var library = typeof(ElbeLia.Commands.RibbonTabHomeCommand).Assembly;
                ICommand Make(string name) => (ICommand)Activator.CreateInstance(library.GetType(name, true), true);
                var formView = Make("ElbeLia.Commands.FormViewCommands.RibbonQuestionFormViewCommand");
                var formText = Make("ElbeLia.Commands.FormViewCommands.RibbonChunkFormViewTextCommand");
                formView.Execute();
                Assert.Equal(Zaldaren.Design.UI.ViewType.KnowledgeStackMetadata, window.View);
                Assert.Equal("FormView", ElbeLia.Design.exView.GetViewName(window.View));
                formView.Update();
                formText.Update();
                Assert.True(formView.Checked);
                Assert.True(formText.Visible);

                window.View = ElbeLia.Design.exView.QuestionBanks;
                var (banks, home) = (Make("ElbeLia.Commands.RibbonTabQuestionBanksCommand"), Make("ElbeLia.Commands.RibbonTabHomeCommand"));
                banks.Update();
                home.Update();
                Assert.True(banks.Visible);
                Assert.False(home.Visible);
            });
        }

        // The AI panel's entry, shown while a slide is edited, hides once the window turns to the
        // preview (a view without it) while the slide stays the same.
        [Fact]
        public void TheAiPanelEntryHidesWhenTheWindowTurnsToAViewWithoutIt()
        {
            Zaldaren.Tests.Design.CommandTests.InStory(fixture, (file, window) =>
            {
                var storyCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                using var commands = new Zaldaren.Windows.Forms.Commands.UICommands();
                try
                {
                    commands.LoadFromAssembly(new Zaldaren.Tests.Design.CommandTests.ProgramCommandClasses(new[] { "SidePanelAi" }));
                    Zaldaren.Windows.Forms.Instances.UICommands = commands;
                    var ai = commands.GetCommand<ElbeLia.Commands.SidePanelAiCommand>();
                    ai.Visible = true;
                    window.View = 3;
                    Zaldaren.Design.Commands.Command.NotifyViewChanged();
                    commands.DoEvents();
                    Assert.False(ai.Visible);
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = storyCommands;
                }
            });
        }

        // Each object's commands sit on its tab in a chunk that shows: the mouse cursor's on the
        // Mouse tab, the converted dial's (its remove button among them) on the Dial tab and not
        // the built-in dial's, the audio captions on the Sound tab and not the Movie tab; the zoom
        // shortcuts' blank base is on no tab.
        [Fact]
        public void TheMouseDialAndSoundTabsHoldTheirButtonsInChunksThatShow()
        {
            var mouse = new[] { "RibbonMouseClickSingle", "RibbonMouseStraightPath", "RibbonMouseEffects" };
            var audioCaptions = new[] { "RibbonAddAudioCaptions", "RibbonEditAudioCaptions", "RibbonAccessibilityImportAudioCaptions" };
            WithRibbon(new[]
            {
                "ElbeLia.Commands.RibbonTabMouseCommand", "ElbeLia.Commands.RibbonChunkMouseCommand", "ElbeLia.Commands.RibbonChunkInteractionCommand",
                "ElbeLia.Commands.RibbonMouseClickSingleCommand", "ElbeLia.Commands.RibbonMouseStraightPathCommand", "ElbeLia.Commands.RibbonMouseEffects",
                "ElbeLia.Commands.DialCommands.RibbonTabDialToolsDesignCommand", "ElbeLia.Commands.DialCommands.RibbonTabBuiltInDialToolsDesignCommand",
                "ElbeLia.Commands.DialCommands.RibbonChunkDialOptionsCommand", "ElbeLia.Commands.DialCommands.RibbonDialRemoveCommand",
                "ElbeLia.Commands.TabCommands.RibbonTabSoundToolsOptionsCommand", "ElbeLia.Commands.TabCommands.RibbonTabMovieToolsOptionsCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonChunkSoundOptionsCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkClosedCaptionsCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonChunkMovieOptionsCommand", "Zaldaren.Design.Commands.Ribbon.RibbonAddAudioCaptionsCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonEditAudioCaptionsCommand", "Zaldaren.Design.Commands.Ribbon.RibbonAccessibilityImportAudioCaptionsCommand",
                "ElbeLia.Commands.TabCommands.RibbonTabButtonToolsFormatCommand", "Zaldaren.Design.Commands.Ribbon.RibbonChunkButtonStylesCommand",
                "Zaldaren.Design.Commands.Ribbon.RibbonZoomButtonCommand"
            }, (window, commands) =>
            {
                RibbonChunk ChunkOf(string tab, string name) => window.Ribbon.FindTab(commands.Get(tab)).Chunks.OfType<RibbonChunk>()
                    .SingleOrDefault(chunk => chunk.Items.OfType<ICommandControl>().Any(control => control.Command == commands.Get(name)));
                void ShowsOn(string tab, IEnumerable<string> names)
                {
                    foreach (var name in names)
                    {
                        var chunk = ChunkOf(tab, name);
                        Assert.NotNull(chunk);
                        chunk.Command.Update();
                        Assert.True(chunk.Visible, name);
                    }
                }

                ShowsOn("RibbonTabMouse", mouse);
                ShowsOn("RibbonTabDialToolsDesign", new[] { "RibbonDialRemove" });
                Assert.Null(ChunkOf("RibbonTabBuiltInDialToolsDesign", "RibbonDialRemove"));
                ShowsOn("RibbonTabSoundToolsOptions", audioCaptions);
                Assert.All(audioCaptions, name => Assert.Null(ChunkOf("RibbonTabMovieToolsOptions", name)));
                Assert.DoesNotContain(window.Ribbon.Controls.OfType<Zaldaren.Windows.Forms.Ribbon.RibbonTab>()
                    .SelectMany(tab => tab.Chunks.OfType<RibbonChunk>()).SelectMany(chunk => chunk.Items.OfType<RibbonButton>()),
                    button => button.Command == commands.Get("RibbonZoomButton"));
            });
        }

        // The rules the main window is handed for its selection's tab: a table gets the Table tab
        // of the shipped definitions, a table after another object's context (a mixed selection)
        // none, and a picture is left to the window's own contexts; through the module's lookup of
        // the window's tabs (the module's Load and the window that joins them need WPF to load).
        [Fact]
        public void TheRulesGiveATableItsTabAMixedSelectionNoneAndLeaveAPictureToTheWindow()
        {
            Zaldaren.Tests.Design.CommandTests.InStory(fixture, (file, _) =>
            {
                var slide = file.Story.Scenes.SelectMany(scene => scene.Slides).Single();
                // made as the program's factory makes it (its initialization stops at (a) under Mono)
                var table = Zaldaren.Design.ShapeFactory.Create<ElbeLia.Shapes.Controls.Tables.TableShape>(_ => { });
                var picture = Zaldaren.Tests.Design.CommandTests.AddPicture(slide, System.Drawing.RectangleF.Empty);
                WithRibbon(new[] { "ElbeLia.Commands.TableCommands.RibbonTabTableToolsDesignCommand" }, (window, commands) =>
                {
                    var rules = new ElbeLia.Forms.RibbonEditingContextRules(ElbeLia.Module.IsEditingContextTabLoaded);
                    Assert.Equal(Tuple.Create("Table", true), rules.GetEditingContextForShape(table, null));
                    Assert.Equal(Tuple.Create(string.Empty, true), rules.GetEditingContextForShape(table, "Picture"));
                    Assert.Equal(Tuple.Create(string.Empty, false), rules.GetEditingContextForShape(picture, null));
                });
            });
        }

        // A sound selected on the stage, with nothing else called, has its tab's Play Across Slides
        // enabled once the window's messages are handled (the commands' pass when the program is
        // idle); each click of its button turns it on or off once (the check the command works out
        // in its own update ran it again, without end).
        [Fact]
        public void ASelectedSoundEnablesPlayAcrossSlidesInTheNextPassAndEachClickTurnsItOnce()
        {
            InStoryWithRibbon(new[] { "RibbonTabSoundToolsOptions", "RibbonChunkSoundOptions", "RibbonPlaySoundAcrossSlides" }, (slide, window, commands) =>
            {
                var play = commands.GetCommand("RibbonPlaySoundAcrossSlides");
                var button = Items(window).OfType<RibbonButton>().Single(item => item.Command == play);
                var sound = Zaldaren.Design.ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide));
                sound.SelectOnly(Zaldaren.Design.ShapeSelectionReason.Added);
                Assert.False(play.Enabled);
                // as the message loop does once it has nothing left to handle
                Application.RaiseIdle(EventArgs.Empty);
                Assert.True(play.Enabled);
                Assert.True(button.Enabled);

                var runs = 0;
                play.Executing += (sender, e) =>
                {
                    if (++runs > 1)
                        throw new InvalidOperationException("Play Across Slides ran again within one click");
                };
                button.PerformActivate();
                Assert.True(sound.PlayAll);
                Assert.True(play.Checked);
                runs = 0;
                button.PerformActivate();
                Assert.False(sound.PlayAll);
                Assert.False(play.Checked);
            });
        }

        // The pointer's Enter From popup: its Left tile draws an arrow pointing right, the way the
        // pointer comes in.
        [Fact]
        public void TheEnterFromPopupsLeftTileDrawsAnArrowPointingRight()
        {
            using var popup = new ElbeLia.Ribbon.Popups.MouseEntranceDirectionPopup();
            popup.PopulateGallery();
            var tile = Assert.IsType<ElbeLia.Ribbon.Popups.MouseEntranceDirectionGalleryButton>(popup.Gallery.Items[3]);
            Assert.Equal(Zaldaren.Enums.Direction.Left, tile.Direction);
            using var bitmap = new System.Drawing.Bitmap(30, 30);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            using (var context = new Zaldaren.Ribbon.Rendering.RenderingContext(graphics, null, System.Drawing.SystemFonts.DefaultFont, false, false, System.Drawing.Color.Black, System.Drawing.Color.Gray))
            {
                graphics.Clear(System.Drawing.Color.White);
                tile.Layout(new System.Drawing.Rectangle(0, 0, 30, 30));
                typeof(ElbeLia.Ribbon.Popups.MouseEntranceDirectionGalleryButton)
                    .GetMethod("DrawContent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
                    .Invoke(tile, new object[] { context, default(Zaldaren.Ribbon.Rendering.DrawState) });
            }

            // The dark pixels lie along a row, and the arrowhead makes the right half the taller.
            var dark = (from x in Enumerable.Range(0, 30) from y in Enumerable.Range(0, 30)
                        where bitmap.GetPixel(x, y).R < 100 select (x, y)).ToList();
            Assert.NotEmpty(dark);
            int Height(IEnumerable<(int x, int y)> points) => points.Max(p => p.y) - points.Min(p => p.y);
            Assert.True(dark.Max(p => p.x) - dark.Min(p => p.x) > Height(dark));
            var middle = (dark.Max(p => p.x) + dark.Min(p => p.x)) / 2;
            Assert.True(Height(dark.Where(p => p.x > middle)) > Height(dark.Where(p => p.x < middle)));
        }

        // The check box entries of the definitions (the alt-text box of a selected object, the
        // table's header row) are check boxes bound to their commands; a click on the alt-text box
        // changes whether the selected picture is accessible, and the next pass keeps it. (A
        // table's own state stops under Mono at (a).)
        [Fact]
        public void ACheckBoxEntryIsACheckBoxWhoseClickChangesTheSelectedObject()
        {
            InStoryWithRibbon(new[]
            {
                "RibbonTabDrawingToolsFormat", "RibbonChunkArrange", "RibbonAccessibilityAltTextCheckbox",
                "RibbonTabTableToolsDesign", "RibbonChunkTableStyles", "RibbonTableHeaderRow"
            }, (slide, window, commands) =>
            {
                var items = Items(window);
                var altText = commands.GetCommand("RibbonAccessibilityAltTextCheckbox");
                var headerRow = commands.GetCommand("RibbonTableHeaderRow");
                var box = items.OfType<RibbonCheckBox>().Single(item => item.Command == altText);
                Assert.Contains(items, item => item is RibbonCheckBox other && other.Command == headerRow);
                Assert.DoesNotContain(items, item => item is RibbonButton button && (button.Command == altText || button.Command == headerRow));

                var picture = Zaldaren.Tests.Design.CommandTests.AddPicture(slide, new System.Drawing.RectangleF(10, 10, 40, 30));
                picture.SelectOnly(Zaldaren.Design.ShapeSelectionReason.Added);
                Application.RaiseIdle(EventArgs.Empty);
                var accessible = picture.IsAccessible;
                Assert.Equal(accessible, box.Checked);

                box.PerformActivate();
                Assert.Equal(!accessible, picture.IsAccessible);
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Equal(!accessible, picture.IsAccessible);
                Assert.Equal(!accessible, box.Checked);
                box.PerformActivate();
                Assert.Equal(accessible, picture.IsAccessible);
            });
        }

        // The storyboard's "new slide" entry of a message slide type is labelled with that type, and
        // its undo step is named the same.
        [Fact]
        public void ANewFeedbackSlideEntryIsLabelledWithItsSlideType()
        {
            var button = new ElbeLia.Storyboard.BlankFeedBackSlideGalleryButton(null, Zaldaren.Enums.MessageSlideType.correct);

            var label = string.Format(Zaldaren.Resources.Properties.Resources.NewXSlide, ElbeLia.MessageSlideTypeInfo.GetName(Zaldaren.Enums.MessageSlideType.correct));
            Assert.Equal(label, button.Text);
            Assert.Equal(label, button.HistoryText);
        }

        private static System.Collections.Generic.List<Zaldaren.Ribbon.Items.WidgetBase> Items(MainFormBase window) =>
            window.Ribbon.Controls.OfType<Zaldaren.Windows.Forms.Ribbon.RibbonTab>()
                .SelectMany(tab => tab.Chunks.OfType<RibbonChunk>())
                .SelectMany(chunk => chunk.Items.Cast<Zaldaren.Ribbon.Items.WidgetBase>()).ToList();

        /// <summary>
        /// A new story's slide on the stage of the design part's main window, and the window's
        /// ribbon built from the shipped definitions over the program's own command set, holding the
        /// library's command classes of the given names.
        /// </summary>
        private void InStoryWithRibbon(string[] names, Action<Zaldaren.Design.ISlideBase, MainFormBase, Zaldaren.Windows.Forms.Commands.UICommands> check)
        {
            Zaldaren.Tests.Design.CommandTests.InStory(fixture, (file, _) =>
            {
                var slide = file.Story.Scenes.SelectMany(scene => scene.Slides).Single();
                var storyCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                var saved = ContainerFactoryBase.Container;
                // the UI thread's scheduler as 083's module registers it (the accessibility commands
                // observe their messages on it)
                using var scope = saved.BeginLifetimeScope(b => b.Register(_ => new System.Reactive.Concurrency.SynchronizationContextScheduler(System.Threading.SynchronizationContext.Current)).As<System.Reactive.Concurrency.IScheduler>());
                ContainerFactoryBase.UpdateContainerForTests(scope);
                using var commands = new Zaldaren.Windows.Forms.Commands.UICommands();
                try
                {
                    commands.LoadFromAssembly(new Zaldaren.Tests.Design.CommandTests.ProgramCommandClasses(names));
                    Zaldaren.Windows.Forms.Instances.UICommands = commands;
                    using var window = new RibbonWindow { Size = new System.Drawing.Size(1000, 700) };
                    window.Show();
                    Application.DoEvents();
                    check(slide, window, commands);
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = storyCommands;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            });
        }

        /// <summary>
        /// Opens the window over the program's modules, with no project open and nothing selected,
        /// and the given command classes as the program's command set.
        /// </summary>
        private void WithRibbon(string[] commandTypes, Action<MainFormBase, CommandSet> check)
        {
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                var saved = ContainerFactoryBase.Container;
                var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                using var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture));
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var library = typeof(ElbeLia.Commands.RibbonTabHomeCommand).Assembly;
                    var commands = new CommandSet(commandTypes.Select(name => library.GetType(name, true)));
                    Zaldaren.Windows.Forms.Instances.UICommands = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(commands);
                    using var window = new RibbonWindow { Size = new System.Drawing.Size(1000, 700) };
                    window.Show();
                    Application.DoEvents();
                    check(window, commands);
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

        private sealed class CommandSet : IInterceptor
        {
            private readonly ICommand[] commands;

            public CommandSet(IEnumerable<Type> types)
            {
                commands = types.Select(type => (ICommand)Activator.CreateInstance(type, true)).ToArray();
            }

            public ICommand Get(string name) => commands.First(command => CommandAttribute.GetName(command.GetType()) == name);

            public void Intercept(IInvocation invocation)
            {
                invocation.ReturnValue = invocation.Method.Name switch
                {
                    "GetCommand" when invocation.Method.IsGenericMethod => commands.FirstOrDefault(invocation.GenericArguments[0].IsInstanceOfType),
                    "GetCommand" => commands.FirstOrDefault(command => CommandAttribute.GetName(command.GetType()) == (string)invocation.Arguments[0]),
                    "ToArray" => commands,
                    _ => throw new NotSupportedException(invocation.Method.Name)
                };
            }
        }
    }
}
