/*
 * Wraps an inner button, ActionButton, that sends its Request to CommandHandler when clicked. The
 * button is enabled only when both of these are set, and it is re-synced whenever either one
 * changes. After a successful run, a request with a truthy "once" attribute collapses this button
 * and then, step by step, any containers left empty. A truthy "submit" attribute instead marks
 * this button as the only selected one among its siblings. The Text and IsSelected dependency
 * properties are copied into the inner button's content, automation name and item status.
 */
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// Interaction logic for MarkdownActionButton.xaml
    /// </summary>
    public partial class MarkdownActionButton : UserControl
    {
        /// <summary>
        /// Item status reported to UI automation while the button is selected; an unselected button
        /// reports an empty string.
        /// </summary>
        private const string SelectedItemStatus = "Selected";

        public static readonly Brush DefaultBorderBrush = Colors.MakeFrozenBrush("#C2CDD4");
        public static readonly Brush HoveredBackgroundBrush = Colors.MakeFrozenBrush("#DCEDF9");
        public static readonly Brush HoveredBorderBrush = Colors.MakeFrozenBrush("#AFD6F1");
        public static readonly Brush DisabledBackgroundBrush = Colors.MakeFrozenBrush("#F2F2F2");
        public static readonly Brush DisabledBorderBrush = Colors.MakeFrozenBrush("#B8B8B8");
        public static readonly Brush DisabledTextBrush = Colors.MakeFrozenBrush("#A8A8A8");

        /// <summary>
        /// Default is the empty string, and OnTextChanged copies every new value into the inner
        /// button.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(MarkdownActionButton),
            new PropertyMetadata(string.Empty, OnTextChanged));

        /// <summary>
        /// Changes are reported to UI automation through OnIsSelectedChanged.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected),
            typeof(bool),
            typeof(MarkdownActionButton),
            new PropertyMetadata(false, OnIsSelectedChanged));

        private IMarkdownCommandHandler _commandHandler;
        private MarkdownCommandRequest _request;

        public MarkdownActionButton()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates ActionButton. With no handler or
            // request yet, the new button starts disabled.
            this.SyncEnabledState();
        }

        public string Text
        {
            get => (string)this.GetValue(TextProperty);
            set => this.SetValue(TextProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)this.GetValue(IsSelectedProperty);
            set => this.SetValue(IsSelectedProperty, value);
        }

        public IMarkdownCommandHandler CommandHandler
        {
            get => this._commandHandler;
            set
            {
                this._commandHandler = value;
                // Setting a handler or request re-evaluates the enabled state, so the two may be
                // assigned in either order.
                this.SyncEnabledState();
            }
        }

        public MarkdownCommandRequest Request
        {
            get => this._request;
            set
            {
                this._request = value;
                this.SyncEnabledState();
            }
        }

        /// <summary>
        /// With no peer of its own, this control adds no automation element, and the inner button
        /// carries the name and item status.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer() => null;

        private void ActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Even when enabled, the click does nothing unless the handler's CanExecute accepts
            // this request.
            if (this.CommandHandler is null || this.Request is null || !this.CommandHandler.CanExecute(this.Request))
            {
                return;
            }

            // Hiding or selecting happens only when TryExecute reports success, and only then is
            // the click marked handled. "once" is checked first, so a request with both attributes
            // truthy is hidden, not selected.
            if (this.CommandHandler.TryExecute(this.Request))
            {
                // once buttons hide themselves after being clicked; submit buttons are marked
                // as the selected value.
                if (this.Request.IsTruthyAttribute(MarkdownCommandRequest.OnceAttributeName))
                {
                    this.HideAfterOnceClick();
                }
                else if (this.Request.IsTruthyAttribute(MarkdownCommandRequest.SubmitAttributeName))
                {
                    this.SelectClickedButton();
                }

                e.Handled = true;
            }
        }

        private void HideAfterOnceClick()
        {
            this.Visibility = Visibility.Collapsed;

            // Only a Panel parent is searched for siblings; under any other parent, only this
            // button is collapsed.
            if (!(this.Parent is Panel parentPanel))
            {
                return;
            }

            // If there are no more visible buttons, hide the whole panel.
            if (parentPanel.Children.OfType<MarkdownActionButton>().Any(button => button.Visibility == Visibility.Visible))
            {
                return;
            }

            // Reached when no sibling action button is still Visible; Hidden siblings count as not
            // visible as well.
            parentPanel.Visibility = Visibility.Collapsed;

            // If the panel also had no question, hide the whole action block.
            if (parentPanel.Parent is MarkdownActionsPanel actionsPanel &&
                !actionsPanel.Children.OfType<System.Windows.Controls.FlowDocumentScrollViewer>().Any())
            {
                // A FlowDocumentScrollViewer in the actions panel is the question view, so the
                // whole block stays visible while a question remains.
                actionsPanel.Visibility = Visibility.Collapsed;
            }
        }

        private void SelectClickedButton()
        {
            if (this.Parent is Panel parentPanel)
            {
                // Clears every sibling, this button included, before selecting this one. If it was
                // already selected, its status goes to false and back to true, raising two
                // changes.
                foreach (var button in parentPanel.Children.OfType<MarkdownActionButton>())
                {
                    button.IsSelected = false;
                }
            }

            this.IsSelected = true;
        }

        private void SyncEnabledState()
        {
            // Only the inner button is enabled or disabled; the user control itself keeps its own
            // IsEnabled.
            this.ActionButton.IsEnabled = this.CommandHandler is not null && this.Request is not null;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MarkdownActionButton actionButton))
            {
                return;
            }

            // A null value is shown as empty text and gives an empty automation name.
            var text = e.NewValue as string ?? string.Empty;
            actionButton.ActionButton.Content = text;
            AutomationProperties.SetName(actionButton.ActionButton, text);
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MarkdownActionButton actionButton))
            {
                return;
            }

            // Maps true to "Selected" and false to an empty string, both for the old value and the
            // new one.
            var oldStatus = (bool)e.OldValue ? SelectedItemStatus : string.Empty;
            var newStatus = (bool)e.NewValue ? SelectedItemStatus : string.Empty;
            AutomationProperties.SetItemStatus(actionButton.ActionButton, newStatus);
            // Setting the property alone doesn't notify automation clients, so the change is also
            // raised as an event.
            RaiseItemStatusChanged(actionButton.ActionButton, oldStatus, newStatus);
        }

        private static void RaiseItemStatusChanged(System.Windows.UIElement element, string oldStatus, string newStatus)
        {
            // FromElement returns only a peer that already exists, so with no automation client
            // listening nothing is raised.
            var peer = UIElementAutomationPeer.FromElement(element);
            peer?.RaisePropertyChangedEvent(AutomationElementIdentifiers.ItemStatusProperty, oldStatus, newStatus);
        }
    }
}
