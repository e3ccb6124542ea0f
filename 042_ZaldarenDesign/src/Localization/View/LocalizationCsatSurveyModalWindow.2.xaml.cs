#pragma warning disable 1591

namespace Zaldaren.Design.Localization.View {

    /// <summary>
    /// LocalizationCsatSurveyModalWindow: the fields and loading that the markup compiler would generate from LocalizationCsatSurveyModalWindow.xaml.
    /// </summary>
    partial class LocalizationCsatSurveyModalWindow : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.ScrollViewer ScrollViewer;

        internal System.Windows.Controls.TextBlock RatingHeader;

        internal System.Windows.Controls.StackPanel SatisfactionGroup;

        internal System.Windows.Controls.StackPanel ContributionFactorsPanel;

        internal System.Windows.Controls.TextBlock ContributionHeader;

        internal System.Windows.Controls.Border OtherBorder;

        internal System.Windows.Controls.TextBox OtherTextBox;

        internal System.Windows.Controls.TextBox SatisfactionReasoningTextBox;

        internal System.Windows.Controls.Button ViewProjectsButton;

        internal System.Windows.Controls.Button ShareButton;

        internal System.Windows.Controls.ToolTip ShareToolTip;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/view/localizationcsatsurveymodalwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 2:
            this.RatingHeader = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.SatisfactionGroup = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.ContributionFactorsPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 5:
            this.ContributionHeader = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.OtherBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 7:
            this.OtherTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 8:
            this.SatisfactionReasoningTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 9:
            this.ViewProjectsButton = ((System.Windows.Controls.Button)(target));
            return;
            case 10:
            this.ShareButton = ((System.Windows.Controls.Button)(target));
            return;
            case 11:
            this.ShareToolTip = ((System.Windows.Controls.ToolTip)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
