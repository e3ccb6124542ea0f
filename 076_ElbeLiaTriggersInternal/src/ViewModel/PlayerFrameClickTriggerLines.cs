/*
 * Trigger lines for clicks on a player frame link. The wizard is built from sections in a fixed
 * order: properties, spacer, action, spacer, conditions and options. Every generator calls
 * triggerLinesFactory and casts the returned lines to this type to reach its private builders. The
 * factory must therefore yield a PlayerFrameClickTriggerLines, or the cast throws
 * InvalidCastException. The alignment setting is read and written on the PlayerFrameLink, not on
 * the trigger data.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.Lines;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class PlayerFrameClickTriggerLines : ClickTriggerLines
{
    protected override bool IsPlayerFrameTrigger => true;

    private readonly IPlayerData playerData;
    private readonly PlayerFrameLink playerFrameLink;
    /// <summary>
    /// Kept so the alignment unit can resolve its modification behavior and changed-rules service
    /// when the properties block is built.
    /// </summary>
    private readonly Zaldaren.IResolver resolver;

    public PlayerFrameClickTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IPlayerData playerData, PlayerFrameLink playerFrameLink, Zaldaren.IResolver resolver) : base(trigger, useGroup, true, triggerParser, resolver)
    {
        this.playerData = playerData;
        this.playerFrameLink = playerFrameLink;
        this.resolver = resolver;
    }

    /// <summary>
    /// Returns the section list. Each section stores a generator lambda, so the lines are produced
    /// each time a section calls it, not here.
    /// </summary>
    public override List<WizardLineSection> CreateWizardSections(Func<(BlockViewModelFactory, LineActionFactory, ITriggerLines)> triggerLinesFactory)
    {
        //Call the respective methods to populate the various sections of the wizard
        return new List<WizardLineSection>
               {
                   new WizardLineSection(() =>
                                         {
                                             var list = new List<IWizardLineItem>();

                                             // A fresh tuple is taken on every generation. The
                                             // builder runs on the returned lines instance, not on
                                             // this one.
                                             var (blockViewModelFactory, _, triggerLines) = triggerLinesFactory();

                                             ((PlayerFrameClickTriggerLines)triggerLines).CreatePlayerFramePropertiesBlock(blockViewModelFactory,list);

                                             return list;
                                         }),
                   new WizardLineSection(() => new List<IWizardLineItem> { new SpacerWizardLineItem() }),
                   new WizardLineSection(() =>
                                         {
                                             var list = new List<IWizardLineItem>();

                                             var (blockViewModelFactory, _, triggerLines) = triggerLinesFactory();

                                             ((PlayerFrameClickTriggerLines)triggerLines).CreateActionTriggerBlock(blockViewModelFactory,list);
                                             
                                             return list;
                                         }),
                   new WizardLineSection(() => new List<IWizardLineItem> { new SpacerWizardLineItem() }),
                   new ConditionsWizardLineSection(Trigger,
                                                   () =>
                                                   {
                                                       var list = new List<IWizardLineItem>();

                                                       var (blockViewModelFactory, lineActionFactory, triggerLines) = triggerLinesFactory();

                                                       ((PlayerFrameClickTriggerLines)triggerLines).CreateConditionsBlock(blockViewModelFactory,lineActionFactory, list);

                                                       return list;
                                                   },
                                                   item =>
                                                   {
                                                       var (blockViewModelFactory, lineActionFactory,_) = triggerLinesFactory();
                                                       return CreateConditionLineItemViewModel(CreateConditionLine(item), blockViewModelFactory, lineActionFactory, Trigger);
                                                   }
                                                  ),
                   new OptionsWizardLineSection(() =>
                                                {
                                                    var list = new List<IWizardLineItem>();

                                                    // Only the block view model factory is used.
                                                    // CreateOptionsBlock is called on this instance.
                                                    var (blockViewModelFactory, _, _) = triggerLinesFactory();

                                                    CreateOptionsBlock(list, blockViewModelFactory);

                                                    return list;
                                                }
                                               )
               };
    }

    private void CreatePlayerFramePropertiesBlock(BlockViewModelFactory blockViewModelFactory,List<IWizardLineItem> list)
    {
        // Getter and setter target playerFrameLink.Alignment, so edits go to the link. The
        // resolved services are passed on to the unit.
        var alignmentUnit = new TriggerUnit<string>(_ => playerFrameLink.Alignment,
                                               (value, _) => playerFrameLink.Alignment = value,
                                               false,
                                               resolver.Resolve<ITriggerModificationBehavior>(),
                                                    resolver.Resolve<ITriggerChangedRulesService>());
        
        // The name line is always added, with one block bound to the link.
        list.Add(new WizardLineItem(
                                        Properties.Resources.Name,
                                        true,
                                        new[] { new LineItem(0, new IBlock[] { new PlayerFrameLinkNameBlock(playerFrameLink) }) },
                                        blockViewModelFactory));

        // Ordinal, case-sensitive comparison. For the "unified" player type no alignment line is
        // shown.
        if (playerData.PlayerType != "unified")
        {
            list.Add(new WizardLineItem(
                                        Properties.Resources.Alignment,
                                        false,
                                        new[] { new LineItem(0, new IBlock[] { new LinkAlignmentBlock(Trigger, alignmentUnit, playerData) }) },
                                        blockViewModelFactory));
        }

        // Runs after the optional alignment line, so it sees the final list.
        FinishBlock(list);
    }
}
