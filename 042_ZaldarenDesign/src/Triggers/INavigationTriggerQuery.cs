namespace Zaldaren.Design.Triggers;

/// <summary>
/// Read-only queries over navigation triggers.
/// </summary>
internal interface INavigationTriggerQuery
{
    /// <summary>
    /// Gets a value indicating whether this trigger is a combined swipe and click trigger.
    /// </summary>
    bool IsCombinationSwipeAndClickTrigger { get; }

    /// <summary>
    /// Gets a value indicating whether this trigger is a submit button trigger.
    /// </summary>
    bool IsSubmitButtonTrigger { get; }

    /// <summary>
    /// Gets a value indicating whether this trigger navigates to the next slide.
    /// </summary>
    bool IsNextNavigation { get; }

    /// <summary>Gets a value indicating whether this trigger navigates to the previous slide.</summary>
    bool IsPreviousNavigation { get; }
}
