using System;
namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Immutable model describing a result group header hyperlink — either a slide link
/// or a trigger deep-link, or no link at all. Factory methods build each variant.
/// </summary>
internal sealed class GroupHeaderLinkModel
{
    /// <summary>The action text displayed alongside or in place of the hyperlink.</summary>
    public string ActionText { get; init; }

    /// <summary>When true, the hyperlink is rendered alongside the action text.</summary>
    public bool ShowHeaderLink { get; init; }

    /// <summary>When true, clicking the hyperlink navigates to a trigger; otherwise navigates to a slide.</summary>
    public bool UseTriggerNavigation { get; init; }

    /// <summary>The clickable hyperlink display string; null or empty when no link is shown.</summary>
    public string? LinkText { get; init; }

    // ── Trigger navigation fields ─────────────────────────────────────────────

    /// <summary>The trigger ID carried by the slide-navigation event.</summary>
    public Guid TriggerId { get; init; }

    /// <summary>The context Id of the triggering object, carried with the navigation event.</summary>
    public Guid TriggerContextId { get; init; }

    /// <summary>When true, the header hyperlink serves as the navigation target of the single item.</summary>
    public bool UsesSingleItemPrimaryLink { get; init; }

    /// <summary>
    /// The link navigates to a slide; the trigger ids stay Guid.Empty.
    /// </summary>
    public static GroupHeaderLinkModel ForSlide(string actionText, string linkText) =>
        new()
        {
            ActionText = actionText,
            ShowHeaderLink = true,
            UseTriggerNavigation = false,
            LinkText = linkText,
            UsesSingleItemPrimaryLink = false,
        };

    /// <summary>
    /// Only the trigger variant makes the header link the single item's navigation target.
    /// </summary>
    public static GroupHeaderLinkModel ForTrigger(string actionText, string linkText, Guid triggerId, Guid triggerContextId) =>
        new()
        {
            ActionText = actionText,
            ShowHeaderLink = true,
            UseTriggerNavigation = true,
            LinkText = linkText,
            TriggerId = triggerId,
            TriggerContextId = triggerContextId,
            UsesSingleItemPrimaryLink = true,
        };

    /// <summary>
    /// LinkText stays null and UseTriggerNavigation false, so there is nothing to click.
    /// </summary>
    public static GroupHeaderLinkModel WithoutLink(string actionText) =>
        new()
        {
            ActionText = actionText,
            ShowHeaderLink = false,
            UsesSingleItemPrimaryLink = false,
        };
}
