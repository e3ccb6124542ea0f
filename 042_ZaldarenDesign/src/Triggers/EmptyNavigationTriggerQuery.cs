namespace Zaldaren.Design.Triggers;

/// <summary>
/// Null Object implementation of <see cref="INavigationTriggerQuery" />; every query answers false.
/// </summary>
internal sealed class EmptyNavigationTriggerQuery : INavigationTriggerQuery
{
    #region Public Properties

    /// <summary>
    /// Returning false everywhere lets callers query navigation traits without null checks.
    /// </summary>
    public bool IsCombinationSwipeAndClickTrigger => false;

    public bool IsSubmitButtonTrigger => false;

    public bool IsNextNavigation => false;

    public bool IsPreviousNavigation => false;

    #endregion
}
