/*
 * Builds the view-model lines and blocks that show and edit one trigger, grouped either by its
 * event or by its action. Tagged text from TriggerTextProvider is parsed by the trigger parser
 * into (BlockType, text) tuples. CreateBlocks turns each tuple into zero or more blocks, and most
 * of those blocks get an editable unit from ResolveUnit. Every unit is created with the
 * ObjectGroupKey fixed in the constructor, the lazily built TriggerGroupKey and the modification
 * behavior passed in. Derived classes must supply source blocks and may override the shape, time
 * and wizard multiple-source hooks, which throw by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
 using Zaldaren.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.Lines;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.Properties;
using ElbeLia;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    
    /// <summary>
    /// Shared base for event- and action-grouped trigger lines; the Grouping chosen at construction
    /// decides which description, object group key and trigger group key every block and unit uses.
    /// </summary>
    internal abstract class TriggerLines : ITriggerLines
    {
        /// <summary>
        /// Used to parse tagged text here and handed to each ConditionLine built by
        /// CreateConditions.
        /// </summary>
        private readonly ITriggerParser triggerParser;
        /// <summary>
        /// Used only by ResolveUnit, which asks it for a unit factory on every call.
        /// </summary>
        private readonly IResolver resolver;
        /// <summary>
        /// Passed unchanged to every unit that ResolveUnit creates.
        /// </summary>
        private readonly ITriggerModificationBehavior modificationBehavior;

        protected TriggerLines(
            ITriggerParser triggerParser,
            ITrigger trigger, 
            Grouping grouping, 
            IResolver resolver,
            ITriggerModificationBehavior modificationBehavior)
        {
            this.triggerParser = triggerParser;
            this.resolver = resolver;
            this.modificationBehavior = modificationBehavior;
            Trigger = trigger;
            Grouping = grouping;
            
            // Trigger and Grouping must already be set here, because TriggerDescription reads
            // both. Event grouping keys on the description's source objects; any other grouping
            // keys on its target objects.
            ObjectGroupKey = new ObjectGroupKey(grouping == Grouping.Event      
                ? TriggerDescription.SourceObjects     
                : TriggerDescription.TargetObjects);
        }
        

        /// <summary>
        /// Fetched from the trigger on each access rather than cached, so it reflects the trigger's
        /// current state every time it is read.
        /// </summary>
        protected ITriggerDescription TriggerDescription => Trigger.GetDescription(Grouping);

        

        /// <summary>
        /// Lines come in a fixed order: spacer, event lines, spacer, existing conditions, the
        /// condition-creation line, spacer, action lines, an optional spacer plus option line, and
        /// a final spacer. For example, a trigger with no event and two conditions yields a spacer,
        /// one event creation line, a spacer, two condition lines, the creation line, a spacer, the
        /// action lines and so on.
        /// </summary>
        public IReadOnlyList<IWizardLineItem> CreateWizardLines(WizardState wizardState, System.Action conditionModifiedAction)
        {
            var verbEventText = TriggerTextProvider.GetFromEvent(Trigger, Grouping);
            var verbActionText = TriggerTextProvider.GetFromAction(Trigger, Grouping);

            // Builds a block from a bare Event tuple with empty text, to serve as the editor on
            // the event creation line. The result is null if the block built is not editable.
            var eventCreateBlock =
               CreateBlocks(Tuple.Create(BlockType.Event,string.Empty))
                   .OfType<IEditableBlock>().FirstOrDefault();

            var actionCreateBlock =
                CreateBlocks(Tuple.Create(BlockType.Action, string.Empty))
                    .OfType<IEditableBlock>().FirstOrDefault();

            var conditionCount = Trigger.ConditionsList.Count();



            var wizardLineItems = new List<IWizardLineItem>();
            wizardLineItems.Add(new SpacerWizardLineItem());

            wizardLineItems.AddRange(CreateWizardLineItems(verbEventText, eventCreateBlock, wizardState.HasEvent));
            wizardLineItems.Add(new SpacerWizardLineItem());

            if (conditionCount > 0)
            {
                // The flag passed to each wizard item is true only for the first condition, at
                // index 0.
                CreateConditions(0).ForEach((condition, index) =>
                {
                    wizardLineItems.Add(new ConditionWizardLineItem(index == 0, condition, conditionModifiedAction));
                }); 
            }

            //always add a condition wizard, so that we can add a new one
            wizardLineItems.Add(new ConditionCreationWizardLineItem(Trigger, new ConditionItemWrapper(new TriggerConditionItem()),conditionCount > 0));

            wizardLineItems.Add(new SpacerWizardLineItem());

            wizardLineItems.AddRange(CreateWizardLineItems(verbActionText, actionCreateBlock, wizardState.HasAction));

            // Wizard mode lists an option even when its flag is off, so the wizard can offer to
            // turn it on. CreateOptions returns at most one line, so Single below holds whenever
            // Any is true.
            var optioncount  = CreateOptions(0,true);
            if (optioncount.Any())
            {
                wizardLineItems.Add(new SpacerWizardLineItem());
                // The option line edits a single boolean unit from TriggerOptionUnitFactory.
                wizardLineItems.Add(new OptionLineItem(Trigger, ResolveUnit<TriggerOptionUnitFactory, bool>(), optioncount.Single()));
            }

            wizardLineItems.Add(new SpacerWizardLineItem());
            return wizardLineItems;
        }

        /// <summary>
        /// Parses the complete event text into one line at the given indentation. The method is
        /// virtual so derived classes can lay it out differently.
        /// </summary>
        public virtual IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel)
        {
            return new []{new LineItem(indentationLevel,CreateParsedBlocks(TriggerTextProvider.GetFromEvent(Trigger, Grouping).Full))};
        }

        /// <summary>
        /// Same as CreateFullEvent, but uses the complete action text.
        /// </summary>
        public IReadOnlyList<ILineItem> CreateFullAction(int indentationLevel)
        {
            return new[] { new LineItem(indentationLevel, CreateParsedBlocks(TriggerTextProvider.GetFromAction(Trigger, Grouping).Full)) };
        }

        /// <summary>
        /// Non-wizard form: an option line appears only when its option is actually switched on for
        /// the trigger.
        /// </summary>
        public IReadOnlyList<ILineItem> CreateOptions(int indentationLevel)
        {
            return CreateOptions(indentationLevel, false);
           
        }

        /// <summary>
        /// Builds one ConditionLine per condition in list order. Here the last flag is true for
        /// every condition except the first.
        /// </summary>
        public IReadOnlyList<IConditionLineItem> CreateConditions(int indentationLevel)
        {
            return
                Trigger.ConditionsList.Select(
                    (condition, index) => new ConditionLine(triggerParser, Trigger, condition, Grouping, indentationLevel,index > 0)).ToList();
        }

        /// <summary>
        /// The checks run in order and the first match returns, so the result has zero or one line.
        /// For example, Action.PlayMedia with OnStringEvent "OnMouseHover" and RestoreOnMouseLeave
        /// true gives the stop-playback option. A ResultSlide whose custom action name matches
        /// neither case falls through to the hover check.
        /// </summary>
        private IReadOnlyList<ILineItem> CreateOptions(int indentationLevel,bool isWizard)
        {
            if (Trigger.Action == Action.LightboxSlide && (Trigger.LightBoxShowNavigation || isWizard))
            {
                return new []{new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionUseNavigationControls))};      
            }
            // Both branches inside compare CustomActionName by exact string value, so any other
            // name skips them.
            if (Trigger.Action == Action.ResultSlide && Trigger.CustomActionName != null)
            {
                if (Trigger.CustomActionName == "PrintQuizResultsSL" && (Trigger.CustomActionBoolData || isWizard))
                {
                    return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionPromptForName)) };
                }
                if (Trigger.CustomActionName == "ReviewQuizSL" && (Trigger.ShowCorrectIncorrectInReview || (isWizard && Trigger.IsReviewable)))
                {
                    return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionShowCorrectIncorrect)) };
                }
            }
            // Hover options apply only to the six actions listed; any other action falls through
            // to the empty result.
            if (Trigger.OnStringEvent == "OnMouseHover" && (Trigger.RestoreOnMouseLeave || isWizard))
            {
                switch (Trigger.Action)
                {
                    case Action.StateChange:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionRestoreState)) };
                    case Action.PlayMedia:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionStopPlayback)) };
                    case Action.PauseMedia:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionResumePlayback)) };
                    case Action.ResumeMedia:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionPlayMedia)) };
                    case Action.ResumeTimeline:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionResumeTimeline)) };
                    case Action.PauseTimeline:
                        return new[] { new LineItem(indentationLevel, CreateActionOptionLineBlocks(Resources.TriggerOptionPauseTimeline)) };
                }
            }
            return new ILineItem[0];
        }

        /// <summary>
        /// Uses only the verb line of the action text, not the full text that CreateFullAction
        /// parses.
        /// </summary>
        private IReadOnlyList<ILineItem> CreateAction(int indentationLevel)
        {
            return new[] { new LineItem(indentationLevel, CreateParsedBlocks(TriggerTextProvider.GetFromAction(Trigger, Grouping).Verb.Line)) };
            
        }
        

        /// <summary>
        /// A parsed tuple may expand to zero, one or several blocks. ToList runs the parse and
        /// block creation once, so each unit is resolved a single time per call.
        /// </summary>
        private IEnumerable<IBlock> CreateParsedBlocks(string taggedString)
        {
            return GetParsedBlocks(taggedString).SelectMany(CreateBlocks).ToList();
        }

        protected IEnumerable<Tuple<BlockType, string>> GetParsedBlocks(string taggedString)
        {
           return triggerParser.Parse(taggedString);
        } 
        /// <summary>
        /// Gives derived classes the raw parsed tuples of the full action text without building
        /// blocks.
        /// </summary>
        protected IEnumerable<Tuple<BlockType,string>> GetFullParsedActionBlocks()
        {
            return triggerParser.Parse(TriggerTextProvider.GetFromAction(Trigger, Grouping).Full);
        } 

        /// <summary>
        /// Splits on single spaces, and each word becomes its own option block with a trailing
        /// space. For example, "Restore on leave" gives the three blocks "Restore ", "on " and
        /// "leave ".
        /// </summary>
        private IEnumerable<IBlock> CreateActionOptionLineBlocks(string text)
        {
            return text.Split(' ').Select(word => new OptionBlock(string.Format("{0} ", word))).Cast<IBlock>().ToList();
        }

        /// <summary>
        /// Maps one parsed tuple to its blocks. Source, shape, time, target, assignment-value and
        /// wizard-source tuples delegate to helpers that may return several blocks or throw.
        /// Animation and KeypressSourceObject call Single on the source objects, so they throw
        /// unless there is exactly one.
        /// </summary>
        protected IEnumerable<IBlock> CreateBlocks(Tuple<BlockType,string> parsedBlock)
        {
            switch (parsedBlock.Item1)
            {
                case BlockType.Normal:
                    return new[] { new TextBlock(parsedBlock.Item2, FontStyle.Normal) };
                case BlockType.Event:
                    return new[] { new EventBlock(Trigger,parsedBlock.Item2,ResolveUnit<OnStringEventUnitFactory, string>()) };
                case BlockType.Source:
                    return CreateSource(parsedBlock.Item2);
                case BlockType.Animation:
                    return new[] { new AnimationBlock(Trigger, TriggerDescription.SourceObjects.Single().Guid,ResolveUnit<AnimationGuidUnitFactory, Guid>()) };
                case BlockType.AssignmentOperator:
                    return new[] { new AssignmentOperatorBlock(Trigger, parsedBlock.Item2,ResolveUnit<VariableOperatorUnitFactory, Operators>()) };
                case BlockType.AssignmentType:
                    return new[] { new AssignmentTypeBlock(Trigger, parsedBlock.Item2,ResolveUnit<AssignmentTypeUnitFactory, AssignmentType>()) };
                case BlockType.AssignmentValue:
                    return CreateAssignmentValue();
                case BlockType.State:
                    return new[] { new SourceStateBlock(Trigger,ResolveUnit<StateNameUnitFactory, string>()) };
                case BlockType.Shape:
                    return CreateShape();
                case BlockType.StateInclude:
                    return new[] { new SourceStateIncludeBlock(Trigger,parsedBlock.Item2, ResolveUnit<StateIncludeUnitFactory, TriggerWizardInclude>()) };
                case BlockType.StatesAreNot:
                    return new[] { new SourceStatesAreNotBlock(Trigger, parsedBlock.Item2,ResolveUnit<StatesAreNotUnitFactory, TriggerWizardAreNot>()) };
                case BlockType.TargetState:
                    return new[] { new TargetStateBlock(Trigger,ResolveUnit<SetStateNameUnitFactory, string>()) };
                case BlockType.Time:
                    return CreateTime();
                case BlockType.TimeType:
                    return new[] { new TimeTypeBlock(Trigger, ResolveUnit<TimeTypeUnitFactory, bool>()) };
                case BlockType.Action:
                    // Action and AdjustVariableAction blocks share the same ActionUnitFactory unit
                    // type; only the block class differs.
                    return new[] { new ActionBlock(Trigger,parsedBlock.Item2, ResolveUnit<ActionUnitFactory, Tuple<Action,string>>())};
                case BlockType.AdjustVariableAction:
                    return new[] { new AdjustVariableActionBlock(Trigger, parsedBlock.Item2, ResolveUnit<ActionUnitFactory, Tuple<Action, string>>()) };
                case BlockType.Target:
                    return CreateTarget();
                case BlockType.TargetPath:
                    return new[] { new TargetMotionPathBlock(Trigger, ResolveUnit<MotionPathUnitFactory, IMotionPath>()) };
                case BlockType.KeypressSourceObject:
                    return new[] { new KeypressSourceObjectBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping,ResolveUnit<SourceObjectGuidUnitFactory, Guid>(),parsedBlock.Item2)};
                case BlockType.Flag:
                    return new[] { new StateChangeFlagBlock(Trigger) };
                case BlockType.LowerBound:
                    // Lower and upper bounds use the same block class and differ only in whether
                    // the unit comes from the min or max factory.
                    return new[] { new AssignmentValueNumericRandomBlock(Trigger,ResolveUnit<RandomMinUnitFactory, double>()) };
                case BlockType.UpperBound:
                    return new[] { new AssignmentValueNumericRandomBlock(Trigger,ResolveUnit<RandomMaxUnitFactory, double>()) }; 
                case BlockType.WizardMultipleSource:
                    return CreateWizardMultipleSource();
                case BlockType.CompleteCourseStatus:
                    return new[] { new CompleteCourseStatusBlock(Trigger, ResolveUnit<CompleteCourseStatusUnitFactory, bool>()) };
            }
            // Block types not handled above produce no blocks rather than an error.
            return Enumerable.Empty<IBlock>();
        }


        /// <summary>
        /// Default for trigger types that never parse a WizardMultipleSource tag; derived classes
        /// that do override this.
        /// </summary>
        protected virtual IEnumerable<IBlock> CreateWizardMultipleSource()
        {
            throw new NotSupportedException("wizard source blocks not supported for this trigger type");
        }

        /// <summary>
        /// The unassigned combo box is appended when it still has options to offer or nothing is
        /// assigned yet. So the result is never empty, and a full selection hides the picker. For
        /// example, two assigned blocks plus a combo with no options returns just the two.
        /// </summary>
        protected IEnumerable<IBlock> CreateWizardMultipleSource(IComboBoxBlock unassignedBlock, IEnumerable<IBlock> assignedBlocks)
        {
            if (unassignedBlock.Options.Any() || !assignedBlocks.Any())
            {
                return assignedBlocks.Concat(new[] { unassignedBlock });
            }
            return assignedBlocks;
           
        }

        protected virtual IEnumerable<IBlock> CreateShape()
        {
            throw new NotSupportedException("shape blocks not supported for this trigger type");
        }

        protected virtual IEnumerable<IBlock> CreateTime()
        {
            throw new NotSupportedException("time blocks not supported for this trigger type");
        }



        /// <summary>
        /// If the verb is already defined, returns a line whose first row is the parsed verb line
        /// at indentation 0, followed by the option lines. Otherwise it returns one creation line
        /// that edits createBlock, which may be null.
        /// </summary>
        private IEnumerable<IWizardLineItem> CreateWizardLineItems(ITriggerText triggerText, IEditableBlock createBlock, bool hasVerb)
        {
            if (hasVerb)
            {
                //has already been defined so create line items with verb as the first line
                return new WizardLineItem[]
                {
                    new WizardLineItem(triggerText.Verb.Title, true,
                        new LineItem[]
                        {new LineItem(0, CreateParsedBlocks(triggerText.Verb.Line))}, true)
                }.Concat(CreateOptionWizardLines(triggerText.Options));
            }

            //not defined
            return new CreationWizardLineItem[]
            {
                new CreationWizardLineItem(triggerText.Verb.Title, triggerText.Verb.AddText, true, 0, createBlock)
            };
        }

        /// <summary>
        /// Each option gets its own line, with indentation starting at 1 and growing by one per
        /// line. Three options therefore sit at levels 1, 2 and 3. A line becomes a creation line
        /// only when its first editable block exists and is unassigned.
        /// </summary>
        private IEnumerable<IWizardLineItem> CreateOptionWizardLines(IEnumerable<ITriggerWizardLineText> optionLineTexts)
        {
            var lines = new List<IWizardLineItem>();
            var nextIndentationLevel = 1;
            foreach (var optionLineText in optionLineTexts)
            {
                var blocks = CreateParsedBlocks(optionLineText.Line).ToArray();
                var editableBlock = blocks.OfType<IEditableBlock>().FirstOrDefault();
                if (editableBlock == null || editableBlock.IsAssigned)
                {
                    lines.Add(new WizardLineItem(optionLineText.Title, false,new [] { new LineItem(nextIndentationLevel++, blocks)}, true));
                }
                else
                {
                    lines.Add(new CreationWizardLineItem(optionLineText.Title, optionLineText.AddText, false, nextIndentationLevel++, editableBlock));
                }
            }
            return lines;
        }





        /// <summary>
        /// Chooses the target block by the trigger's action. Most cases call Single on the target
        /// objects, which throws unless there is exactly one target. CloseWindow throws outright,
        /// and any action not listed yields no blocks.
        /// </summary>
        private IEnumerable<IBlock> CreateTarget()
        {
            switch (Trigger.Action)
            {
                case Action.GotoSlide:
                    return new []{new TargetSlideBlock(Trigger, TriggerDescription.TargetObjects.Single(),Grouping,ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>())};
                case Action.ShowLayer:
                case Action.HideLayer:
                    return  new[] { new TargetLayerBlock(Trigger, TriggerDescription.TargetObjects.Single(), Grouping, ResolveUnit<ShowHideUnitFactory, ISlide>()) };
                case Action.SubmitInteraction:
                    return new[] { new TargetInteractionBlock(Trigger, TriggerDescription.TargetObjects.Single(), Grouping, ResolveUnit<SubmitInteractionUnitFactory, Guid>()) };
                case Action.Movietoscene:
                    return new[] { new TargetSceneBlock(Trigger, TriggerDescription.TargetObjects.Single(),Grouping,ResolveUnit<JumpToSceneUnitFactory,Tuple<ActionSubType, Guid>>()) };
                case Action.ResultSlide:
                    return new[] { new TargetResultsSlideBlock(Trigger, TriggerDescription.TargetObjects.Single(),Grouping, ResolveUnit<ResultsSlideUnitFactory, ISlide>())};
                case Action.PlayMedia:
                case Action.PauseMedia:
                case Action.ResumeMedia:
                    return new[] { new TargetMediaBlock(Trigger,TriggerDescription.TargetObjects.Single(),ResolveUnit<TargetMediaTriggerUnitFactory, IShape>()) };
                case Action.LightboxSlide:
                    return new[] { new TargetSlideBlock(Trigger, TriggerDescription.TargetObjects.Single(), Grouping,ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>()) };
                case Action.CloseWindow:
                    throw new NotSupportedException("CloseWindow actions do not have a target block");
                case Action.ChangeVariableValue:
                    return new[] { new TargetVariableBlock(Trigger,ResolveUnit<TargetVariableUnitFactory, IVariable>()) };
                case Action.MoveShapeOrTextbox:
                   return new[] { new MoveShapeBlock(Trigger, TriggerDescription.TargetObjects.Single(), Grouping,ResolveUnit<MoveShapeUnitFactory, IShape>()) };
                case Action.StateChange:
                    return new [] {new SetShapeStateBlock(Trigger, TriggerDescription.TargetObjects.Single(), Grouping, ResolveUnit<SetShapeStateUnitFactory, Guid>()) };
                case Action.Javascript:
                    return new []{new TargetJavascriptBlock(Trigger,ResolveUnit<JavascriptUnitFactory,string>())};
                case Action.sendEmail:
                    return new[] { new TargetEmailBlock(Trigger, ResolveUnit<EmailUnitFactory,string>()) };
                case Action.URL:
                    return new[] { new TargetUrlBlock(Trigger, ResolveUnit<TargetUrlUnitFactory,string>()) };
                case Action.ResumeTimeline:
                case Action.PauseTimeline:
                    return new[] { new TargetTimelineBlock(Trigger, ResolveUnit<TimelineTargetUnitFactory, ISlide>()) };

            }
            return Enumerable.Empty<IBlock>();
        }

        /// <summary>
        /// When UseVariable1 is set, the value is another variable. Otherwise the block type
        /// follows the data type of the variable found by VariableGuid. An unknown data type
        /// throws, and a missing variable gives an unassigned placeholder.
        /// </summary>
        private IEnumerable<IBlock> CreateAssignmentValue()
        {
            if (Trigger.UseVariable1)
            {
                return new[] { new AssignmentVariableBlock(Trigger,ResolveUnit<AssignmentVariableUnitFactory, Guid>()) };
            }
            var variable = Trigger.GetVariable(Trigger.VariableGuid);
           
            if (variable != null)
            {
                switch (variable.VariableDataType)
                {
                    case VariableDataType.Boolean:
                        return new[] { new AssignmentValueBooleanBlock(Trigger,ResolveUnit<BoolValueUnitFactory, bool>()) };
                    case VariableDataType.Text:
                        return new[] { new AssignmentValueTextBlock(Trigger,ResolveUnit<StringValueUnitFactory, string>()) };
                    case VariableDataType.Numeric:
                        return new[] { new AssignmentValueNumericBlock(Trigger,ResolveUnit<DoubleValueUnitFactory, double>()) };
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return new[] { new UnassignedTextBlock(FontStyle.Normal) };
        }

        /// <summary>
        /// Resolves the factory anew on each call and creates a unit grouped by this instance's
        /// object and trigger group keys. As a result, units built for the same keys can be
        /// coordinated by the factory.
        /// </summary>
        protected ITriggerUnit<TUnit> ResolveUnit<TFactory,TUnit>() where TFactory : ITriggerUnitFactory<TUnit>
        {
            return resolver.Resolve<TFactory>().CreateGrouped
                    (ObjectGroupKey, TriggerGroupKey, modificationBehavior);
        }

        /// <summary>
        /// Backing cache for TriggerGroupKey; it stays null until the first read.
        /// </summary>
        private ITriggerGroupKey groupKey;
        /// <summary>
        /// Built once on first access and reused. Event grouping keys on the trigger's event; any
        /// other grouping keys on its action. The property is virtual, so derived classes may
        /// supply a different key.
        /// </summary>
        public virtual ITriggerGroupKey TriggerGroupKey
        {
            get
            {
                return groupKey ??
                       (groupKey =
                           Grouping == Grouping.Event
                               ? new TriggerEventGroupKey(Trigger)
                               : (ITriggerGroupKey) new TriggerActionGroupKey(Trigger));
            }
        }

        public IObjectGroupKey ObjectGroupKey { get;  }
        public ITrigger Trigger { get; }
        protected Grouping Grouping { get; }

        /// <summary>
        /// Derived classes build the blocks for a Source tag from its tagged text.
        /// </summary>
        protected abstract IEnumerable<IBlock> CreateSource(string text);

        /// <summary>
        /// Puts each block on its own line and appends a comma to the previous line before starting
        /// the next. Blocks A, B, C give [A, comma], [B, comma], [C]. An empty input gives an empty
        /// list, and the null currentLine is never touched because the comma step only runs after
        /// the first block.
        /// </summary>
        protected static IList<IList<IBlock>> CreateCommaSeparatedList(IEnumerable<IBlock> blocks)
        {
            var lines = new List<IList<IBlock>>();
            IList<IBlock> currentLine = null;
            var insertComma = false;
            blocks.ForEach(shapeBlock =>
            {
                if (insertComma)
                {
                    currentLine.Add(new TextBlock(Resources.Comma, FontStyle.Normal));
                }
                currentLine = new List<IBlock>();
                lines.Add(currentLine);

                currentLine.Add(shapeBlock);

                insertComma = true;
            });
            return lines;
        }

        /// <summary>
        /// Signatures for creating trigger lines from a trigger and grouping. The second also takes
        /// the modification behavior that ResolveUnit hands to every unit.
        /// </summary>
        internal delegate ITriggerLines Factory(ITrigger trigger, Grouping grouping); 
        internal delegate ITriggerLines FactoryWithBehavior(ITrigger trigger, Grouping grouping,ITriggerModificationBehavior modificationBehavior); 
    }

    
}
