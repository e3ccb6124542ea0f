#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View {

    /// <summary>
    /// ChatControl: the loading that the markup compiler would generate from ChatControl.xaml.
    /// </summary>
    partial class ChatControl : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Button SwitchToPrimaryLanguageButton;
        internal global::System.Windows.Controls.Grid MainGrid;
        internal global::System.Windows.Controls.ComboBox AgencyComboBox;
        internal global::System.Windows.Controls.ScrollViewer AiChatScrollViewer;
        internal global::System.Windows.Controls.ItemsControl BubbleItemsControl;
        internal global::System.Windows.Controls.Button AiChatScrollViewerButton;
        internal global::System.Windows.Controls.Border PromptInputBorder;
        internal global::ElbeLia.AI.Chat.UI.View.AiChatClipboardTextBox TextBox;
        internal global::System.Windows.Controls.Primitives.ToggleButton AttachmentsButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/chatcontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.SwitchToPrimaryLanguageButton = (global::System.Windows.Controls.Button)this.FindName("SwitchToPrimaryLanguageButton");
            this.MainGrid = (global::System.Windows.Controls.Grid)this.FindName("MainGrid");
            this.AgencyComboBox = (global::System.Windows.Controls.ComboBox)this.FindName("AgencyComboBox");
            this.AiChatScrollViewer = (global::System.Windows.Controls.ScrollViewer)this.FindName("AiChatScrollViewer");
            this.BubbleItemsControl = (global::System.Windows.Controls.ItemsControl)this.FindName("BubbleItemsControl");
            this.AiChatScrollViewerButton = (global::System.Windows.Controls.Button)this.FindName("AiChatScrollViewerButton");
            this.PromptInputBorder = (global::System.Windows.Controls.Border)this.FindName("PromptInputBorder");
            this.TextBox = (global::ElbeLia.AI.Chat.UI.View.AiChatClipboardTextBox)this.FindName("TextBox");
            this.AttachmentsButton = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("AttachmentsButton");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
