/*
 * Turns a navigation configuration's button and gesture settings into a NavigationState plus the
 * matching localized label for the next or previous direction. GetNavState ORs in Button and
 * Gesture as each is set. Both tables list all four flag combinations, so the lookup always finds
 * a key. When neither is set, the plain button label is still returned.
 */
using Zaldaren.Model.Player;
namespace Zaldaren.Design.Triggers;

using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
public static class NavigationConfigurationExtensions
{
    /// <summary>
    /// For example, a next gesture without a next button gives Gesture and Resources.SwipeNext.
    /// Having both gives Button|Gesture and the combined label.
    /// </summary>
    private static readonly IDictionary<NavigationState, string> NextText = new Dictionary<NavigationState, string>
    {
        { NavigationState.None, Resources.NextButton },
        { NavigationState.Button, Resources.NextButton },
        { NavigationState.Gesture, Resources.SwipeNext },
        { NavigationState.Button | NavigationState.Gesture, Resources.NextButtonOrSwipeNext },
    };

    private static readonly IDictionary<NavigationState, string> PreviousText = new Dictionary<NavigationState, string>
    {
        { NavigationState.None, Resources.PreviousButton },
        { NavigationState.Button, Resources.PreviousButton },
        { NavigationState.Gesture, Resources.SwipePrevious },
        { NavigationState.Button | NavigationState.Gesture, Resources.PreviousButtonOrSwipePrevious },
    };

    public static Tuple<NavigationState, string> GetNextNav(this INavigationConfiguration navigationConfiguration)
    {
        var navState = GetNavState(navigationConfiguration.HasNextButton, navigationConfiguration.HasNextGesture);
        return Tuple.Create(navState, NextText[navState]);
    }

    public static Tuple<NavigationState, string> GetPreviousNav(this INavigationConfiguration navigationConfiguration)
    {
        var navState = GetNavState(navigationConfiguration.HasPreviousButton, navigationConfiguration.HasPreviousGesture);
        return Tuple.Create(navState, PreviousText[navState]);
    }

    private static NavigationState GetNavState(bool hasButton, bool hasGesture)
    {
        var navState = NavigationState.None;

        if (hasButton)
        {
            navState |= NavigationState.Button;
        }
        if (hasGesture)
        {
            navState |= NavigationState.Gesture;
        }

        return navState;
    }
}
