/*
 * Orders player actions for sorting. A go-to-and-play, whether direct or nested in an if/then
 * branch, comes before closing a lightbox window. Otherwise, navigation actions go after all
 * others, and built-in actions go before user-defined ones.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using System.Linq;
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Bridgewater
{
    internal sealed class ActionComparer : IComparer<bwAction>
    {
        private const int XBeforeY = -1;
        private const int YBeforeX = 1;

        public int Compare(bwAction x, bwAction y)
        {
            // This is checked first, so this pairing overrides Order and every rule below.
            if (IsGoToAndPlay(x) && IsCloseLightBoxWindow(y))
            {
                return XBeforeY;
            }

            if (IsGoToAndPlay(y) && IsCloseLightBoxWindow(x))
            {
                return YBeforeX;
            }

            // Example: two built-in actions with Order 3 and 1 return 1, so the Order 1 action
            // sorts first.
            if (x.UserDefined == y.UserDefined)
            {
                return x.Order.CompareTo(y.Order);
            }

            if (x is IbwActNavigation && y is IbwActNavigation)
            {
                return x.Order.CompareTo(y.Order);
            }

            // Only x is navigation here, so it goes after y whatever y's flag is.
            if (x is IbwActNavigation)
            {
                return YBeforeX;
            }

            if (y is IbwActNavigation)
            {
                return XBeforeY;
            }

            // The flags differ and neither action is navigation, so the built-in one goes first.
            if (!x.UserDefined)
            {
                return XBeforeY;
            }
  
            return YBeforeX;
        }

        private static bool IsGoToAndPlay(bwAction action)
        {
            if (action is bwActGotoAndPlay)
            {
                return true;
            }

            // An if/then counts when any action in either branch, at any depth, is a
            // go-to-and-play. Null branches are skipped.
            var @if = action as bwActIfThen;
            if (@if == null)
            {
                return false;
            }

            if (@if.ThenActions?.Actions != null
                && @if.ThenActions.Actions.Any(thenAction => IsGoToAndPlay(thenAction)))
            {
                return true;
            }

            if (@if.ElseActions?.Actions != null
                && @if.ElseActions.Actions.Any(elseAction => IsGoToAndPlay(elseAction)))
            {
                return true;
            }

            return false;
        }

        private static bool IsCloseLightBoxWindow(bwAction action)
        {
            var close = action as bwActCloseWindow;
            // Only these two window ids count. Closing any other window falls through to the
            // general rules.
            return close != null
                   && (close.WindowId == "LightboxWnd" || close.WindowId == "LightboxControlsWnd");
        }
    }
}
