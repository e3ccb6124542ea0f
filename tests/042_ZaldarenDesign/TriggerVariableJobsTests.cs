using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Action = Zaldaren.Design.Triggers.Action;
using ISlide = Zaldaren.Design.ISlide;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// A story's variables and a trigger that tests and changes one, as the variables dialog and
    /// the trigger wizard make them, saved and published into the player's actions.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TriggerVariableJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public TriggerVariableJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A number variable (the variables dialog's New) and a slide trigger adding 5 to it while it
        // is under 10: the trigger saved and read back, published as an
        // if-then on the player's variable around the variable's change.
        [Fact]
        public void ATriggerWithAConditionOnAVariableIsSavedAndPublishedIntoThePlayersActions()
        {
            WithStory((file, slide) =>
            {
                var score = new Variable("Score", VariableDataType.Number, "0");
                file.Story.Variables.Add(score);
                var trigger = TriggerBaseCreator.Create(data =>
                {
                    data.OnStringEvent = "OnStart";
                    data.Action = Action.adjustVar;
                    data.VariableGuid = score.Guid;
                    data.VariableOperator = Operators.Addition;
                    data.VariableValue1 = "5";
                });
                slide.Triggers.Add(trigger);
                trigger.Conditions.AddCondition(condition =>
                {
                    condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                    condition.VariableGuid = score.Guid;
                    condition._Operator = Operators.LessThan;
                    condition.FloatValue1 = 10;
                });

                // The story's save stops at its theme's colours under Mono (WPF colours): the
                // slide's trigger is written as the story writes it and read back as it reads it.
                XElement saved;
                using (var writer = new EmptyWriter())
                {
                    saved = trigger.CreateXElement(writer);
                }

                slide.Triggers.Remove(trigger);
                using (var context = new EmptyStreamingContext())
                {
                    slide.Triggers.Add(context.CreateTrigger(saved));
                }

                var loaded = Assert.Single(slide.Triggers);
                Assert.NotSame(trigger, loaded);
                var actions = new bwActionList();
                TriggerPublish.PublishActions(actions, null, null, loaded, null, null, false, false, null, null);

                var ifThen = Assert.IsType<bwActIfThen>(Assert.Single(actions.Actions));
                var compare = Assert.IsType<bwCompare>(Assert.Single(((bwAnd)Assert.Single(((bwAnd)ifThen.Condition.Statement).Statements)).Statements));
                Assert.Equal(eCompareOp.lt, compare.Operator);
                Assert.Equal("_player.Score", compare.ValueA);
                Assert.Equal("10.00", compare.ValueB);
                var adjust = Assert.IsType<bwActAdjustVar>(Assert.Single(ifThen.ThenActions.Actions));
                Assert.Equal("_player.Score", adjust.VarName);
                Assert.Equal(eVarOperator.add, adjust.Operator);
                Assert.Equal("5", adjust.ValueRef.Value);
            });
        }

        // A slide trigger aimed at a copied shape, and the paste's map of the copied shape to the
        // pasted one: the trigger's show-shape and set-focus targets move to the pasted shape.
        [Fact]
        public void PastingMovesATriggersShapeTargetsToThePastedShape()
        {
            WithStory((file, slide) =>
            {
                Guid copied = Guid.NewGuid(), pasted = Guid.NewGuid();
                var trigger = TriggerBaseCreator.Create(data =>
                {
                    data.OnStringEvent = "OnStart";
                    data.Action = Action.SetFocus;
                    data.SetFocusShapeGuid = copied;
                    ((TriggerData)data).ShowShapeGuid = copied;
                });
                slide.Triggers.Add(trigger);

                slide.Triggers.PasteComplete(new Dictionary<Guid, Guid> { { copied, pasted } });

                Assert.Equal(pasted, trigger.Data.SetFocusShapeGuid);
                Assert.Equal(pasted, ((TriggerData)trigger.Data).ShowShapeGuid);
            });
        }

        // The variables dialog's Copy (Variable.CopyList's clipboard data) read back as its Paste
        // reads it: the copied variables come back with their names, types and values.
        [Fact]
        public void CopiedVariablesArePastedBack()
        {
            WithStory((file, slide) =>
            {
                var copied = new List<IVariable> { new Variable("Name", VariableDataType.String, "Ann"), new Variable("Done", VariableDataType.Boolean, "true") };
                var dataObject = new System.Windows.Forms.DataObject();
                using (var data = new VariablesClipboardData(copied))
                {
                    dataObject.SetData(VariablesClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());
                }

                using (var pasted = dataObject.TryGetVariablesClipboardData())
                {
                    Assert.Equal(new[] { "Name String Ann", "Done Boolean true" },
                        ((VariablesClipboardData)pasted).Variables.Select(v => v.Name + " " + v.VariableDataType + " " + v.Value).ToArray());
                }
            });
        }

        // Content copied from another story with the variables Score and Extra, pasted into one
        // with a Score of its own: the variable conflict dialog is declined, so the paste stops and
        // the story is left without Extra.
        [Fact]
        public void DecliningTheVariableConflictOfAPasteAddsNoVariable()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var variables = file.Story.Variables;
                var score = new Variable("Score", VariableDataType.Number, "0");
                var extra = new Variable("Extra", VariableDataType.String, "a");
                variables.Add(score);
                variables.Add(extra);
                var copied = new ClipboardVariables(Guid.NewGuid());
                var provider = new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IClipboardProjectDataProvider>(
                    new VariableGuids(score.Guid, extra.Guid));
                copied.GetVariables(file.Story, new[] { provider });
                variables.Detach(score);
                variables.Detach(extra);
                variables.Add(new Variable("Score", VariableDataType.Number, "0"));

                WindowsFormsThread.DialogFailure = null;
                WindowsFormsThread.WhenOpen<Zaldaren.Design.UI.VariableConflict>(dialog => dialog.DialogResult = System.Windows.Forms.DialogResult.Cancel);
                Assert.False(copied.Restore(file.Story));
                Assert.Null(WindowsFormsThread.DialogFailure);
                Assert.Null(variables.GetVariableByName("Extra"));
            });
        }

        // The trigger wizard labels the chosen action's settings with its UI label
        // (TriggerWizard.ActionObjects.cs): Print slide and Send xAPI statement have none to show.
        [Fact]
        public void PrintSlideAndSendXApiStatementHaveAnEmptySettingsLabel()
        {
            Assert.Equal(string.Empty, new TriggerAction(Action.PrintSlide).UiLabelTitle);
            Assert.Equal(string.Empty, new TriggerAction(Action.SendXApiStatement).UiLabelTitle);
        }

        // A variable condition's bound of 0.1 edited to 5 and the edit undone: the bound is 0.1
        // again, not its single-precision neighbour.
        [Fact]
        public void UndoingAnEditOfAConditionBoundPutsTheBoundBackAsItWas()
        {
            WithStory((file, slide) =>
            {
                var trigger = TriggerBaseCreator.Create(data => data.OnStringEvent = "OnStart");
                slide.Triggers.Add(trigger);
                var condition = trigger.Conditions.AddCondition(c => c.FloatValue1 = 0.1);
                var manager = new UndoManager();

                using (var group = manager.BeginUndoGrouping("Edit"))
                {
                    group.Add(condition);
                    condition.FloatValue1 = 5;
                }
                manager.Undo();

                Assert.Equal(0.1, condition.FloatValue1);
            });
        }

        // A number variable typed as 1,5 under a comma culture, as the variable editor keeps it,
        // goes into an advanced xAPI statement as the JSON number 1.5.
        [Fact]
        public void ANumberVariableGoesIntoAnXApiStatementAsAJsonNumber()
        {
            WithStory((file, slide) =>
            {
                var culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    var share = new Variable("Share", VariableDataType.Number, "1,5");

                    Assert.Equal("{\"share\": 1.5}", new XApiJsonTemplate("{\"share\": %Share%}").ToJson(new IVariable[] { share }));
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            });
        }

        // A name in Hebrew letters, which the name's validator accepts, pasted into the variable
        // editor's name box: the paste is let through.
        [Fact]
        public void ANameInHebrewLettersPastedIntoTheVariableNameBoxIsLetThrough()
        {
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                try
                {
                    var type = typeof(Zaldaren.Design.Triggers.UI.VariableEditor).Assembly.GetType("Zaldaren.Design.Triggers.UI.VariableNameTextBox", true);
                    using (var box = (System.Windows.Forms.TextBox)Activator.CreateInstance(type, true))
                    {
                        const string name = "\u05E9\u05DD";
                        Assert.True(name.All(new Zaldaren.Design.Triggers.UI.VariableValidator().IsValidVariableNameChar));
                        System.Windows.Forms.Clipboard.SetText(name);
                        // The box's check on WM_PASTE, which swallows the paste when it answers true
                        // (Mono's text box does no paste of its own on the message).
                        Assert.False((bool)type.GetMethod("HandlePasted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.Invoke(box, null));
                    }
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

        /// <summary>The copied content's variables: GetVariableGuids gives the given guids.</summary>
        private sealed class VariableGuids : Castle.DynamicProxy.IInterceptor
        {
            private readonly Guid[] guids;

            public VariableGuids(params Guid[] guids)
            {
                this.guids = guids;
            }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IClipboardProjectDataProvider.GetVariableGuids))
                {
                    invocation.ReturnValue = guids.ToList();
                }
            }
        }

        private void WithStory(Action<StoryFile, ISlide> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var file = new StoryFile();
                try
                {
                    // As the program's module sets the story's class factory.
                    Zaldaren.Design.Instances.ClassFactory = new exClassFactory();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ProjectProvider.CurrentSlide = slide;
                    test(file, slide);
                }
                finally
                {
                    file.Close();
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
