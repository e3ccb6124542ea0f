using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autofac;
using ElbeLia;
using ElbeLia.Triggers.Internal.ViewModel;
using Xunit;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Action = Zaldaren.Design.Triggers.Action;
using ISlide = Zaldaren.Design.ISlide;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

namespace Zaldaren.Tests.Triggers
{
    /// <summary>
    /// The triggers part as the authoring program joins it: its module registered over the
    /// program's modules, a new story with a slide, pictures on it, and triggers made, listed,
    /// moved by the change rules and published through the module's classes.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TriggerJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public TriggerJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The wizard's create (TriggerWizardView.CreateNew without its window): a new trigger
        // wrapped for the selected picture, set up by the initializer, its action chosen inside
        // the change scope; closing the scope runs the change rules. (The wizard's lines can't be
        // built here: their items hold WPF's Visibility, which Mono lacks.)
        [Fact]
        public void ATriggerMadeAsTheWizardMakesItIsCommittedToTheSelectedObject()
        {
            WithStory((scope, file, slide) =>
            {
                var picture = AddPicture(slide, "Logo");
                var trigger = CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);

                Assert.Same(trigger.LegacyTrigger, Assert.Single(picture.Triggers));
                Assert.Equal("OnClick", trigger.LegacyTrigger.Data.OnStringEvent);
                Assert.Equal(Action.exitProject, trigger.LegacyTrigger.Data.Action);
                Assert.Equal(picture.Guid, trigger.SourceObjectGuid);
            });
        }

        // The side panel's view model over the current slide: one group per object, in it one
        // group per event, in that the triggers with their actions.
        [Fact]
        public void TheSidePanelListsTriggersGroupedByObjectEventAndAction()
        {
            WithStory((scope, file, slide) =>
            {
                var list = scope.Resolve<TriggersListViewModel>();
                var logo = AddPicture(slide, "Logo");
                var photo = AddPicture(slide, "Photo");
                CreateAsWizard(scope, logo, wrapper => wrapper.Action = Action.exitProject);
                CreateAsWizard(scope, photo, wrapper => wrapper.Action = Action.exitProject);
                CreateAsWizard(scope, photo, wrapper => wrapper.Action = Action.restartProject);
                CreateAsWizard(scope, photo, wrapper =>
                {
                    wrapper.Action = Action.CloseWindow;
                    wrapper.OnStringEvent = "OnDoubleClick";
                });

                var listed = list.TriggerGroupManager.Groups.Select(group =>
                        string.Join(",", group.Titles) + ": " + string.Join(" | ", group.Groups.Select(events =>
                            string.Join(", ", events.Items.Select(item => item.Trigger.OnStringEvent + " " + item.Trigger.Action)))))
                    .ToArray();
                Assert.Equal(
                    new[]
                    {
                        "Logo: OnClick exitProject",
                        "Photo: OnClick exitProject, OnClick restartProject | OnDoubleClick CloseWindow",
                    },
                    listed);
            });
        }

        // A renamed picture: the panel lists its trigger again, under the new name.
        [Fact]
        public void ARenamedObjectKeepsItsTriggerUnderItsNewName()
        {
            WithStory((scope, file, slide) =>
            {
                var list = scope.Resolve<TriggersListViewModel>();
                var picture = AddPicture(slide, "Logo");
                var trigger = CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);

                picture.TypeName = "Badge";

                var group = Assert.Single(list.TriggerGroupManager.Groups);
                Assert.Equal(new[] { "Badge" }, group.Titles);
                Assert.Equal(trigger.Guid, Assert.Single(Assert.Single(group.Groups).Items).Trigger.Guid);
                Assert.Same(trigger.LegacyTrigger, Assert.Single(picture.Triggers));
            });
        }

        // The side panel renders a trigger's action from its tagged sentence: the action's words,
        // then the target it names (the slide it jumps to).
        [Fact]
        public void TheSidePanelRendersATriggersActionAndItsTarget()
        {
            WithStory((scope, file, slide) =>
            {
                var list = scope.Resolve<TriggersListViewModel>();
                var picture = AddPicture(slide, "Logo");
                var other = AddSlide(file);
                ProjectProvider.CurrentSlide = slide;
                CreateAsWizard(scope, picture, wrapper =>
                {
                    wrapper.Action = Action.jumpToSlide;
                    wrapper.JumpToSlideGuid = other.Guid;
                });

                var item = Assert.Single(Assert.Single(Assert.Single(list.TriggerGroupManager.Groups).Groups).Items);
                var blocks = item.Action.SelectMany(line => line.Blocks).ToList();
                Assert.Equal(3, blocks.Count);
                Assert.Equal("Jump to slide", blocks[0].DisplayText);
                Assert.Equal(" ", blocks[1].DisplayText);
                Assert.False(string.IsNullOrWhiteSpace(blocks[2].DisplayText));
            });
        }

        // Copy as the panel's copy makes the data (the trigger prepared, written as XML), and the
        // module's paste handler pasting it onto another slide with nothing selected: the slide
        // gets a clone of its own.
        [Fact]
        public void ATriggerCopiedAndPastedOntoAnotherSlideIsClonedOntoIt()
        {
            WithStory((scope, file, slide) =>
            {
                var picture = AddPicture(slide, "Logo");
                var trigger = CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);
                trigger.LegacyTrigger.PrepareForCopy();
                System.Windows.Forms.IDataObject data;
                using (var copied = new TriggerClipboardData(new List<ITriggerBase> { trigger.LegacyTrigger }))
                {
                    data = copied.GetDataObject();
                }

                var other = AddSlide(file);
                ProjectProvider.CurrentSlide = other;
                Assert.True(scope.ResolveNamed<IPasteHandler>("Trigger").Paste(data, other, false));

                var pasted = Assert.Single(other.Triggers);
                Assert.Equal(Action.exitProject, pasted.Data.Action);
                Assert.Equal("OnClick", pasted.Data.OnStringEvent);
                Assert.NotEqual(trigger.Guid, pasted.Guid);
                Assert.Same(trigger.LegacyTrigger, Assert.Single(picture.Triggers));
            });
        }

        // The panel is held still while an update is open (the wizard holds it while it is
        // shown): it is rebuilt when the last update closes, unless every holder cancels (the
        // wizard's Cancel).
        [Fact]
        public void ThePanelIsRebuiltWhenItsUpdatesCloseUnlessEveryHolderCancels()
        {
            WithStory((scope, file, slide) =>
            {
                var manager = scope.Resolve<TriggersListViewModel>().TriggerGroupManager;
                var picture = AddPicture(slide, "Logo");

                using (manager.BeginUpdate(() => true))
                {
                    picture.Triggers.Add(TriggerBaseCreator.Create(data =>
                    {
                        data.OnStringEvent = "OnClick";
                        data.Action = Action.exitProject;
                    }));
                }

                Assert.Empty(manager.Groups);

                using (manager.BeginUpdate(() => true))
                using (manager.BeginUpdate())
                {
                    Assert.Empty(manager.Groups);
                }

                Assert.Equal(new[] { "Logo" }, Assert.Single(manager.Groups).Titles);
            });
        }

        // The change rules: a trigger whose source becomes another object moves to that object's
        // triggers when the change closes; a cancelled change (the wizard's Cancel) moves nothing.
        [Fact]
        public void ATriggerMovesToItsNewSourceObjectUnlessTheChangeIsCancelled()
        {
            WithStory((scope, file, slide) =>
            {
                var logo = AddPicture(slide, "Logo");
                var photo = AddPicture(slide, "Photo");
                var trigger = CreateAsWizard(scope, logo, wrapper => wrapper.Action = Action.exitProject);
                var rules = scope.Resolve<ITriggerChangedRulesService>();

                using (var change = rules.BeginChange(trigger))
                {
                    trigger.SourceObjectGuid = photo.Guid;
                    change.Canceled = true;
                }

                Assert.Same(trigger.LegacyTrigger, Assert.Single(logo.Triggers));

                using (rules.BeginChange(trigger))
                {
                    // A nested change joins the open one: the rules run once, when the outer closes.
                    using (rules.BeginChange(trigger))
                    {
                        trigger.SourceObjectGuid = photo.Guid;
                    }

                    Assert.Same(trigger.LegacyTrigger, Assert.Single(logo.Triggers));
                }

                Assert.Empty(logo.Triggers);
                Assert.Same(trigger.LegacyTrigger, Assert.Single(photo.Triggers));
            });
        }

        // An event of the slide's own (a variable changes): the state clean-up rules make the
        // slide its source before the edit-completed rules move the trigger to its owner.
        [Fact]
        public void ATriggerWhoseEventBelongsToTheSlideMovesToTheSlide()
        {
            WithStory((scope, file, slide) =>
            {
                var picture = AddPicture(slide, "Logo");
                var trigger = CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);

                using (scope.Resolve<ITriggerChangedRulesService>().BeginChange(trigger))
                {
                    trigger.OnStringEvent = "OnVariableValueChange";
                }

                Assert.Empty(picture.Triggers);
                Assert.Same(trigger.LegacyTrigger, Assert.Single(slide.Triggers));
            });
        }

        // An adjust-variable trigger switched from a value to a random number: the story is marked
        // changed, as for the trigger's other values.
        [Fact]
        public void ATriggerSwitchedToARandomNumberMarksTheStoryChanged()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = CreateAsWizard(scope, AddPicture(slide, "Logo"), wrapper => wrapper.Action = Action.adjustVar);
                file.IsDirty = false;

                trigger.AssignmentType = AssignmentType.Random;

                Assert.True(file.IsDirty);
            });
        }

        // The enabled icon of a disabled trigger clicked inside a selection that holds an enabled
        // one: the whole selection takes the state the tooltip announces, disabled.
        [Fact]
        public void ClickingADisabledTriggersIconInsideASelectionWithEnabledOnesDisablesThemAll()
        {
            WithStory((scope, file, slide) =>
            {
                var manager = scope.Resolve<TriggersListViewModel>().TriggerGroupManager;
                var picture = AddPicture(slide, "Logo");
                CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);
                CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.restartProject).Enabled = false;
                var selection = scope.Resolve<ISelection>();
                selection.AddToSelection(manager.CurrentGroupResult.WrappedTriggers.ToArray());
                var disabled = selection.CurrentTriggers.Single(trigger => !trigger.Enabled);

                scope.Resolve<TriggerItemAdornerViewModel>().ToggleSelection(disabled);

                Assert.Equal(2, selection.CurrentTriggers.Length);
                Assert.All(selection.CurrentTriggers, trigger => Assert.False(trigger.Enabled));
            });
        }

        // A key-press trigger's lines group it by its key: once the key is changed, their group
        // key is that of the new key.
        [Fact]
        public void AKeyPressTriggersGroupKeyFollowsAChangedKey()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = CreateAsWizard(scope, AddPicture(slide, "Logo"), wrapper =>
                {
                    wrapper.Action = Action.exitProject;
                    wrapper.OnStringEvent = "OnKeyPress";
                    wrapper.OnKeyPressData = System.Windows.Forms.Keys.A;
                });
                var lines = scope.Resolve<TriggerLines.Factory>()(trigger, false);
                var before = lines.TriggerGroupKey;

                trigger.OnKeyPressData = System.Windows.Forms.Keys.B;

                Assert.NotEqual(before, lines.TriggerGroupKey);
            });
        }

        // A seek-timeline trigger of a slide, published: the module's seek publisher turns it into
        // a seek to 2.5 s on the slide's timeline followed by a play, under the trigger's conditions.
        [Fact]
        public void ASeekTriggerIsPublishedIntoThePlayersActionList()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = AddSeekTrigger(slide, data => data.SeekTimelineData.TimeSeconds = 2.5);
                var actions = new bwActionList();

                TriggerPublish.PublishActions(actions, null, null, trigger, null, null, false, false, null, null);

                var published = Flatten(actions).ToList();
                var seek = Assert.Single(published.OfType<bwActSeekTimeline>());
                Assert.Equal(2500, seek.Position);
                Assert.False(seek.UseRelativeTime);
                Assert.IsType<bwActPlayTimeline>(published[published.IndexOf(seek) + 1]);
            });
        }

        // A seek by a relative time, then a pause: the offset in milliseconds, marked relative.
        [Fact]
        public void ARelativeSeekIsPublishedAsARelativeSeekAndAPause()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = AddSeekTrigger(slide, data =>
                {
                    data.SeekTimelineData.UseRelativeTime = true;
                    data.SeekTimelineData.RelativeTime = -1.25;
                    data.SeekTimelineData.PlaybackState = Zaldaren.Enums.SeekPlaybackState.Pause;
                });
                var actions = new bwActionList();

                TriggerPublish.PublishActions(actions, null, null, trigger, null, null, false, false, null, null);

                var published = Flatten(actions).ToList();
                var seek = Assert.Single(published.OfType<bwActSeekTimeline>());
                Assert.Equal(-1250, seek.Position);
                Assert.True(seek.UseRelativeTime);
                Assert.IsType<bwActPauseAnimations>(published[published.IndexOf(seek) + 1]);
            });
        }

        // A seek whose time the wizard left unassigned, or whose target is no slide of the
        // trigger's, publishes nothing.
        [Fact]
        public void ASeekWithoutTimeOrTargetPublishesNothing()
        {
            WithStory((scope, file, slide) =>
            {
                var unassigned = AddSeekTrigger(slide, data => data.SeekTimelineData.TimeSeconds = -2147483646d);
                var noTarget = AddSeekTrigger(slide, data => data.SeekTimelineData.Target = Guid.NewGuid());
                var actions = new bwActionList();

                TriggerPublish.PublishActions(actions, null, null, unassigned, null, null, false, false, null, null);
                TriggerPublish.PublishActions(actions, null, null, noTarget, null, null, false, false, null, null);

                Assert.Empty(Flatten(actions).OfType<bwActSeekTimeline>());
            });
        }

        // The panel's numeric editor is one shared control: a value below 0 opened after a random
        // bound (0 and up) was edited keeps its value when the editor closes.
        [Fact]
        public void ANumberOpenedAfterARandomBoundKeepsItsValue()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = CreateAsWizard(scope, AddPicture(slide, "Logo"), wrapper =>
                {
                    wrapper.Action = Action.adjustVar;
                    wrapper.DoubleValue = -5;
                });
                using (var list = new ElbeLia.Triggers.Internal.View.TriggersList())
                {
                    list.EditorFactory.Create(new ElbeLia.Triggers.Internal.ViewModel.Blocks.AssignmentValueNumericRandomBlock(trigger, scope.Resolve<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.RandomMinUnitFactory>().Ungrouped)).Show(new Rectangle(0, 0, 80, 20), null, null);
                    list.HideControls();
                    list.EditorFactory.Create(new ElbeLia.Triggers.Internal.ViewModel.Blocks.AssignmentValueNumericBlock(trigger, scope.Resolve<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.DoubleValueUnitFactory>().Ungrouped)).Show(new Rectangle(0, 0, 80, 20), null, null);
                    list.HideControls();
                }

                Assert.Equal(-5, trigger.DoubleValue);
            });
        }

        // A true/false variable set to true reads back true, stored in the saved form.
        [Fact]
        public void ABooleanSetToTrueReadsBackTrue()
        {
            WithStory((scope, file, slide) =>
            {
                var trigger = CreateAsWizard(scope, AddPicture(slide, "Logo"), wrapper => wrapper.Action = Action.adjustVar);

                trigger.BoolValue = true;

                Assert.True(trigger.BoolValue);
                Assert.Equal("true", trigger.LegacyTrigger.Data.BoolValue);
            });
        }

        // Selecting a trigger that can move up tells the panel's move-up command to look again.
        [Fact]
        public void TheMoveCommandReportsAChangedSelection()
        {
            WithStory((scope, file, slide) =>
            {
                var picture = AddPicture(slide, "Logo");
                CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.exitProject);
                CreateAsWizard(scope, picture, wrapper => wrapper.Action = Action.restartProject);
                var list = scope.Resolve<TriggersListViewModel>();
                var raised = 0;
                list.MoveTriggerUpCommand.CanExecuteChanged += (sender, e) => raised++;

                list.Selection.CurrentTrigger = list.TriggerGroupManager.CurrentGroupResult.WrappedTriggers.Last();

                Assert.True(list.MoveTriggerUpCommand.CanExecute(null));
                Assert.NotEqual(0, raised);
            });
        }

        private static ITriggerBase AddSeekTrigger(ISlide slide, Action<ITriggerData> configure)
        {
            var trigger = TriggerBaseCreator.Create(data =>
            {
                data.OnStringEvent = "OnStart";
                data.Action = Action.SeekTimeline;
                data.SeekTimelineData.Target = slide.Guid;
                data.SeekTimelineData.ModifyPlaybackState = true;
                data.SeekTimelineData.PlaybackState = Zaldaren.Enums.SeekPlaybackState.Play;
                configure(data);
            });
            slide.Triggers.Add(trigger);
            return trigger;
        }

        private static IEnumerable<bwAction> Flatten(bwActionList list)
        {
            foreach (var action in list.Actions)
            {
                yield return action;
                if (action is bwActIfThen ifThen)
                {
                    foreach (var inner in Flatten(ifThen.ThenActions))
                    {
                        yield return inner;
                    }
                }
            }
        }

        /// <summary>
        /// As the wizard's create does for the selected shape, less its window: the panel held
        /// still, the new trigger wrapped for the shape and initialized, its values set inside a
        /// change scope.
        /// </summary>
        private static ITrigger CreateAsWizard(ILifetimeScope scope, Picture provider, Action<ITrigger> configure)
        {
            provider.SelectOnly(ShapeSelectionReason.Added);
            ITrigger wrapper;
            using (scope.Resolve<ITriggerGroupManager>().BeginUpdate(() => false))
            {
                wrapper = scope.Resolve<ITriggerWrapperFactory>().Create(TriggerBaseCreator.Create(), _ => null, null, provider);
                scope.Resolve<ITriggerInitializer>().Initialize(wrapper);
                using (scope.Resolve<ITriggerChangedRulesService>().BeginChange(wrapper))
                {
                    configure(wrapper);
                }
            }

            return wrapper;
        }

        private static Picture AddPicture(ISlide slide, string name)
        {
            using (var image = new Bitmap(40, 30))
            {
                var picture = ShapeFactory.Create<Picture>(shape => shape.Initialize(slide, image));
                // As the rename command names a shape.
                picture.TypeName = name;
                return picture;
            }
        }

        private static ISlide AddSlide(StoryFile file)
        {
            var before = file.Story.Scenes.SelectMany(scene => scene.Slides).ToList();
            var command = new ElbeLia.Commands.NewSlideCommand();
            command.Update();
            command.Execute(Array.Empty<object>());
            return file.Story.Scenes.SelectMany(scene => scene.Slides).Except(before).Single();
        }

        private void WithStory(Action<ILifetimeScope, StoryFile, ISlide> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(builder =>
                   {
                       CreateStoryTests.RegisterProgramModules(builder, fixture);
                       // As the program's module (033) and 020's module register them.
                       builder.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                       builder.RegisterType<Zaldaren.Windows.Forms.WaitCursorWrapper>().SingleInstance().AsImplementedInterfaces();
                       RegisterTriggersModule(builder);
                   }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var savedTimelineFactory = Zaldaren.Timeline.Model.Instances.ClassFactory;
                try
                {
                    // As the program's module sets the story's class factory, and the program the
                    // editor's slide timeline.
                    var factory = new exClassFactory();
                    Zaldaren.Design.Instances.ClassFactory = factory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = factory;
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var slide = AddSlide(file);
                    ProjectProvider.CurrentSlide = slide;
                    test(scope, file, slide);
                    file.Close();
                }
                finally
                {
                    // The panel's manager listens to the program's messages for as long as the
                    // program runs; this scope's ends here.
                    ((TriggerGroupManager)scope.Resolve<ITriggerGroupManager>()).Dispose();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = savedTimelineFactory;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        /// <summary>
        /// The module's registrations, each as its Load makes it, but for those whose type Mono
        /// can't load (the automation service keeps the WPF wizard window in a field).
        /// </summary>
        internal static void RegisterTriggersModule(ContainerBuilder builder)
        {
            var registrations = new ContainerBuilder();
            typeof(ElbeLia.Triggers.Module).GetMethod("Load", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(new ElbeLia.Triggers.Module(), new object[] { registrations });
            var callbacks = (IEnumerable<Autofac.Builder.DeferredCallback>)typeof(ContainerBuilder)
                .GetField("_configurationCallbacks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(registrations);
            foreach (var callback in callbacks.ToList())
            {
                var register = callback.Callback;
                builder.RegisterCallback(registry =>
                {
                    try
                    {
                        register(registry);
                    }
                    catch (TypeLoadException)
                    {
                    }
                });
            }
        }
    }
}
