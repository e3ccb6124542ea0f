#pragma warning disable 1591

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View {
    
    
    /// <summary>
    /// ThreeSixtyDegreeMediaMarkerListItem: the generated half of ThreeSixtyDegreeMediaMarkerListItem.xaml (its named elements).
    /// </summary>
    public partial class ThreeSixtyDegreeMediaMarkerListItem : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.StackPanel DragHandle;
        
        internal System.Windows.Controls.TextBox EditNameTextBox;
        
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/042_zaldarendesign/src/threesixtydegreemedia/view/threesixtydegreemediamarkerlistitem.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.DragHandle = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 2:
            this.EditNameTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
