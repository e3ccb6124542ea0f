/*
 * Turns one trigger into view-model lines, both for the read-only trigger listing and for the
 * editing wizard. Tagged strings from TriggerTextProvider go through triggerParser, which returns
 * (BlockType, text) pairs. CreateCoreBlocks maps each pair to one or more blocks, and
 * WrapBlockWithWarning may then wrap each block in a warning or tooltip. The blocks are grouped
 * into LineItem or wizard line items. Every editable block gets its ITriggerUnit from ResolveUnit,
 * which picks the grouped or ungrouped unit according to useGroup. Wizard sections are filled
 * lazily by callbacks that ask a supplied factory for fresh factories and a fresh TriggerLines,
 * and FinishBlock marks where each section ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.BlockWarnings;
using ElbeLia.Triggers.Internal.ViewModel.Lines;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Action = Zaldaren.Design.Triggers.Action;
using ComboBoxBlock = ElbeLia.Triggers.Internal.ViewModel.Blocks.ComboBoxBlock;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Base for per-trigger-kind line builders. Subclasses must supply CreateSource, and they
    /// override CreateShape or CreateWizardMultipleSource only if their tagged text produces those
    /// block types; otherwise those methods throw.
    /// </summary>
    internal abstract class TriggerLines : ITriggerLines
    {
        /// <summary>
        /// Splits a tagged string into (BlockType, text) pairs; every path that builds blocks goes
        /// through GetParsedBlocks.
        /// </summary>
        private readonly ITriggerParser triggerParser;
        /// <summary>
        /// Looked up on each ResolveUnit call to get the unit factory for a block.
        /// </summary>
        private readonly IResolver resolver;
        /// <summary>
        /// Chooses between the Grouped and Ungrouped unit of every resolved factory, so one flag
        /// decides how all editable blocks built here bind their values.
        /// </summary>
        private readonly bool useGroup;
        /// <summary>
        /// Consulted once for each assigned core block in WrapBlockWithWarning.
        /// </summary>
        private readonly IBlockWarningDetector blockWarningDetector;
        /// <summary>
        /// Null until TriggerGroupKey is first read, then holds the key built from Trigger.
        /// </summary>
        private ITriggerGroupKey? groupKey;

        /// <summary>
        /// Trigger must be assigned before ObjectGroupKey is computed, because TriggerDescription
        /// reads Trigger.GetDescription(); reversing those two assignments would dereference a null
        /// trigger.
        /// </summary>
        protected TriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver)
        {
            this.triggerParser = triggerParser;
            this.resolver = resolver;
            this.useGroup = useGroup;
            Trigger = trigger;
            // The chain is given a single detector here, so fullscreen-variable warnings are the
            // only ones these blocks can receive.
            blockWarningDetector = new ChainedBlockWarningDetector(new IBlockWarningDetector[]
            {
                new FullscreenVariableBlockWarningDetector()
            });
            ObjectGroupKey = new ObjectGroupKey(TriggerDescription.SourceObjects);
        }

        /// <summary>
        /// Returns an empty list when there is no else trigger. Otherwise it returns one line,
        /// nested one level deeper than the caller's level. That line is parsed against
        /// Trigger.ElseTrigger, so its editable blocks read and write the else trigger, not the
        /// main one.
        /// </summary>
        public IReadOnlyList<ILineItem> CreateElseLines(int indentationLevel)
        {
            List<ILineItem> lines = new();

            if (Trigger.ElseTrigger != null)
            {
                lines.Add(new LineItem(indentationLevel + 1,
                    CreateParsedBlocks(TriggerTextProvider.GetElseAction(Trigger.ElseTrigger).Full,
                        false, Trigger.ElseTrigger)));
            }

            return lines.AsReadOnly();
        }

        /// <summary>
        /// Builds the wizard's sections in display order: name, action, spacer, event, spacer,
        /// conditions, options. No section builds its items here; each one holds a callback. Each
        /// callback calls triggerLinesFactory() when it runs. The name, action, event and
        /// conditions item callbacks then build on the TriggerLines that comes back, which must be
        /// a TriggerLines subclass or the cast throws InvalidCastException.
        /// </summary>
        public virtual List<WizardLineSection?> CreateWizardSections(
            Func<(BlockViewModelFactory blockViewModelFactory, LineActionFactory lineItemFactory, ITriggerLines
                triggerLines)> triggerLinesFactory)
        {
            return new List<WizardLineSection?>
            {
                new NameWizardLineSection(Trigger, () =>
                {
                    List<IWizardLineItem> list = new();
                    (BlockViewModelFactory blockViewModelFactory, LineActionFactory _, ITriggerLines triggerLines) =
                        triggerLinesFactory();
                    ((TriggerLines)triggerLines).CreateNameTriggerBlock(blockViewModelFactory, list);
                    return list;
                }),
                new WizardLineSection(() =>
                {
                    List<IWizardLineItem> list = new();
                    (BlockViewModelFactory blockViewModelFactory, LineActionFactory _, ITriggerLines triggerLines) =
                        triggerLinesFactory();
                    ((TriggerLines)triggerLines).CreateActionTriggerBlock(blockViewModelFactory, list);
                    return list;
                }),
                new WizardLineSection(() => new List<IWizardLineItem>
                {
                    new SpacerWizardLineItem()
                }),
                new WizardLineSection(() =>
                {
                    List<IWizardLineItem> list = new();
                    (BlockViewModelFactory blockViewModelFactory, LineActionFactory _, ITriggerLines triggerLines) =
                        triggerLinesFactory();
                    ((TriggerLines)triggerLines).CreateEventTriggerBlock(blockViewModelFactory, list);
                    return list;
                }),
                new WizardLineSection(() => new List<IWizardLineItem>
                {
                    new SpacerWizardLineItem()
                }),
                new ConditionsWizardLineSection(
                    Trigger,
                    () =>
                    {
                        List<IWizardLineItem> list = new();
                        (BlockViewModelFactory blockViewModelFactory, LineActionFactory lineActionFactory, ITriggerLines triggerLines) =
                            triggerLinesFactory();
                        ((TriggerLines)triggerLines).CreateConditionsBlock(blockViewModelFactory, lineActionFactory, list);
                        return list;
                    },
                    conditionItem =>
                    {
                        (BlockViewModelFactory blockViewModelFactory, LineActionFactory lineActionFactory, ITriggerLines _)
                            = triggerLinesFactory();
                        // Only the two factories from the tuple are used. The condition line and
                        // its trigger come from this instance, not from the freshly returned
                        // TriggerLines.
                        return CreateConditionLineItemViewModel(CreateConditionLine(conditionItem),
                            blockViewModelFactory, lineActionFactory,
                            Trigger);
                    }),
                new OptionsWizardLineSection(() =>
                {
                    // The options callback takes only the block factory and builds on this
                    // instance's CreateOptionsBlock.
                    BlockViewModelFactory blockViewModelFactory = triggerLinesFactory().blockViewModelFactory;

                    List<IWizardLineItem> list = new();
                    CreateOptionsBlock(list, blockViewModelFactory);
                    
                    return list;
                })
            };
        }

        /// <summary>
        /// Adds the name's verb line and any option lines, and marks the last of these as the
        /// footer. The spacer goes in after FinishBlock, so it is never the footer itself.
        /// </summary>
        protected void CreateNameTriggerBlock(BlockViewModelFactory blockViewModelFactory, List<IWizardLineItem> list)
        {
            ITriggerText triggerName = TriggerTextProvider.GetTriggerName(Trigger);

            list.AddRange(CreateWizardLineItems(triggerName, blockViewModelFactory));
            FinishBlock(list);
            list.Add(new SpacerWizardLineItem());
        }

        /// <summary>
        /// Same shape as the name block but driven by the action text, and with no trailing spacer.
        /// </summary>
        protected void CreateActionTriggerBlock(BlockViewModelFactory blockViewModelFactory,
            List<IWizardLineItem> list)
        {
            ITriggerText triggerText = TriggerTextProvider.GetFromAction(Trigger);
            list.AddRange(CreateWizardLineItems(triggerText, blockViewModelFactory));
            FinishBlock(list);
        }

        /// <summary>
        /// If there is no else trigger, adds a single "Else" creation item. Otherwise adds the else
        /// action's verb and option lines, bound to the else trigger and carrying a remove action.
        /// In both cases the last added item becomes the footer.
        /// </summary>
        protected void CreateElseActionTriggerBlock(BlockViewModelFactory blockViewModelFactory,
            List<IWizardLineItem> list, LineActionFactory lineActionFactory)
        {
            if (Trigger.ElseTrigger == null)
            {
                list.Add(CreateNewElseLineItem(blockViewModelFactory));
            }
            else
            {
                ITriggerText triggerText = TriggerTextProvider.GetElseAction(Trigger.ElseTrigger);
                list.AddRange(CreateElseWizardLineItems(triggerText, blockViewModelFactory, lineActionFactory));
            }

            FinishBlock(list);
        }

        /// <summary>
        /// Event counterpart of CreateActionTriggerBlock. It is private, but the wizard callback
        /// reaches it through the cast TriggerLines.
        /// </summary>
        private void CreateEventTriggerBlock(BlockViewModelFactory blockViewModelFactory, List<IWizardLineItem> list)
        {
            ITriggerText triggerEvent = TriggerTextProvider.GetFromEvent(Trigger);

            list.AddRange(CreateWizardLineItems(triggerEvent, blockViewModelFactory));
            FinishBlock(list);
        }

        /// <summary>
        /// The count is taken once, so every branch below agrees on it. With 0 conditions the list
        /// gets only the creation item, which becomes the footer, and no else block. With 2
        /// conditions it gets the grouped condition item, the creation item (footer), a spacer and
        /// then the else block, so an else branch is only offered once a condition exists.
        /// </summary>
        protected void CreateConditionsBlock(BlockViewModelFactory blockViewModelFactory, LineActionFactory lineItemFactory,
            List<IWizardLineItem> list)
        {
            int conditionCount = Trigger.ConditionsList.Count();
            if (conditionCount > 0)
                list.Add(new ConditionWizardLineItem(true, CreateConditions(), (item, index) =>
                {
                    return CreateConditionLineItemViewModel(item, blockViewModelFactory, lineItemFactory,
                        Trigger);
                }));
            // A fresh equality condition seeds the creation row. The two flags are complementary:
            // (true, false) with no conditions, and (false, true) once any exist.
            list.Add(new ConditionCreationWizardLineItem(Trigger,
                new ConditionItemWrapper(new TriggerConditionItem { _Operator = Operators.Equality }),
                conditionCount == 0, conditionCount > 0, blockViewModelFactory));
            FinishBlock(list);

            if (conditionCount > 0)
            {
                list.Add(new SpacerWizardLineItem());
                CreateElseActionTriggerBlock(blockViewModelFactory, list, lineItemFactory);
            }
        }

        /// <summary>
        /// The index delegate runs on every call, not once. It finds the condition by its legacy
        /// item in the legacy trigger's ConditionsList, so it follows later reordering, and it
        /// yields -1 if the item is gone. LegacyTrigger must be non-null when the delegate runs.
        /// Each line offers exactly two actions, duplicate and remove.
        /// </summary>
        protected static ConditionLineItemViewModel CreateConditionLineItemViewModel(IConditionLineItem lineItem,
            BlockViewModelFactory blockViewModelFactory, LineActionFactory lineActionFactory, ITrigger trigger)
        {
            return new ConditionLineItemViewModel(
                () => Array.IndexOf(trigger.LegacyTrigger!.ConditionsList, lineItem.Condition.LegacyConditionItem),
                lineItem,
                blockViewModelFactory,
                new[]
                {
                    lineActionFactory.CreateDuplicateConditionAction(lineItem),
                    lineActionFactory.CreateRemoveLineAction(lineItem)
                });
        }

        /// <summary>
        /// Uses wizard mode, so every option that applies to the action is listed whether it is on
        /// or off. If none apply, the method returns before adding anything, which also keeps
        /// FinishBlock away from an empty list. Only the first option row is created with the flag
        /// set to true, since the flag is index == 0.
        /// </summary>
        protected void CreateOptionsBlock(List<IWizardLineItem> list, BlockViewModelFactory blockViewModelFactory)
        {
            List<(ILineItem lineItem, ITriggerUnit<bool> option)> options = CreateOptions(0, true).ToList();
            if (options.Count == 0) return;

            list.Add(new SpacerWizardLineItem());

            for (int index = 0; index < options.Count(); index++)
            {
                (ILineItem lineItem, ITriggerUnit<bool>? option) = options[index];
                list.Add(new OptionLineItem(Trigger, option, lineItem, blockViewModelFactory, index == 0));
            }

            FinishBlock(list);
        }

        /// <summary>
        /// Marks the last item of the whole list, which may hold earlier sections too. Last()
        /// throws on an empty list, so each caller adds at least one item first.
        /// </summary>
        protected void FinishBlock(List<IWizardLineItem> list)
        {
            list.Last().IsFooter = true;
        }

        /// <summary>
        /// The name is always a single line at indentation 0, parsed outside wizard mode.
        /// </summary>
        public IReadOnlyList<ILineItem> CreateTriggerName()
        {
            return [new LineItem(0, CreateParsedBlocks(TriggerTextProvider.GetTriggerName(Trigger).Full))];
        }

        /// <summary>
        /// Virtual so subclasses can change how the event line is produced; the base version
        /// returns a single line.
        /// </summary>
        public virtual IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel)
        {
            return
            [
                new LineItem(indentationLevel, CreateParsedBlocks(TriggerTextProvider.GetFromEvent(Trigger).Full))
            ];
        }

        public IReadOnlyList<ILineItem> CreateFullAction(int indentationLevel)
        {
            return
            [
                new LineItem(indentationLevel, CreateParsedBlocks(TriggerTextProvider.GetFromAction(Trigger).Full))
            ];
        }

        /// <summary>
        /// Outside wizard mode only options that are currently switched on appear, and the units
        /// paired with them are dropped.
        /// </summary>
        public IReadOnlyList<ILineItem> CreateOptions(int indentationLevel)
        {
            return CreateOptions(indentationLevel, false).Select(tuple => tuple.lineItem).ToList();
        }

        public IReadOnlyList<IConditionLineItem> CreateConditions()
        {
            return Trigger.ConditionsList.Select(CreateConditionLine).ToList();
        }

        /// <summary>
        /// Looks the condition up by its legacy item. Index 0, or -1 when not found, gives
        /// indentation 0 with the last flag false. Later conditions get indentation 1 only when
        /// joined by And. For example, A, B (And) and C (Or) become (0, false), (1, true) and (0,
        /// true).
        /// </summary>
        protected ConditionLine CreateConditionLine(IConditionItem condition)
        {
            int index = Array.IndexOf(Trigger.LegacyTrigger!.ConditionsList, condition.LegacyConditionItem);
            return new ConditionLine(triggerParser, Trigger, condition,
                index > 0 && condition.AndOr == TriggerANDOR.And ? 1 : 0, index > 0);
        }

        /// <summary>
        /// Each option pairs a display line with the bool unit that toggles it. Checks run in a
        /// fixed order, and that order becomes the order of the rows. The usual rule is to include
        /// an option when the action matches and either the option is already on or isWizard is
        /// true, so the wizard shows switches that the listing hides.
        /// </summary>
        private IEnumerable<(ILineItem lineItem, ITriggerUnit<bool>? option)> CreateOptions(int indentationLevel,
            bool isWizard)
        {
            List<(ILineItem lineItem, ITriggerUnit<bool>? option)> list = new();

            if (Trigger.Action == Action.SeekTimeline && (Trigger.SeekTimelineData.ModifyPlaybackState || isWizard))
            {
                // Even in the wizard, the playback option is added only if the helper allows it,
                // although ModifyPlaybackState alone is enough to pass the outer check.
                if (SeekTimelineHelper.CanModifyPlaybackState(Trigger))
                    list.Add(
                        (
                            new LineItem(indentationLevel,
                                CreateActionOptionLineBlocks(Properties.PanelResources.seekPlayback, isWizard)),
                            ResolveUnit<SeekPlaybackStateOptionUnitFactory, bool>()
                        ));
            }

            if (Trigger.Action == Action.LightboxSlide && (Trigger.LightBoxShowNavigation || isWizard))
            {
                list.Add(
                    (
                        new LineItem(indentationLevel,
                            CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionUseNavigationControls,
                                isWizard)),
                        ResolveUnit<LightBoxShowNavigationUnitFactory, bool>()
                    ));
            }

            if (Trigger.Action == Action.PrintQuizResultsSL && (Trigger.CustomActionBoolData || isWizard))
            {
                list.Add(
                    (
                        new LineItem(indentationLevel,
                            CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionPromptForName, isWizard)),
                        ResolveUnit<CustomActionBoolDataUnitFactory, bool>()
                    ));
            }

            if (Trigger.Action == Action.SubmitQuizSL)
            {
                // In the wizard these two review options need a reviewable trigger. Outside the
                // wizard each one is shown whenever its own flag is set, reviewable or not.
                bool showOption = isWizard && Trigger.IsReviewable;
                if (showOption || Trigger.ShowCorrectIncorrectInReview)
                    list.Add(
                        (
                            new LineItem(indentationLevel,
                                CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionShowCorrectIncorrect,
                                    isWizard)),
                            ResolveUnit<ShowCorrectIncorrectInReviewUnitFactory, bool>()
                        ));
                if (showOption || Trigger.ReviewOnlyIncorrectQuestions)
                    list.Add(
                        (
                            new LineItem(indentationLevel,
                                CreateActionOptionLineBlocks(Zaldaren.Design.Properties.Resources.TriggerOptionReviewIncorrectOnly,
                                    isWizard)),
                            ResolveUnit<ReviewIncorrectOnlyUnitFactory, bool>()
                        ));
            }

            if (Trigger.Action == Action.ResetQuizSL)
            {
                if (isWizard || Trigger.ResetIncorrectQuestionsOnly)
                    list.Add(
                        (
                            new LineItem(indentationLevel,
                                CreateActionOptionLineBlocks(Zaldaren.Design.Properties.Resources.TriggerOptionResetIncorrectOnly,
                                    isWizard)),
                            ResolveUnit<ResetIncorrectOnlyUnitFactory, bool>()
                        ));
            }

            // Only the exact event string "OnMouseHover" reaches this switch. The action picks the
            // label, but every case binds the same RestoreOnMouseLeave unit, and actions without a
            // case add no option.
            if (Trigger.OnStringEvent == "OnMouseHover" && (Trigger.RestoreOnMouseLeave || isWizard))
            {
                switch (Trigger.Action)
                {
                    case Action.changeShapeState:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionRestoreState,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;
                    case Action.showSubSlide:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionShowLayer,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;
                    case Action.hideSubSlide:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionHideLayer,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;
                    case Action.ResumeTimeline:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionResumeTimeline,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;
                    case Action.PauseTimeline:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionPauseTimeline,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;
                    case Action.playMedia:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionPlayMedia,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;

                    case Action.pauseMedia:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionResumePlayback,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;

                    case Action.stopMedia:
                        list.Add(
                            (
                                new LineItem(indentationLevel,
                                    CreateActionOptionLineBlocks(Properties.Resources.TriggerOptionStopPlayback,
                                        isWizard)),
                                ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                            ));
                        break;

                    case Action.Emphasize:
                        // Emphasize gets the hover option only when the publisher says its legacy
                        // trigger supports reversing; LegacyTrigger must be non-null here.
                        if (Zaldaren.Design.Triggers.EmphasisAnimationPublisher.EmphasizeSupportsReverseOption(Trigger.LegacyTrigger!))
                            list.Add(
                                (
                                    new LineItem(indentationLevel,
                                        CreateActionOptionLineBlocks(
                                            Properties.Resources.ReverseEmphasisTriggerHoverOptionText,
                                            isWizard)),
                                    ResolveUnit<RestoreOnMouseLeaveUnitFactory, bool>()
                                ));
                        break;
                }
            }

            // This covers "OnIntersect" and "OnHover", which are different strings from
            // "OnMouseHover" above, so at most one of the two Emphasize branches matches a
            // trigger. The option is stored in CustomActionBoolData, the same unit the
            // print-results prompt option uses for its own action.
            if (Trigger.Action == Action.Emphasize &&
                ((Trigger.OnStringEvent == "OnIntersect") || (Trigger.OnStringEvent == "OnHover")) &&
                Zaldaren.Design.Triggers.EmphasisAnimationPublisher.EmphasizeSupportsReverseOption(Trigger.LegacyTrigger!) &&
                (Trigger.CustomActionBoolData || isWizard))
            {
                // Intersect events get the intersect label; the only other event that can reach
                // here, "OnHover", gets the drag-out label.
                string? reverseEmphasisText = Trigger.OnStringEvent == "OnIntersect"
                    ? Properties.Resources.ReverseEmphasisTriggerIntersectOptionText
                    : Properties.Resources.ReverseEmphasisTriggerDragOutOptionText;

                list.Add(
                    (
                        new LineItem(indentationLevel,
                            CreateActionOptionLineBlocks(reverseEmphasisText,
                                isWizard)),
                        ResolveUnit<CustomActionBoolDataUnitFactory, bool>()
                    ));
            }

            return list;
        }

        /// <summary>
        /// Materialised with ToList, so each block is built once and callers can enumerate it
        /// repeatedly. A null trigger means the blocks bind to Trigger.
        /// </summary>
        private IEnumerable<IBlock> CreateParsedBlocks(string taggedString, bool isWizard = false,
            ITrigger? trigger = null)
        {
            return GetParsedBlocks(taggedString).SelectMany(tuple => CreateBlocks(tuple, isWizard, trigger))
                .ToList();
        }

        protected IEnumerable<Tuple<BlockType, string>> GetParsedBlocks(string taggedString)
        {
            return triggerParser.Parse(taggedString);
        }

        /// <summary>
        /// Outside the wizard each parsed block is swapped for an OptionBlock carrying only its
        /// display text, so listed options show plain text. In the wizard the original editable
        /// blocks are kept for editing.
        /// </summary>
        private IEnumerable<IBlock> CreateActionOptionLineBlocks(string text, bool isWizard)
        {
            var list = CreateParsedBlocks(text);

            if (!isWizard)
            {
                var list2 =
                    list.Select(block => new OptionBlock(block.DisplayText)).ToList();

                return list2;
            }

            return list;
        }

        /// <summary>
        /// One parsed pair can yield zero, one or several core blocks, and each one is passed
        /// through the warning wrapper separately.
        /// </summary>
        protected IEnumerable<IBlock> CreateBlocks(Tuple<BlockType, string> parsedBlock, bool isWizard = false,
            ITrigger? trigger = null) =>
            CreateCoreBlocks(parsedBlock, isWizard, trigger).Select(b =>
                WrapBlockWithWarning(parsedBlock, b));

        /// <summary>
        /// The checks run in a set order: unassigned editable blocks, then no warning or severity
        /// None, then Warning on a combo box, then Warning on a numeric editor. Any other
        /// combination, including other severities, returns the block unchanged.
        /// </summary>
        private IBlock WrapBlockWithWarning(Tuple<BlockType, string> parsedBlock, IBlock coreBlock)
        {
            BlockType blockType = parsedBlock.Item1;
            // An editable block that has no value yet never gets a warning, and the detector is
            // not even asked.
            if (coreBlock is IEditableBlock { IsAssigned: false })
                return coreBlock;
            
            BlockWarning? blockWarning = blockWarningDetector.GetBlockWarning(blockType, Trigger);
            
            if (blockWarning is null or { Severity: WarningSeverity.None })
                return coreBlock;
            
            if (blockWarning.Severity == WarningSeverity.Warning)
            {
                // The combo-box check comes before the numeric one, so a block that is both goes
                // down the combo-box path.
                if (coreBlock is ComboBoxBlock comboBlock)
                {
                    string? customWarningMessage = blockWarning.Message;
                    
                    // A null or empty message gives a general warning. A message gives a specific
                    // warning with that message as its tooltip.
                    return string.IsNullOrEmpty(customWarningMessage)
                        ? new GeneralWarningBlock(comboBlock)
                        : new TooltipBlock(new SpecificWarningBlock<object>(comboBlock), customWarningMessage);
                }

                if (coreBlock is INumericEditorBlock numericBlock)
                {
                    return new GeneralWarningBlock(numericBlock);
                }
            }

            return coreBlock;
        }

        /// <summary>
        /// Each BlockType maps to its block and to the unit factory that edits its value. In arms
        /// that pass the literal text, parsedBlock.Item2 is the tagged text. Arms that call
        /// Single() on the source or target objects throw unless the description holds exactly one
        /// object. Block types with no arm produce no blocks.
        /// </summary>
        private IEnumerable<IBlock> CreateCoreBlocks(Tuple<BlockType, string> parsedBlock, bool isWizard,
            ITrigger? trigger)
        {
            // Lets CreateElseLines and the else wizard lines build the same block types against
            // the else trigger.
            trigger = trigger ?? Trigger;
            return parsedBlock.Item1 switch
            {
                BlockType.Normal => [new TextBlock(parsedBlock.Item2)],
                BlockType.Event => [new EventBlock(trigger, parsedBlock.Item2, ResolveUnit<OnStringEventUnitFactory, string>())],
                BlockType.Source when Trigger.IsHyperlinkTrigger => [new HyperlinkValueTextBlock(trigger,
                    ResolveUnit<OnHyperlinkTextUnitFactory, string>())],
                BlockType.Source => CreateSource(trigger, parsedBlock.Item2),
                BlockType.Animation => [new AnimationBlock(trigger,
                    trigger.GetDescription().SourceObjects.Single().Guid,
                    ResolveUnit<AnimationGuidUnitFactory, Guid>())],
                BlockType.AssignmentOperator => [
                    new AssignmentOperatorBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<VariableOperatorUnitFactory, Operators>())
                ],
                BlockType.StateAssignmentOperator => [
                    new StateAssignmentOperatorBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<SetStateOperatorUnitFactory, StateOperators>())
                ],
                BlockType.StateAssignmentOperatorAndAction => [
                    new StateAssignmentOperatorAndActionBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<SetStateOperatorUnitFactory, StateOperators>(),
                        ResolveUnit<ActionUnitFactory,
                            (Action action, string displayText)>())
                ],
                BlockType.AssignmentOperatorAndAction => [
                    new AssignmentOperatorAndActionBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<VariableOperatorUnitFactory, Operators>(),
                        ResolveUnit<ActionUnitFactory,
                            (Action action, string displayText)>())
                ],
                BlockType.AssignmentType => [
                    new AssignmentTypeBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<AssignmentTypeUnitFactory, AssignmentType>())
                ],
                BlockType.AssignmentValue => CreateAssignmentValue(trigger),
                BlockType.State => [new SourceStateBlock(trigger, ResolveUnit<StateNameUnitFactory, string>())],
                BlockType.Shape => CreateShape(),
                BlockType.StateInclude => [
                    new SourceStateIncludeBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<StateIncludeUnitFactory, TriggerWizardInclude>())
                ],
                BlockType.StatesAreNot => [
                    new SourceStatesAreNotBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<StatesAreNotUnitFactory, TriggerWizardAreNot>())
                ],
                BlockType.TargetState => [
                    new TargetStateBlock(trigger, ResolveUnit<SetStateNameUnitFactory, string>())
                ],
                BlockType.SeekPlayback => [
                    new SeekPlaybackBlock(trigger,
                        ResolveUnit<SeekPlaybackStateUnitFactory, SeekPlaybackState>())
                ],
                BlockType.SeekTimeType => [
                    new SeekTimeTypeBlock(trigger, ResolveUnit<SeekTimeTypeUnitFactory, SeekTimeType>(), isWizard)
                ],
                BlockType.SeekType => [
                    new SeekTypeBlock(trigger, ResolveUnit<SeekUseVariableUnitFactory, bool>())
                ],
                BlockType.SeekTime => SeekTimelineHelper.GetTimeType(trigger) == SeekTimeType.Cuepoint
                    ? [new SeekCuePointBlock(trigger, ResolveUnit<SeekCuePointUnitFactory, int>())]
                    : trigger.SeekTimelineData.UseVariableReference
                        ? [
                            new SeekTargetVariableBlock(trigger,
                                ResolveUnit<SeekVariableUnitFactory, IVariableWrapper>())
                        ]
                        : SeekTimelineHelper.GetTimeType(trigger) == SeekTimeType.Relative ||
                          SeekTimelineHelper.GetTimeType(trigger) == SeekTimeType.Time
                            ? new IBlock[]
                            {
                            }
                            : [
                                new SeekTimeBlock(trigger,
                                    ResolveUnit<SeekTimeUnitFactory, ITargetTimeData>(), isWizard,
                                    TimeUnit.None)
                            ],
                BlockType.SeekTimeMin => [
                    new SeekTimeBlock(trigger, ResolveUnit<SeekTimeUnitFactory, ITargetTimeData>(), isWizard,
                        TimeUnit.Min)
                ],
                BlockType.SeekTimeSec => [
                    new SeekTimeBlock(trigger, ResolveUnit<SeekTimeUnitFactory, ITargetTimeData>(), isWizard,
                        TimeUnit.Sec)
                ],
                BlockType.Time when trigger.TriggerTime is CuePointTriggerTime => [
                    new SourceTimelineCuePointBlock(Trigger, ResolveUnit<TriggerTimeUnitFactory, ITriggerTime>())
                ],
                BlockType.Time => [
                    new SourceTimelineTimeBlock(trigger, ResolveUnit<TriggerTimeUnitFactory, ITriggerTime>(),
                        TimeUnit.None)
                ],
                BlockType.TimeMin => [
                    new SourceTimelineTimeBlock(trigger, ResolveUnit<TriggerTimeUnitFactory, ITriggerTime>(),
                        TimeUnit.Min)
                ],
                BlockType.TimeSec => [
                    new SourceTimelineTimeBlock(trigger, ResolveUnit<TriggerTimeUnitFactory, ITriggerTime>(),
                        TimeUnit.Sec)
                ],
                BlockType.TimeType => [
                    new TimeTypeBlock(trigger, parsedBlock.Item2, ResolveUnit<TimeTypeUnitFactory, bool>())
                ],
                BlockType.Action => [
                    new ActionBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<ActionUnitFactory, (Action action, string displayText)>())
                ],
                BlockType.AdjustVariableAction => [
                    new AdjustVariableActionBlock(trigger, parsedBlock.Item2,
                        ResolveUnit<ActionUnitFactory, (Action action, string displayText)>())
                ],
                BlockType.Target => CreateTarget(trigger),
                BlockType.TargetPath => [
                    new TargetMotionPathBlock(trigger, ResolveUnit<MotionPathUnitFactory, IMotionPath>())
                ],
                BlockType.KeypressSourceObject => [
                    new KeypressSourceObjectBlock(trigger, trigger.GetDescription().SourceObjects.Single(),
                        ResolveUnit<SourceObjectGuidUnitFactory, Guid>(), parsedBlock.Item2)
                ],
                BlockType.LowerBound => [
                    new AssignmentValueNumericRandomBlock(trigger,
                        ResolveUnit<RandomMinUnitFactory, double>())
                ],
                BlockType.UpperBound => [
                    new AssignmentValueNumericRandomBlock(trigger,
                        ResolveUnit<RandomMaxUnitFactory, double>())
                ],
                BlockType.WizardMultipleSource => CreateWizardMultipleSource(trigger),
                BlockType.CompleteCourseStatus => [
                    new CompleteCourseStatusBlock(trigger, ResolveUnit<CompleteCourseStatusUnitFactory, bool>())
                ],
                BlockType.XApiVerb => [
                    new XApiVerbBlock(trigger, ResolveUnit<XApiVerbUnitFactory, XApiVerb>())
                ],
                BlockType.XApiAdvanced => [
                    new XApiAdvancedBlock(trigger, ResolveUnit<XApiAdvancedUnitFactory, (string, string)>())
                ],
                BlockType.EmphasizeShape => [
                    new EmphasizeShapeBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                        ResolveUnit<EmphasizeShapeUnitFactory, IShape>())
                ],
                BlockType.EmphasisAnimation => [
                    new TargetEmphasisAnimationBlock(trigger,
                        ResolveUnit<EmphasisAnimationUnitFactory, IEmphasisAnimation>())
                ],
                BlockType.SetFocusShape => [
                    new SetFocusTargetShapeBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                        ResolveUnit<SetFocusShapeUnitFactory, IShape>())
                ],
                BlockType.TriggerName => [new TriggerNameTextBlock(trigger, ResolveUnit<TriggerNameUnitFactory, string>())],
                _ => Enumerable.Empty<IBlock>()
            };
        }

        /// <summary>
        /// Default for trigger kinds whose text never contains WizardMultipleSource; reaching it
        /// throws.
        /// </summary>
        protected virtual IEnumerable<IBlock> CreateWizardMultipleSource(ITrigger trigger)
        {
            throw new NotSupportedException("wizard source blocks not supported for this trigger type");
        }

        /// <summary>
        /// Helper for subclass overrides. The assigned blocks are materialised once so they are
        /// enumerated only one time. The unassigned combo is appended when it still offers grouped
        /// options or when nothing is assigned, so the result is never empty. For example, two
        /// assigned blocks and an exhausted combo give just those two, while zero assigned blocks
        /// give only the combo.
        /// </summary>
        protected IEnumerable<IBlock> CreateWizardMultipleSource(IComboBoxBlock unassignedBlock,
            IEnumerable<IBlock> assignedBlocks)
        {
            IBlock[] assignedBlockList = assignedBlocks as IBlock[] ?? assignedBlocks.ToArray();
            if (unassignedBlock.GroupedOptions.Any() || !assignedBlockList.Any())
                return assignedBlockList.Concat(new[]
                {
                    unassignedBlock
                });

            return assignedBlockList;
        }

        /// <summary>
        /// Default for trigger kinds whose text has no Shape tag; reaching it throws.
        /// </summary>
        protected virtual IEnumerable<IBlock> CreateShape()
        {
            throw new NotSupportedException("shape blocks not supported for this trigger type");
        }

        /// <summary>
        /// Stands in for the else section when no else trigger exists. Its single line holds only
        /// the block that creates the else action, and it is labelled as optional.
        /// </summary>
        private IWizardLineItem CreateNewElseLineItem(BlockViewModelFactory blockViewModelFactory)
        {
            return new WizardLineItem(Properties.Resources.Else, true,
                lines:
                [
                    new LineItem(0,
                        [new CreateElseActionBlock(Trigger)])
                ],
                blockViewModelFactory, true, Properties.Resources.Optional)
            {
                IsElseLine = true
            };
        }

        /// <summary>
        /// The verb line comes first, parsed in wizard mode against Trigger, followed by one line
        /// or creation item for each option text.
        /// </summary>
        private IEnumerable<IWizardLineItem> CreateWizardLineItems(ITriggerText triggerText,
            BlockViewModelFactory blockViewModelFactory)
        {
            return new[]
            {
                    new WizardLineItem(triggerText.Verb.Title, true,
                        lines:
                        [
                            new LineItem(0, CreateParsedBlocks(triggerText.Verb.Line, true))
                        ], blockViewModelFactory)
                }
                .Concat<IWizardLineItem>(CreateOptionWizardLines(triggerText.Options, blockViewModelFactory));
        }

        /// <summary>
        /// Mirrors CreateWizardLineItems but binds every block to ElseTrigger, adds the remove-else
        /// action and flags the verb and option lines as else lines; a null ElseTrigger would make
        /// the blocks fall back to Trigger.
        /// </summary>
        private IEnumerable<IWizardLineItem> CreateElseWizardLineItems(ITriggerText triggerText,
            BlockViewModelFactory blockViewModelFactory, LineActionFactory lineActionFactory)
        {
            WizardLineItem wizardLineItem = new(triggerText.Verb.Title, true,
                lines:
                [
                    new LineItem(0,
                        CreateParsedBlocks(triggerText.Verb.Line, true,
                            Trigger.ElseTrigger))
                ],
                blockViewModelFactory, true, string.Empty, [lineActionFactory.CreateRemoveElseAction(Trigger)])
            {
                IsElseLine = true
            };
            return new[]
            {
                wizardLineItem
            }.Concat<IWizardLineItem>(CreateOptionWizardLines(triggerText.Options, blockViewModelFactory,
                Trigger.ElseTrigger, true));
        }

        /// <summary>
        /// A shown option takes the current level and then raises it, so successive shown options
        /// nest deeper. Creation items sit at level 1 and do not raise it. For example, assigned,
        /// unassigned and assigned options give levels 1, creation (1) and 2.
        /// </summary>
        private IEnumerable<IWizardLineItem> CreateOptionWizardLines(
            IEnumerable<ITriggerWizardLineText> optionLineTexts, BlockViewModelFactory blockViewModelFactory,
            ITrigger? trigger = null, bool isElseLine = false)
        {
            List<IWizardLineItem> lines = new();
            int indentationLevel = 1;

            foreach (ITriggerWizardLineText option in optionLineTexts)
            {
                IBlock[] blocks = CreateParsedBlocks(option.Line, true, trigger).ToArray();

                IEditableBlock? firstEditableBlock =
                    blocks.OfType<IEditableBlock>().FirstOrDefault();

                // A full line is used when the first editable block is assigned, when there is no
                // editable block at all (null counts as assigned), or when it is a JavaScript
                // target even if unassigned. Any other unassigned block becomes a creation item
                // seeded with that block.
                if ((firstEditableBlock?.IsAssigned ?? true) ||
                    firstEditableBlock is TargetJavaScriptBlock)
                    lines.Add(new WizardLineItem(option.Title, false,
                        lines:
                        [
                            new LineItem(indentationLevel++, blocks)
                        ], blockViewModelFactory){IsElseLine = isElseLine});
                else
                    lines.Add(new CreationWizardLineItem(option.Title, option.AddText, false, 1, firstEditableBlock,
                        blockViewModelFactory){IsElseLine = isElseLine});
            }

            return lines;
        }

        /// <summary>
        /// Most actions that name an object call Single() on the target objects, so they need
        /// exactly one. Emphasize and any unlisted action fall through to an empty result, while
        /// CloseWindow throws instead.
        /// </summary>
        private IEnumerable<IBlock> CreateTarget(ITrigger trigger)
        {
            switch (trigger.Action)
            {
                case Action.ReviewQuizSL:
                case Action.SubmitQuizSL:
                case Action.ResetQuizSL:
                case Action.PrintQuizResultsSL:
                    return new TargetResultsSlideBlock[]
                    {
                        new(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<ResultsSlideUnitFactory, ISlide>())
                    };
                case Action.changeShapeState:
                    return new SetShapeStateBlock[]
                    {
                        new(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<SetShapeStateUnitFactory, Guid>())
                    };
                case Action.showSubSlide:
                case Action.hideSubSlide:
                    return new[]
                    {
                        new TargetLayerBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<ShowHideUnitFactory, ISlide>())
                    };
                case Action.jumpToSlide:

                    // With the feature on, a slide jump shows the slide picker followed by a
                    // NavigateToSlide block; otherwise it shows just the picker.
                    if (Zaldaren.Configuration.Features.SlideTabImprovements.IsAvailable())
                    {
                        return new IBlock[]
                        {
                            new TargetSlideBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                                ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>(), true),
                            new NavigateToSlideBlock(trigger)
                        };
                    }

                    return new[]
                    {
                        new TargetSlideBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>(), true)
                    };
                case Action.jumpToScene:
                    return new[]
                    {
                        new TargetSceneBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<JumpToSceneUnitFactory, Tuple<ActionSubType, Guid>>())
                    };
                case Action.SeekTimeline:
                    return new[]
                    {
                        new TargetTimelineBlock(trigger, ResolveUnit<SeekTargetUnitFactory, ISlide>())
                    };
                case Action.LightboxSlide:
                    return new[]
                    {
                        new TargetSlideBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>(), true)
                    };
                case Action.CloseWindow:
                    throw new NotSupportedException("CloseWindow actions do not have a target block");
                case Action.Move:
                    return new[]
                    {
                        new MoveShapeBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<MoveShapeUnitFactory, IShape>())
                    };
                case Action.Emphasize:
                    break;
                case Action.stopMedia:
                case Action.pauseMedia:
                case Action.playMedia:
                    return new IBlock[]
                    {
                        new TargetMediaBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<TargetMediaTriggerUnitFactory, IMedia>())
                    };
                case Action.adjustVar:
                    return new[]
                    {
                        new TargetVariableBlock(trigger, ResolveUnit<TargetVariableUnitFactory, IVariableWrapper>())
                    };
                case Action.ResumeTimeline:
                case Action.PauseTimeline:
                    return new[]
                    {
                        new TargetTimelineBlock(trigger, ResolveUnit<TimelineTargetUnitFactory, ISlide>())
                    };
                case Action.jumpToFileUrl:
                    return new IBlock[]
                    {
                        new TargetUrlBlock(trigger, ResolveUnit<TargetUrlUnitFactory, string>())
                    };
                case Action.sendEmail:
                    return new IBlock[]
                    {
                        new TargetEmailBlock(trigger, ResolveUnit<EmailUnitFactory, string>())
                    };
                case Action.executeJavaScript:
                    return new IBlock[]
                    {
                        new TargetJavaScriptBlock(trigger, ResolveUnit<JavaScriptUnitFactory, string>())
                    };
                case Action.SendXApiStatement:
                    return new IBlock[]
                    {
                        new TargetXApiStatementBlock(trigger,
                            ResolveUnit<XApiStatementCustomTargetUnitFactory, string>())
                    };
                // The last argument is true when the slide's root is a base layout or its scene is
                // a question bank scene. A null Slide makes both type tests false.
                // IsPlayerFrameTrigger comes from the subclass, and print-slide is the only place
                // it is read.
                case Action.PrintSlide:
                    return new IBlock[]
                    {
                        new TargetSlideBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<TargetSlideUnitFactory, Tuple<ActionSubType, Guid>>(), false,
                            IsPlayerFrameTrigger,
                            trigger.Slide?.LegacySlide.RootSlide is Zaldaren.Design.IBaseLayout ||
                            trigger.Slide?.LegacySlide.RootSlide.Scene is IQuestionBankScene)
                    };
                case Action.submitInteraction:
                    return new[]
                    {
                        new TargetInteractionBlock(trigger, trigger.GetDescription().TargetObjects.Single(),
                            ResolveUnit<SubmitInteractionUnitFactory, Guid>())
                    };
            }

            return Enumerable.Empty<IBlock>();
        }

        /// <summary>
        /// UseVariable1 takes priority and gives a variable picker. Otherwise the block depends on
        /// the data type of the variable found by VariableGuid. A missing variable gives plain
        /// unassigned text, and any data type other than boolean, string or number throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private IEnumerable<IBlock> CreateAssignmentValue(ITrigger trigger)
        {
            if (trigger.UseVariable1)
                return new[]
                {
                    new AssignmentVariableBlock(trigger, ResolveUnit<AssignmentVariableUnitFactory, IVariableWrapper>())
                };

            IVariableWrapper? variable = trigger.GetVariable(trigger.VariableGuid);

            if (variable == null)
            {
                return new[]
                {
                    new UnassignedTextBlock()
                };
            }

            switch (variable.VariableDataType)
            {
                case VariableDataType.Boolean:
                    return new[]
                    {
                        new AssignmentValueBooleanBlock(trigger,
                            ResolveUnit<BoolValueUnitFactory, bool>())
                    };
                case VariableDataType.String:
                    return new[]
                    {
                        new AssignmentValueTextBlock(trigger, ResolveUnit<StringValueUnitFactory, string>())
                    };
                case VariableDataType.Number:
                    return new[]
                    {
                        new AssignmentValueNumericBlock(trigger, ResolveUnit<DoubleValueUnitFactory, double>())
                    };
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Asks the resolver for the factory on every call and returns only one of its two units,
        /// chosen by useGroup.
        /// </summary>
        protected ITriggerUnit<TUnit> ResolveUnit<TFactory, TUnit>() where TFactory : ITriggerUnitFactory<TUnit>
        {
            TFactory factory = resolver.Resolve<TFactory>();

            return useGroup ? factory.Grouped : factory.Ungrouped;
        }

        /// <summary>
        /// Hyperlink triggers get their own key type; every other trigger is keyed by its event.
        /// </summary>
        private static ITriggerGroupKey CreateTriggerGroupKey(ITrigger trigger)
        {
            if (trigger.IsHyperlinkTrigger)
                return new HyperlinkTriggerEventGroupKey(trigger);
            return new TriggerEventGroupKey(trigger);
        }

        /// <summary>
        /// Each block gets its own group, and a comma is appended to the previous group just before
        /// the next one starts, so the last group has none. [A, B, C] becomes [[A, ","], [B, ","],
        /// [C]]; an empty input gives an empty list.
        /// </summary>
        protected static IList<IList<IBlock>> CreateCommaSeparatedList(IEnumerable<IBlock> blocks)
        {
            List<IList<IBlock>> groupList = new();
            IList<IBlock>? block = null;
            bool showSeparator = false;
            foreach (IBlock item in blocks)
            {
                if (showSeparator)
                {
                    block!.Add(new TextBlock(Zaldaren.Design.Properties.Resources.Comma));
                }

                block = new List<IBlock>();
                groupList.Add(block);
                block.Add(item);
                showSeparator = true;
            }

            return groupList;
        }

        /// <summary>
        /// Built from Trigger on first read and then reused; virtual so subclasses may return a
        /// different key.
        /// </summary>
        public virtual ITriggerGroupKey TriggerGroupKey => groupKey ?? (groupKey = CreateTriggerGroupKey(Trigger));

        /// <summary>
        /// Computed once in the constructor from the source objects present at that time.
        /// </summary>
        public IObjectGroupKey ObjectGroupKey { get; }

        public ITrigger Trigger { get; }

        /// <summary>
        /// Calls GetDescription on every access rather than caching the result.
        /// </summary>
        protected ITriggerDescription TriggerDescription => Trigger.GetDescription();

        /// <summary>
        /// Read only by the print-slide target block; subclasses return true to change it.
        /// </summary>
        protected virtual bool IsPlayerFrameTrigger => false;

        /// <summary>
        /// Builds the blocks for a Source tag on non-hyperlink triggers; text is the tagged text
        /// from the parser.
        /// </summary>
        protected abstract IEnumerable<IBlock> CreateSource(ITrigger trigger, string text);

        /// <summary>
        /// Signature used to create a TriggerLines for a trigger, with useGroup choosing grouped or
        /// ungrouped units.
        /// </summary>
        internal delegate ITriggerLines Factory(ITrigger trigger, bool useGroup);
    }
}
