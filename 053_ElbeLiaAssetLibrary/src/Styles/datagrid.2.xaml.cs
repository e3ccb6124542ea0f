#pragma warning disable 1591

namespace ElbeLia.AssetLibrary.Styles {
    
    
    /// <summary>
    /// DataGrid
    /// </summary>
    public partial class DataGrid : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/styles/datagrid.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
        
        /// <summary>
        /// Hooks the markup's handlers: the editing text box style's Loaded setter (1) and the
        /// caption button's Click and ContextMenuOpening (2).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            System.Windows.EventSetter eventSetter = new System.Windows.EventSetter();
            eventSetter.Event = System.Windows.FrameworkElement.LoadedEvent;
            eventSetter.Handler = new System.Windows.RoutedEventHandler(this.TextBoxLoaded);
            ((System.Windows.Style)(target)).Setters.Add(eventSetter);
            break;
            case 2:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.CaptionButtonOnClick);
            ((System.Windows.Controls.Button)(target)).ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(this.CaptionButtonOnContextMenuOpening);
            break;
            }
        }
    }
}

#pragma warning restore 1591
