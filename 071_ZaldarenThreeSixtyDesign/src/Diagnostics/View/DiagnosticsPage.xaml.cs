/*
 * Code-behind for the diagnostics page. It picks a horizontal or vertical tab style and re-raises
 * the view model's Shown and Hidden notifications as bubbling routed events. The constructor first
 * points the SwitchableTab resource at the horizontal style. On the first Loaded it swaps in the
 * style that matches the view model's storyline mode and subscribes to the view model, so the
 * DataContext must be an IDiagnosticsPage by then. Raising Hidden also clears keyboard focus.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.View
{
    /// <summary>
    /// Interaction logic for DiagnosticsPage.xaml
    /// </summary>
    public sealed partial class DiagnosticsPage
    {
        private const string ShownEventName = "Shown";
        private const string HiddenEventName = "Hidden";
        private const string HorizontalTabKey = "HorizontalDiagnosticsTab";
        private const string VerticalTabKey = "VerticalDiagnosticsTab";
        private const string DynamicTabKey = "SwitchableTab";
        /// <summary>
        /// Set at the end of the first Loaded run. Loaded can fire again when the page is reloaded,
        /// and this flag stops the style swap and the view model subscriptions from being repeated.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Registered as bubbling, so Shown and Hidden travel from the page up through its ancestor
        /// elements.
        /// </summary>
        private static readonly RoutedEvent ShownEvent =
            EventManager.RegisterRoutedEvent(ShownEventName,
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiagnosticsPage));

        private static readonly RoutedEvent HiddenEvent =
            EventManager.RegisterRoutedEvent(HiddenEventName,
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiagnosticsPage));

        /// <summary>
        /// Occurs when the page is shown.
        /// </summary>
        public event RoutedEventHandler Shown
        {
            add => AddHandler(ShownEvent, value);
            remove => RemoveHandler(ShownEvent, value);
        }

        /// <summary>
        /// Occurs when the page is hidden.
        /// </summary>
        public event RoutedEventHandler Hidden
        {
            add => AddHandler(HiddenEvent, value);
            remove => RemoveHandler(HiddenEvent, value);
        }

        /// <summary>
        /// A hard cast: a DataContext of another type throws InvalidCastException, and a null
        /// DataContext fails at the first member access.
        /// </summary>
        private ViewModel.IDiagnosticsPage ViewModel => (ViewModel.IDiagnosticsPage)DataContext;

        public DiagnosticsPage()
        {
            InitializeComponent();
            // In the designer the runtime setup below is skipped, including the style swap and all
            // event subscriptions.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Gives SwitchableTab a value before Loaded, so anything that resolves the key early
            // finds the horizontal style.
            Resources[DynamicTabKey] = Resources[HorizontalTabKey];
            Loaded += (_, _) =>
            {
                if (loaded)
                {
                    return;
                }
                // Vertical tabs in storyline view mode, horizontal otherwise.
                var currentStorylineStyle = ViewModel.InStorylineViewMode
                    ? VerticalTabKey
                    : HorizontalTabKey;
                Resources[DynamicTabKey] = Resources[currentStorylineStyle];
                ViewModel.Shown += (_, _) => RaiseShownEvent();
                ViewModel.Hidden += (_, _) => RaiseHiddenEvent();
                loaded = true;
            };

            // Clears keyboard focus every time this page raises Hidden, whether the view model or
            // other code triggered it.
            Hidden += (_, _) => Keyboard.ClearFocus();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Hide();
        }

        private void FillFromWharfClick(object sender, RoutedEventArgs e)
        {
            // Only acts when focus is inside the clicked button; focus then moves to the first
            // focusable element within apiServiceOverrideRows.
            if (sender is Button { IsKeyboardFocusWithin: true })
            {
                apiServiceOverrideRows.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        private void RaiseShownEvent()
        {
            RaiseEvent(new RoutedEventArgs(ShownEvent));
        }

        private void RaiseHiddenEvent()
        {
            RaiseEvent(new RoutedEventArgs(HiddenEvent));
        }
    }
}
