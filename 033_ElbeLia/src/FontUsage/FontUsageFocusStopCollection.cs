/*
 * Filters input elements into an ordered list of keyboard focus stops. Add appends an element only
 * when CanFocus accepts it. Callers build a tab order by calling Add in the order the stops should
 * be visited.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ElbeLia.FontUsage
{
    internal static class FontUsageFocusStopCollection
    {
        public static void Add(IList<IInputElement> focusStops, IInputElement element)
        {
            if (CanFocus(element))
            {
                focusStops.Add(element);
            }
        }

        public static bool CanFocus(IInputElement element)
        {
            if (element is not DependencyObject)
            {
                return false;
            }

            // Combo boxes are checked before the general UIElement branch, so their tab-stop
            // setting is never consulted. A combo box counts when it is enabled, visible and
            // focusable.
            if (element is ComboBox comboBox)
            {
                return comboBox.IsEnabled
                    && comboBox.Visibility == Visibility.Visible
                    && comboBox.Focusable;
            }

            if (element is UIElement uiElement)
            {
                if (!uiElement.IsEnabled || uiElement.Visibility != Visibility.Visible)
                {
                    return false;
                }

                return uiElement.Focusable && KeyboardNavigation.GetIsTabStop(uiElement);
            }

            // Hyperlink is a content element, not a UIElement, so it needs its own check, and that
            // check has no visibility test.
            if (element is Hyperlink hyperlink)
            {
                return hyperlink.Focusable && hyperlink.IsEnabled;
            }

            // Any other dependency object is rejected.
            return false;
        }
    }
}
