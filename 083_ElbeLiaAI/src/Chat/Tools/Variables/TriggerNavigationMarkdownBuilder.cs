/*
 * Builds a markdown link that opens a trigger, labelled with its short title or a given label and
 * optionally preceded by a sanitized prefix and a colon. The link is a ProjectReference of kind
 * Trigger that targets the trigger's Guid, with a context Guid taken from the trigger's owner.
 */
using System;
using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.Tools.Triggers;
using Zaldaren.Wpf;
using Autofac;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal static class TriggerNavigationMarkdownBuilder
{
    public static string BuildTriggerLinkMarkdown(ITriggerBase trigger, string prefix = null, string labelOverride = null)
    {
        if (trigger == null)
        {
            return VariableMarkdownSanitizer.SanitizeForMarkdownInline(prefix ?? string.Empty);
        }

        var label = labelOverride ?? TriggerDisplayTextFormatter.GetShortTitle(trigger, false, true);
        // A null trigger or an empty label, including an empty labelOverride, degrades to just the
        // sanitized prefix, or to an empty string when there is no prefix.
        if (string.IsNullOrEmpty(label))
        {
            return VariableMarkdownSanitizer.SanitizeForMarkdownInline(prefix ?? string.Empty);
        }

        var linked = References.NavigateReferenceMarkdownBuilder.BuildTitleMarkdown(new ProjectReference
        {
            ShortTitle = label,
            NavigationKind = ProjectReferenceNavigationTargetKind.Trigger,
            NavigationTargetId = trigger.Guid,
            NavigationContextId = GetNavigationContextId(trigger),
        });

        if (string.IsNullOrEmpty(prefix))
        {
            return linked;
        }

        return string.Format(
            CultureInfo.InvariantCulture,
            "{0}: {1}",
            VariableMarkdownSanitizer.SanitizeForMarkdownInline(prefix),
            linked);
    }

    /// <summary>
    /// The owner's Guid (shape, layer or slide) becomes the context. A null trigger or any other
    /// owner gives Guid.Empty, which VariableReferenceNavigator treats as search everywhere.
    /// </summary>
    internal static Guid GetNavigationContextId(ITriggerBase trigger)
    {
        var owner = trigger?.ITrigger;
        switch (owner)
        {
            case IShape shape:
                return shape.Guid;
            case ISubSlide subSlide:
                return subSlide.Guid;
            case ISlide slide:
                return slide.Guid;
            default:
                return Guid.Empty;
        }
    }
}
