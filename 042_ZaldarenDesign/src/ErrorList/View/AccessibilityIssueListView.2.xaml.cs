#pragma warning disable 1591

namespace Zaldaren.Design.ErrorList.View {

    /// <summary>
    /// AccessibilityIssueListView: the fields and loading that the markup compiler would generate from AccessibilityIssueListView.xaml.
    /// </summary>
    partial class AccessibilityIssueListView : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.ComboBox SearchComboBox;

        internal System.Windows.Controls.Border FilterButtonBorder;

        internal Zaldaren.Wpf.Controls.FilterToggleButton FiltersToggle;

        internal System.Windows.Controls.Primitives.Popup FilterPopup;

        internal System.Windows.Controls.Border FilterPopupBorder;

        internal System.Windows.Controls.CheckBox FailedCheckBox;

        internal System.Windows.Controls.Label FailedLabel;

        internal System.Windows.Controls.CheckBox WarningCheckBox;

        internal System.Windows.Controls.Label WarningLabel;

        internal System.Windows.Controls.CheckBox PassedCheckBox;

        internal System.Windows.Controls.Label PassedLabel;

        internal System.Windows.Controls.CheckBox ACheckBox;

        internal System.Windows.Controls.Label ALabel;

        internal System.Windows.Controls.CheckBox AACheckBox;

        internal System.Windows.Controls.Label AALabel;

        internal System.Windows.Controls.CheckBox AAACheckBox;

        internal System.Windows.Controls.Label AAALabel;

        internal System.Windows.Controls.CheckBox NoneCheckBox;

        internal System.Windows.Controls.Label NoneLabel;

        internal System.Windows.Controls.CheckBox AccessibilityCategoryCheckBox;

        internal System.Windows.Controls.Label AccessibilityCategoryLabel;

        internal System.Windows.Controls.CheckBox LayoutCategoryCheckBox;

        internal System.Windows.Controls.Label LayoutCategoryLabel;

        internal System.Windows.Controls.RadioButton ProjectRadio;

        internal System.Windows.Controls.Label ProjectLabel;

        internal System.Windows.Controls.RadioButton SceneRadio;

        internal System.Windows.Controls.Label SceneLabel;

        internal System.Windows.Controls.RadioButton SlideRadio;

        internal System.Windows.Controls.Label SlideLabel;

        internal System.Windows.Controls.CheckBox CheckBoxShowHidden;

        internal System.Windows.Controls.Label LabelShowHidden;

        internal System.Windows.Controls.ColumnDefinition ScrollBarSpacerColumn;

        internal System.Windows.Controls.Primitives.ToggleButton StatusHeader;

        internal System.Windows.Controls.DataGrid DataGrid;

        internal System.Windows.Controls.ScrollViewer DetailScrollViewer;

        internal System.Windows.Controls.Grid NoSelectionGrid;

        internal System.Windows.Controls.Grid DetailGrid;

        internal System.Windows.Controls.WrapPanel TopHeaderWrapPanel;

        internal System.Windows.Controls.Grid IssueNameGrid;

        internal System.Windows.Controls.Label WcagLabel;

        internal System.Windows.Controls.StackPanel ExplanationPanel;

        internal System.Windows.Controls.StackPanel SolutionPanel;

        internal Zaldaren.Wpf.Controls.MarkdownTextBlock SolutionText;

        internal System.Windows.Controls.CheckBox VisibleCheckBox;

        internal System.Windows.Controls.Label VisibleLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/errorlist/view/accessibilityissuelistview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SearchComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 2:
            this.FilterButtonBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.FiltersToggle = ((Zaldaren.Wpf.Controls.FilterToggleButton)(target));
            return;
            case 4:
            this.FilterPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 5:
            this.FilterPopupBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 6:
            this.FailedCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 7:
            this.FailedLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.WarningCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 9:
            this.WarningLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.PassedCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 11:
            this.PassedLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 12:
            this.ACheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 13:
            this.ALabel = ((System.Windows.Controls.Label)(target));
            return;
            case 14:
            this.AACheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 15:
            this.AALabel = ((System.Windows.Controls.Label)(target));
            return;
            case 16:
            this.AAACheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 17:
            this.AAALabel = ((System.Windows.Controls.Label)(target));
            return;
            case 18:
            this.NoneCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 19:
            this.NoneLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 20:
            this.AccessibilityCategoryCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 21:
            this.AccessibilityCategoryLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 22:
            this.LayoutCategoryCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 23:
            this.LayoutCategoryLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 24:
            this.ProjectRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 25:
            this.ProjectLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 26:
            this.SceneRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 27:
            this.SceneLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 28:
            this.SlideRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 29:
            this.SlideLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 30:
            this.CheckBoxShowHidden = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 31:
            this.LabelShowHidden = ((System.Windows.Controls.Label)(target));
            return;
            case 32:
            this.ScrollBarSpacerColumn = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 33:
            this.StatusHeader = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 34:
            this.DataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 35:
            this.DetailScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 36:
            this.NoSelectionGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 37:
            this.DetailGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 38:
            this.TopHeaderWrapPanel = ((System.Windows.Controls.WrapPanel)(target));
            return;
            case 39:
            this.IssueNameGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 40:
            this.WcagLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 41:
            this.ExplanationPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 42:
            this.SolutionPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 43:
            this.SolutionText = ((Zaldaren.Wpf.Controls.MarkdownTextBlock)(target));
            return;
            case 44:
            this.VisibleCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 45:
            this.VisibleLabel = ((System.Windows.Controls.Label)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
