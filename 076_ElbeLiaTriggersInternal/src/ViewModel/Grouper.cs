/*
 * Builds the trigger panel's view model for a slide. It collects the slide's triggers, wraps them,
 * and turns each into trigger lines. The lines are grouped by object key, and within each object
 * by trigger-group key, to form object groups. Every item is then flattened into a context naming
 * its item, trigger group and object group. The contexts are indexed by trigger so that wrappers
 * can look up their own context. Duplicate triggers are reported silently rather than failing the
 * grouping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Triggers.Internal.ViewModel.TriggerItems;
using Zaldaren;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class Grouper : IGrouper
{
    private readonly TriggerLines.Factory triggerLinesFactory;
    private readonly TriggerGroup.Factory triggerGroupFactory;
    private readonly ObjectGroup.Factory objectGroupFactory;
    private readonly TriggerItem.Factory triggerItemFactory;
    private readonly ITriggerWrapperFactory triggerWrapperFactory;
    private readonly IErrorReporter errorReporter;

    public Grouper(
        TriggerLines.Factory triggerLinesFactory,
        TriggerGroup.Factory triggerGroupFactory,
        ObjectGroup.Factory objectGroupFactory,
        TriggerItem.Factory triggerItemFactory,
        ITriggerWrapperFactory triggerWrapperFactory,
        IErrorReporter errorReporter)
    {
        this.triggerLinesFactory = triggerLinesFactory;
        this.triggerGroupFactory = triggerGroupFactory;
        this.objectGroupFactory = objectGroupFactory;
        this.triggerItemFactory = triggerItemFactory;
        this.triggerWrapperFactory = triggerWrapperFactory;
        this.errorReporter = errorReporter;
    }

    /// <summary>
    /// Ties one trigger item to the trigger group and object group that contain it, so a wrapped
    /// trigger can find its place in the view.
    /// </summary>
    private sealed class TriggerContext : ITriggerContext
    {
        public ITriggerItem TriggerItem { get; }
        public ITriggerGroup TriggerGroup { get; }
        public IObjectGroup TriggerObjectGroup { get; }

        public TriggerContext(ITriggerItem triggerItem, ITriggerGroup triggerGroup, IObjectGroup triggerObjectGroup)
        {
            TriggerItem = triggerItem;
            TriggerGroup = triggerGroup;
            TriggerObjectGroup = triggerObjectGroup;
        }
    }

    /// <summary>
    /// The lookup lambda handed to the wrappers reads triggerContextDictionary when it is called,
    /// not when it is created. It therefore only works after this method has assigned the
    /// dictionary further down, and calling it during wrapping or line building would dereference
    /// null.
    /// </summary>
    public GroupResult Group(ISlide slide)
    {
        IDictionary<ITrigger, ITriggerContext> triggerContextDictionary = null;
        IList<ITrigger> wrappedTriggers = ExtractAndWrapTriggers(slide.LegacySlide, triggerWrapperFactory, errorReporter, trigger => triggerContextDictionary[trigger]);

        // GroupBy keeps first-appearance order, so objects and their trigger groups follow the
        // order of the extracted triggers until GroupResult sorts the objects.
        List<IObjectGroup> objectGroups = wrappedTriggers
            .Select(trigger => triggerLinesFactory.Invoke(trigger, true))
            .ToList()
            .GroupBy(triggerLines => triggerLines.ObjectGroupKey)
            .Select(objectGroup =>
            {
                List<ITriggerGroup> triggerGroups = objectGroup
                    .GroupBy(triggerLines => triggerLines.TriggerGroupKey)
                    .Select(CreateTriggerGroup)
                    .ToList();
                return objectGroupFactory.Invoke(objectGroup.Key, triggerGroups, slide);
            })
            .ToList();

        // The contexts follow object order, then trigger-group order, then item order, so the
        // first context for a repeated trigger is the first one met in that walk.
        List<TriggerContext> triggerContexts = CreateTriggerContexts(objectGroups);
        try
        {
            // ToDictionary throws ArgumentException when two contexts share a trigger, which
            // happens when the same trigger appears as more than one item.
            triggerContextDictionary = triggerContexts.ToDictionary(context => context.TriggerItem.Trigger, context => (ITriggerContext)context);
        }
        catch (ArgumentException)
        {
            var groupedContexts = triggerContexts.GroupBy(context => context.TriggerItem.Trigger).ToList();
            var allDuplicateGroups = groupedContexts.Where(group => group.Count() > 1).ToList();
                
            // If no trigger repeats, the exception came from something other than a duplicate key,
            // and it is rethrown unchanged.
            if (!allDuplicateGroups.Any())
            {
                throw;
            }

            // "All Duplicates" is true only when every trigger occurred more than once. The other
            // entries list one value per repeated trigger, in the same order.
            errorReporter.SendSilentlyAsync(
                new Exception("Duplicate triggers found in group contexts!")
                {
                    Data =
                    {
                        ["All Duplicates"] = groupedContexts.Count == allDuplicateGroups.Count,
                        ["Slide Names"] = string.Join(", ", allDuplicateGroups.Select(g => g.Key.Slide?.DisplayName ?? "<unknown>")),
                        ["Trigger Names"] = string.Join(", ", allDuplicateGroups.Select(g => g.Key.LegacyTrigger?.Name ?? "<unknown>" )),
                        ["Trigger Occurrence Count"] = string.Join(", ", allDuplicateGroups.Select(g => g.Count())),
                        ["Trigger Action Types"] = string.Join(", ", allDuplicateGroups.Select(g => g.Key.Action.ToHumanReadableString())),
                        ["Trigger Action Subtypes"] = string.Join(", ", allDuplicateGroups.Select(g => g.Key.ActionSubType.ToHumanReadableString()))
                    }
                }
            ).Forget();
                
            // Fall back to first context only for duplicates
            triggerContextDictionary = groupedContexts.Select(g => g.First()).ToDictionary(
                context => context.TriggerItem.Trigger,
                context => (ITriggerContext)context
            );
        }

        return new GroupResult(wrappedTriggers, objectGroups, slide);
    }

    /// <summary>
    /// Gathers the slide's own triggers, then every shape's triggers, then the description-box and
    /// title-box triggers of marker shapes. It drops null triggers and any trigger whose inner
    /// shapes have no slide, reporting each of those silently. It then removes system triggers and
    /// wraps the rest. A null slideBase yields an empty list, because the null-conditional chain
    /// makes the whole expression null.
    /// </summary>
    private static IList<ITrigger> ExtractAndWrapTriggers(ISlideBase slideBase, ITriggerWrapperFactory triggerWrapperFactory, IErrorReporter errorReporter, Func<ITrigger, ITriggerContext> triggerContextLookup)
    {
        return slideBase?.Triggers.Concat(slideBase.Shapes.SelectMany(shape => shape.Triggers))
            .Concat(slideBase.Shapes.OfType<IMarkerShape>().SelectMany(markerShape =>
                markerShape.DescriptionBox.Triggers.Concat(markerShape.TitleBox.Triggers)
            ))
            .Where(trigger =>
            {
                var innerTrigger = trigger?.ITrigger;
                var triggerShapes = innerTrigger?.Shapes;
                if (triggerShapes?.Slide != null) return true;
                    
                errorReporter.SendSilentlyAsync(new NullReferenceException("Invalid trigger found while grouping - can't find associated slide!")
                {
                    Data =
                    {
                        ["TriggerName"] = trigger?.Name,
                        ["TriggerType"] = trigger?.GetType().FullName,
                        ["TriggerOwnerType"] = (trigger?.Owner as object)?.GetType().FullName,
                        ["InnerTriggerType"] = innerTrigger?.GetType().FullName,
                        ["TriggerShapesType"] = triggerShapes?.GetType().FullName
                    }
                }).Forget();
                // Excluding the trigger here also keeps null triggers away from the TriggerType
                // check below.
                return false;
            })
            .Where(trigger => trigger.TriggerType != TriggerType.System)
            .Select(trigger => triggerWrapperFactory.Create(trigger, triggerContextLookup))
            .ToList() ?? Enumerable.Empty<ITrigger>().ToList();
    }

    /// <summary>
    /// Builds one trigger group from lines that share a trigger-group key. Its line items come from
    /// the first member's full event. Each member becomes an item: every item except the first is
    /// expanded, and every item except the last has an "and" line. For three members this gives
    /// (false, true), (true, true) and (true, false).
    /// </summary>
    private ITriggerGroup CreateTriggerGroup(IGrouping<ITriggerGroupKey, ITriggerLines> linesGroup)
    {
        IReadOnlyList<ILineItem> lineItems = linesGroup.First().CreateFullEvent(0);
        IEnumerable<ITriggerItem> triggerItems = linesGroup.ToList()
            .Select((triggerLines, index) => 
            {
                bool isExpanded = index != 0;
                bool hasAndLine = index < linesGroup.Count() - 1;
                return triggerItemFactory.Invoke(triggerLines, isExpanded, hasAndLine);
            });
        return triggerGroupFactory.Invoke(linesGroup.Key, lineItems, triggerItems.ToList());
    }

    /// <summary>
    /// Flattens objects, then their trigger groups, then their items into one context per item,
    /// with no deduplication.
    /// </summary>
    private static List<TriggerContext> CreateTriggerContexts(IEnumerable<IObjectGroup> groups)
    {
        var triggerContexts = new List<TriggerContext>();
        foreach (var group in groups)
        {
            foreach (var triggerGroup in group.Groups)
            {
                foreach (var item in triggerGroup.Items)
                {
                    triggerContexts.Add(new TriggerContext(item, triggerGroup, group));
                }
            }
        }
        return triggerContexts;
    }
}
