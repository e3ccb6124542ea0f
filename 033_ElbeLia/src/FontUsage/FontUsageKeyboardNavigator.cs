/*
 * Moves keyboard focus on Tab through an ordered list of focus stops: the refresh button first,
 * then the stops each realized font group view adds, in list order. Shift+Tab walks backwards and
 * both directions wrap around. The focused element is matched to a stop either directly or through
 * the nearest stop that contains it in the visual, content or logical tree. The handler marks the
 * key as handled, then moves focus in a later main-thread continuation and scrolls the new stop
 * into view under the "FontGroupHeaderBorder" header.
 */
#nullable enable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Zaldaren.Wpf.View;
using Microsoft.VisualStudio.Threading;
using Zaldaren;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// Handles Tab / Shift+Tab by cycling through the focus stops collected from the refresh button
    /// and each font group view.
    /// </summary>
    internal static class FontUsageKeyboardNavigator
    {
        /// <summary>
        /// Returns without setting Handled when the key is not Tab, when there are no stops or when
        /// focus is outside every stop, so WPF's own tab navigation still runs in those cases.
        /// </summary>
        internal static void HandleTabKey(FontUsageWindow window, JoinableTaskFactory joinableTaskFactory, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
            {
                return;
            }

            // Modifiers are read when the key arrives; with Shift held the cycle runs backwards.
            var shiftPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
            var focusStops = CollectFocusStops(window);
            if (focusStops.Count == 0)
            {
                return;
            }

            var focusedElement = Keyboard.FocusedElement as DependencyObject;
            // -1 means focus is neither a stop nor inside one, which leaves the key to default
            // handling.
            var currentIndex = FindStopIndex(focusStops, focusedElement);
            if (currentIndex < 0)
            {
                return;
            }

            // C# % keeps the sign of the left operand, so Count is added before going backwards;
            // with 4 stops and the first focused, Shift gives (0-1+4)%4 = 3, the last stop, and
            // Tab from stop 3 gives (3+1)%4 = 0.
            var nextIndex = shiftPressed
                ? (currentIndex - 1 + focusStops.Count) % focusStops.Count
                : (currentIndex + 1) % focusStops.Count;

            var nextStop = focusStops[nextIndex];
            // Handled is set right away so default navigation does not also move focus while the
            // real focus change waits for the main thread.
            e.Handled = true;
            // FocusStopAsync yields even when already on the main thread, so focus moves after the
            // current key event finishes; Forget discards the task.
            joinableTaskFactory.RunAsync(() => FocusStopAsync(joinableTaskFactory, nextStop)).Forget();
        }

        /// <summary>
        /// Builds a fresh list on every call, so it reflects the stops that exist when the key is
        /// pressed.
        /// </summary>
        internal static List<IInputElement> CollectFocusStops(FontUsageWindow window)
        {
            var focusStops = new List<IInputElement>();
            FontUsageFocusStopCollection.Add(focusStops, window.RefreshButton);
            // Forces a layout pass so the list's containers exist before ContainerFromItem is
            // asked for them; items that still have no container are skipped.
            window.FontGroupList.UpdateLayout();

            foreach (var item in window.FontGroupList.Items)
            {
                if (window.FontGroupList.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement container)
                {
                    continue;
                }

                // Each group view appends its own stops to the shared list, which keeps list order
                // equal to on-screen group order; containers without a FontGroupView add nothing.
                if (container.FindChild<FontGroupView>() is FontGroupView fontGroupView)
                {
                    fontGroupView.CollectFocusStops(focusStops);
                    continue;
                }
            }

            return focusStops;
        }

        private static async Task FocusStopAsync(JoinableTaskFactory joinableTaskFactory, IInputElement element)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync(alwaysYield: true);
            FocusStop(element);
        }

        /// <summary>
        /// An exact reference match returns at once; otherwise the result is the containing stop
        /// with the fewest parent steps to focus. For example, a text box inside a ComboBox stop
        /// that itself sits inside a group stop gives depths 1 and 3, so the ComboBox is chosen.
        /// </summary>
        private static int FindStopIndex(IReadOnlyList<IInputElement> focusStops, DependencyObject? focusedElement)
        {
            if (focusedElement is null)
            {
                return -1;
            }

            var deepestIndex = -1;
            var deepestDepth = -1;

            for (var i = 0; i < focusStops.Count; i++)
            {
                var stop = focusStops[i];
                if (ReferenceEquals(stop, focusedElement))
                {
                    return i;
                }

                if (stop is not DependencyObject stopObject)
                {
                    continue;
                }

                if (!IsDescendantOf(stopObject, focusedElement))
                {
                    continue;
                }

                // A larger depth means more levels between focus and the stop, so the stop is a
                // higher ancestor. The comparison keeps the smallest depth.
                var depth = GetTreeDepth(stopObject, focusedElement);
                // A tie keeps the earlier stop, because only a strictly smaller depth replaces the
                // current pick.
                if (deepestIndex < 0 || depth < deepestDepth)
                {
                    deepestDepth = depth;
                    deepestIndex = i;
                }
            }

            return deepestIndex;
        }

        /// <summary>
        /// Climbs from the descendant through GetParent, so it also returns true when both
        /// arguments are the same object.
        /// </summary>
        private static bool IsDescendantOf(DependencyObject ancestor, DependencyObject? descendant)
        {
            for (var current = descendant; current is not null; current = GetParent(current))
            {
                if (ReferenceEquals(current, ancestor))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the parent steps from descendant up to ancestor, or gives -1 when the chain ends
        /// first; here it is only called after IsDescendantOf has succeeded.
        /// </summary>
        private static int GetTreeDepth(DependencyObject ancestor, DependencyObject descendant)
        {
            var depth = 0;
            DependencyObject? current = descendant;

            while (current is not null && !ReferenceEquals(current, ancestor))
            {
                depth++;
                current = GetParent(current);
            }

            return current is null ? -1 : depth;
        }

        /// <summary>
        /// Visual and Visual3D nodes use the visual tree; content elements such as Hyperlink are
        /// not visuals and use their logical Parent; anything else falls back to the logical tree.
        /// </summary>
        private static DependencyObject? GetParent(DependencyObject? node)
        {
            if (node is null)
            {
                return null;
            }

            if (node is System.Windows.Media.Visual || node is System.Windows.Media.Media3D.Visual3D)
            {
                return System.Windows.Media.VisualTreeHelper.GetParent(node);
            }

            if (node is FrameworkContentElement contentElement)
            {
                return contentElement.Parent;
            }

            return System.Windows.LogicalTreeHelper.GetParent(node);
        }

        private static void FocusStop(IInputElement element)
        {
            if (element is null)
            {
                return;
            }

            // ComboBox must come before FrameworkElement because it is one; Hyperlink is a content
            // element, so it never matches the FrameworkElement case.
            switch (element)
            {
                case ComboBox comboBox:
                    // When Focus on the ComboBox itself fails, the editable text box part of its
                    // template gets focus instead, if the template has one.
                    if (!comboBox.Focus() &&
                        comboBox.Template?.FindName("PART_EditableTextBox", comboBox) is TextBox editableTextBox)
                    {
                        editableTextBox.Focus();
                    }

                    // Every branch scrolls the element into view with the same header name, so the
                    // stop is not left hidden under the group header.
                    StickyHeaderScrollHelper.EnsureVisible(comboBox, "FontGroupHeaderBorder");
                    break;

                case FrameworkElement frameworkElement:
                    frameworkElement.Focus();
                    StickyHeaderScrollHelper.EnsureVisible(frameworkElement, "FontGroupHeaderBorder");
                    break;

                case Hyperlink hyperlink:
                    hyperlink.Focus();
                    StickyHeaderScrollHelper.EnsureVisible(hyperlink, "FontGroupHeaderBorder");
                    break;

                default:
                    element.Focus();
                    if (element is DependencyObject dependencyObject)
                    {
                        StickyHeaderScrollHelper.EnsureVisible(dependencyObject, "FontGroupHeaderBorder");
                    }

                    break;
            }
        }
    }
}
