/*
 * Turns a project's variable reference list into ProjectReference entries for one variable. Items
 * are filtered to that variable's Guid, deduplicated, then described by the kind of object that
 * references it. Shapes, triggers and trigger conditions that resolve to a location and short
 * title become navigable entries; everything else gets a one-line localized summary flagged
 * IsOther. Every entry carries the item's RefObjectGuid as its navigation context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.AI.Chat.Tools.Variables;

/// <summary>
/// Builds descriptions for variable references based on reference using.
/// </summary>
internal static class VariableUsageTextFormatter
{
    /// <summary>
    /// Describes where <paramref name="variable"/> is used, one reference per distinct owning trigger and shape.
    /// Returns an empty list when the variable or the use list is missing or empty.
    /// </summary>
    public static IReadOnlyList<ProjectReference> DescribeUsagesForVariable(IVariable variable, IReadOnlyList<VariableReferenceItem> useList)
    {
        if (variable == null || useList == null || useList.Count == 0)
        {
            return Array.Empty<ProjectReference>();
        }

        var description = new List<ProjectReference>();
        // Filtering keeps the original order and drops references to other variables before
        // deduplication.
        description.AddRange(DeduplicateReferences(useList.Where(item => item.VariableGuid == variable.Guid))
            .Select(DescribeReference));
        return description;
    }

    // Keep one item per (owning trigger, referencing object) pair, and one item per shape.
    private static IEnumerable<VariableReferenceItem> DeduplicateReferences(IEnumerable<VariableReferenceItem> items)
    {
        // Materializes the sequence once so Count and the loop share one list.
        if (items is not IList<VariableReferenceItem> list)
        {
            list = items.ToList();
        }

        if (list.Count == 0)
        {
            return list;
        }

        // pairs is keyed by owning trigger Guid and the item's RefObjectGuid; shapes is keyed by
        // shape Guid.
        var pairs = new HashSet<(Guid TriggerGuid, Guid ShapeGuid)>();
        var shapes = new HashSet<Guid>();
        var result = new List<VariableReferenceItem>(list.Count);

        foreach (var item in list)
        {
            var triggerGuid = GetOwningTriggerGuid(item);
            // Only the first item per pair survives: of two items owned by trigger T with ref
            // object R, one is kept, and T with another ref object is also kept. Items without an
            // owning trigger skip this check.
            if (triggerGuid != Guid.Empty && !pairs.Add((triggerGuid, item.RefObjectGuid)))
            {
                continue;
            }

            // Non-shape items pass straight through; a shape is kept only the first time its Guid
            // is seen.
            if (item.Object is not IShape shape || shapes.Add(shape.Guid))
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// A condition item whose Trigger is null yields Guid.Empty, so it is never merged by pair.
    /// </summary>
    private static Guid GetOwningTriggerGuid(VariableReferenceItem item) => item.Object switch
    {
        ITriggerBase trigger => trigger.Guid,
        ITriggerConditionItem { Trigger: { } trigger } => trigger.Guid,
        _ => Guid.Empty
    };

    private static ProjectReference DescribeReference(VariableReferenceItem item)
    {
        var context = item.RefObjectGuid;

        switch (item.Object)
        {
            case IShape shape:
                var slideBase = shape.Slide;
                // Without a location, the fallback summary names the shape, its slide and its
                // scene; a null slide leaves those parts blank.
                var shapeLocation = ProjectReferenceLocationBuilder.TryBuild(slideBase);
                if (shapeLocation == null)
                {
                    return OtherDescription(
                        string.Format(DesignResources.VarReferencedByXOnXInX, shape.DisplayName, slideBase?.DisplayName, GetSceneName(slideBase)),
                        context);
                }

                return new ProjectReference
                {
                    ShortTitle = string.Format(CultureInfo.CurrentCulture, Properties.Resources.VariableUsageShapeReferenceShortTitle, shape.DisplayName),
                    EntryKind = ProjectReferenceEntryKind.Shape,
                    Location = shapeLocation,
                    NavigationKind = ProjectReferenceNavigationTargetKind.Shape,
                    NavigationTargetId = shape.Guid,
                    NavigationContextId = context,
                };

            case ITriggerBase trigger:
                return DescribeTriggerReference(trigger, trigger.Description, navigationContextId: context);

            // A condition bound to a trigger is described through that trigger, with the condition
            // passed along. An unbound condition falls back to its own description.
            case ITriggerConditionItem triggerCondition:
                var conditionTrigger = triggerCondition.Trigger;
                if (conditionTrigger != null)
                {
                    return DescribeTriggerReference(
                        conditionTrigger,
                        conditionTrigger.Description,
                        conditionItem: triggerCondition,
                        navigationContextId: context);
                }

                return OtherDescription(
                    string.Format(DesignResources.VarReferencedByTriggerCondX, triggerCondition.Description),
                    context);

            // Items of other kinds get a generic summary from the list item's Name or from the
            // item's RefObjectName.
            case IVListViewItem overlaySlide:
                return OtherDescription(
                    string.Format(DesignResources.VarReferecedByX, overlaySlide.Name),
                    context);

            default:
                return OtherDescription(
                    string.Format(DesignResources.VarReferecedByX, item.RefObjectName),
                    context);
        }
    }

    /// <summary>
    /// The location comes from the owner's slide base and the short title from
    /// TriggerDisplayTextFormatter, with isCondition telling it to title a condition. If either is
    /// missing, the result is a legacy summary flagged IsOther that still keeps the detail line.
    /// </summary>
    private static ProjectReference DescribeTriggerReference(
        ITriggerBase trigger,
        string triggerDescription,
        ITriggerConditionItem conditionItem = null,
        Guid navigationContextId = default)
    {
        var location = ProjectReferenceLocationBuilder.TryBuild(GetSlideBase(trigger));
        var isCondition = conditionItem != null;
        var shortTitle = TriggerDisplayTextFormatter.GetShortTitle(trigger, isCondition, true);

        if (location == null || string.IsNullOrEmpty(shortTitle))
        {
            var legacyLine = isCondition
                ? FormatConditionLegacySummary(trigger, conditionItem)
                : FormatTriggerLegacySummary(trigger);

            return OtherDescription(legacyLine, navigationContextId, FormatTriggerDetail(triggerDescription));
        }

        // Only triggers owned by a layer get the extra layer-scoped title, built with the last
        // argument false; other owners leave it null.
        var layerScopedShortTitle = trigger.ITrigger is ISubSlide
            ? TriggerDisplayTextFormatter.GetShortTitle(trigger, isCondition, false)
            : null;

        return new ProjectReference
        {
            ShortTitle = shortTitle,
            LayerScopedShortTitle = layerScopedShortTitle,
            DetailLine = FormatTriggerDetail(triggerDescription),
            EntryKind = ProjectReferenceEntryKind.Trigger,
            Location = location,
            NavigationKind = ProjectReferenceNavigationTargetKind.Trigger,
            NavigationTargetId = trigger.Guid,
            NavigationContextId = navigationContextId,
        };
    }

    /// <summary>
    /// One-line summaries used when no location or short title is available for a trigger.
    /// </summary>
    private static string FormatTriggerLegacySummary(ITriggerBase trigger)
    {
        // The resource is chosen by owner kind and filled with the owner's display name and scene,
        // plus the slide name for shapes. Unknown owners fall back to the trigger's Name.
        switch (trigger.ITrigger)
        {
            case ISlide slide:
                return string.Format(DesignResources.VarUsedBySlideTriggerOnXinX, slide.DisplayName, GetSceneName(slide));
            case ISubSlide subSlide:
                return string.Format(DesignResources.VarReferencedByTriggerConditionXX, subSlide.DisplayName, GetSceneName(subSlide.Slide));
            case IShape shape:
                return string.Format(DesignResources.VarReferencedByShapeXXX, shape.DisplayName, shape.Slide.DisplayName, GetSceneName(shape.Slide));
            default:
                return string.Format(DesignResources.VarReferecedByX, trigger.Name);
        }
    }

    private static string FormatConditionLegacySummary(ITriggerBase trigger, ITriggerConditionItem conditionItem)
    {
        switch (trigger.ITrigger)
        {
            case ISlide slide:
                return string.Format(DesignResources.VarReferencedByTriggerCondXX, slide.DisplayName, GetSceneName(slide));
            case ISubSlide subSlide:
                return string.Format(DesignResources.VarReferencedBySlideLayerTriggerCondXX, subSlide.DisplayName, GetSceneName(subSlide.Slide));
            case IShape shape:
                return string.Format(DesignResources.VarReferencedByShapeTriggerCondXXX, shape.DisplayName, shape.Slide.DisplayName, GetSceneName(shape.Slide));
            default:
                // Unknown owners fall back to the condition's own description.
                return string.Format(DesignResources.VarReferencedByTriggerCondX, conditionItem.Description);
        }
    }

    /// <summary>
    /// Fallback entries have no location or navigation target, only the context Guid, and their
    /// text is stripped of a leading bullet.
    /// </summary>
    private static ProjectReference OtherDescription(string legacyLine, Guid navigationContextId, string detailLine = null)
    {
        return new ProjectReference
        {
            ShortTitle = TrimLeadingBullet(legacyLine),
            DetailLine = detailLine,
            EntryKind = ProjectReferenceEntryKind.Other,
            IsOther = true,
            NavigationContextId = navigationContextId,
        };
    }

    private static ISlideBase GetSlideBase(ITriggerBase trigger)
    {
        // Shapes resolve to the slide they sit on; unknown owners give null.
        return trigger.ITrigger switch
        {
            ISlide slide => slide,
            ISubSlide subSlide => subSlide,
            IShape shape => shape.Slide,
            _ => null
        };
    }

    private static string FormatTriggerDetail(string triggerDescription)
    {
        if (string.IsNullOrEmpty(triggerDescription))
        {
            return null;
        }

        // Only CRLF pairs are removed, so Set x\r\nto 5 becomes Set xto 5 while a lone newline
        // survives. Null or empty text gives no detail line.
        var textOnly = triggerDescription.Replace("\r\n", string.Empty);
        return string.Format(DesignResources.TriggerTextX, textOnly);
    }

    private static string GetSceneName(ISlideBase slide)
    {
        if (slide == null)
        {
            return string.Empty;
        }

        var root = slide.RootSlide;
        // Slides under a base layout report the master slide's name in place of a scene name; a
        // null slide gives an empty string.
        return root is IBaseLayout ? slide.MasterSlide.DisplayName : root.Scene.DisplayName;
    }

    private static string TrimLeadingBullet(string text)
    {
        var trimmed = text.TrimStart();
        // Removes at most one leading bullet and the whitespace around it, so "  • Used by X"
        // becomes "Used by X".
        return trimmed.StartsWith('•') ? trimmed[1..].TrimStart() : trimmed;
    }
}
