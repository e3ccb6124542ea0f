using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Maintains the next, submit, previous, swipe, and click navigation triggers of a slide.
/// </summary>
public interface INavigationTriggers
{
    /// <summary>
    /// Adds or updates the next-navigation triggers for this slide.
    /// </summary>
    void AddNextNavigation(NavigationState navigationState, bool createIfNotExists);

    /// <summary>
    /// Removes the next-button trigger.
    /// </summary>
    void RemoveNextButton();

    /// <summary>
    /// Removes the next-gesture trigger.
    /// </summary>
    void RemoveNextGesture();

    /// <summary>
    /// Adds or updates the previous-navigation triggers for this slide.
    /// </summary>
    void AddPreviousNavigation(NavigationState navigationState, bool createIfNotExists);

    /// <summary>
    /// Removes the previous-button trigger.
    /// </summary>
    void RemovePreviousButton();

    /// <summary>
    /// Removes the previous-gesture trigger.
    /// </summary>
    void RemovePreviousGesture();

    /// <summary>
    /// Removes navigation triggers that are no longer needed.
    /// </summary>
    void RemoveUnusedNavigationTriggers();

    /// <summary>
    /// Adds the submit button trigger.
    /// </summary>
    void AddSubmitButton();

    /// <summary>
    /// Removes the submit button trigger.
    /// </summary>
    void RemoveSubmitButton();
}
