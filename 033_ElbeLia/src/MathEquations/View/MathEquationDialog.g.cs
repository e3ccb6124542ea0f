#pragma warning disable 1591
namespace ElbeLia.MathEquations.View {
    
    
    /// <summary>
    /// MathEquationDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class MathEquationDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Label MarkupLabel;
        
        internal ElbeLia.MathEquations.View.PlaceholderTextbox MarkupBox;
        
        internal System.Windows.Controls.Label ShortDescriptionLabel;
        
        internal ElbeLia.MathEquations.View.PlaceholderTextbox ShortDescriptionBox;
        
        internal System.Windows.Controls.Label LongDescriptionLabel;
        
        internal ElbeLia.MathEquations.View.PlaceholderTextbox LongDescriptionBox;
        
        internal System.Windows.Controls.Control ColorPickerButton;
        
        internal System.Windows.Controls.Grid PreviewArea;
        
        internal ElbeLia.MathEquations.View.MathEquationRenderControl Browser;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/mathequations/view/mathequationdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MarkupLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.MarkupBox = ((ElbeLia.MathEquations.View.PlaceholderTextbox)(target));
            return;
            case 3:
            this.ShortDescriptionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.ShortDescriptionBox = ((ElbeLia.MathEquations.View.PlaceholderTextbox)(target));
            return;
            case 5:
            this.LongDescriptionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.LongDescriptionBox = ((ElbeLia.MathEquations.View.PlaceholderTextbox)(target));
            return;
            case 7:
            this.ColorPickerButton = ((System.Windows.Controls.Control)(target));
            return;
            case 8:
            this.PreviewArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.Browser = ((ElbeLia.MathEquations.View.MathEquationRenderControl)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
