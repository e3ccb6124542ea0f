/*
 * A WPF control that re-raises its view model's Shown and Hidden notifications as bubbling routed
 * events, so enclosing elements can react. It subscribes to the view model on first Loaded; the OK
 * button asks the view model to hide.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.View.Internal
{
    internal sealed partial class DiagnosticsPage : UserControl
    {
        private const string ShownEventName = "Shown";
        private const string HiddenEventName = "Hidden";

        private static readonly RoutedEvent ShownEvent
            = EventManager.RegisterRoutedEvent(ShownEventName, RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(DiagnosticsPage));

        private static readonly RoutedEvent HiddenEvent
            = EventManager.RegisterRoutedEvent(HiddenEventName, RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(DiagnosticsPage));

        public event RoutedEventHandler Shown { add { AddHandler(ShownEvent, value); } remove { RemoveHandler(ShownEvent, value); } }

        public event RoutedEventHandler Hidden { add { AddHandler(HiddenEvent, value); } remove { RemoveHandler(HiddenEvent, value); } }

        /// <summary>
        /// The cast requires DataContext to hold an IDiagnosticsPage by the time Loaded fires; any
        /// other object throws.
        /// </summary>
        private Design.Diagnostics.ViewModel.IDiagnosticsPage ViewModel => (Design.Diagnostics.ViewModel.IDiagnosticsPage)DataContext;

        private bool loaded;

        public DiagnosticsPage()
        {
            InitializeComponent();
            // The designer gets no handlers and never touches the view model.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            Loaded += (_, __) =>
            {
                // Loaded fires again each time the control re-enters the tree, so this flag stops
                // duplicate subscriptions that would raise each event twice.
                if (loaded)
                    return;

                ViewModel.Shown += (sender, args) => RaiseShownEvent();
                ViewModel.Hidden += (sender, args) => RaiseHiddenEvent();
                loaded = true;
            };

            // Clears focus so no control inside the hidden page keeps keyboard input.
            Hidden += (_, __) =>
            {
                Keyboard.ClearFocus();
            };
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Hide();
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
