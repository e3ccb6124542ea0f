#pragma warning disable 1591

namespace ElbeLia.AI.Chat.Dev {

    /// <summary>
    /// AgencyEditor: the loading that the markup compiler would generate from AgencyEditor.xaml.
    /// </summary>
    partial class AgencyEditor : global::Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Grid EditorShell;
        internal global::System.Windows.Controls.ColumnDefinition AgencySettingsColumn;
        internal global::System.Windows.Controls.ColumnDefinition AgencySettingsSplitterColumn;
        internal global::System.Windows.Controls.Button AgencySettingsExpandButton;
        internal global::System.Windows.Controls.DockPanel AgencySettingsPanel;
        internal global::Zaldaren.Wpf.View.LabelWithIcon AgencyTriagePromptLabel;
        internal global::System.Windows.Controls.GridSplitter AgencySettingsSplitter;
        internal global::System.Windows.Controls.Grid AgentsAreaGrid;
        internal global::System.Windows.Controls.ColumnDefinition AgentsListColumn;
        internal global::System.Windows.Controls.ColumnDefinition AgentsListSplitterColumn;
        internal global::System.Windows.Controls.Button AgentsListExpandButton;
        internal global::System.Windows.Controls.Grid AgentsListPanel;
        internal global::System.Windows.Controls.GridSplitter AgentsListSplitter;
        internal global::System.Windows.Controls.Grid AgentGrid;
        internal global::System.Windows.Controls.TreeView ContextTreeView;
        internal global::System.Windows.Controls.Button AddToolButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/dev/agencyeditor.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.EditorShell = (global::System.Windows.Controls.Grid)this.FindName("EditorShell");
            this.AgencySettingsColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("AgencySettingsColumn");
            this.AgencySettingsSplitterColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("AgencySettingsSplitterColumn");
            this.AgencySettingsExpandButton = (global::System.Windows.Controls.Button)this.FindName("AgencySettingsExpandButton");
            this.AgencySettingsPanel = (global::System.Windows.Controls.DockPanel)this.FindName("AgencySettingsPanel");
            this.AgencyTriagePromptLabel = (global::Zaldaren.Wpf.View.LabelWithIcon)this.FindName("AgencyTriagePromptLabel");
            this.AgencySettingsSplitter = (global::System.Windows.Controls.GridSplitter)this.FindName("AgencySettingsSplitter");
            this.AgentsAreaGrid = (global::System.Windows.Controls.Grid)this.FindName("AgentsAreaGrid");
            this.AgentsListColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("AgentsListColumn");
            this.AgentsListSplitterColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("AgentsListSplitterColumn");
            this.AgentsListExpandButton = (global::System.Windows.Controls.Button)this.FindName("AgentsListExpandButton");
            this.AgentsListPanel = (global::System.Windows.Controls.Grid)this.FindName("AgentsListPanel");
            this.AgentsListSplitter = (global::System.Windows.Controls.GridSplitter)this.FindName("AgentsListSplitter");
            this.AgentGrid = (global::System.Windows.Controls.Grid)this.FindName("AgentGrid");
            this.ContextTreeView = (global::System.Windows.Controls.TreeView)this.FindName("ContextTreeView");
            this.AddToolButton = (global::System.Windows.Controls.Button)this.FindName("AddToolButton");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
