#pragma warning disable 1591

namespace Zaldaren.Design.Localization.View {

    /// <summary>
    /// LocalizationCsatSurveyContent: the fields and loading that the markup compiler would generate from LocalizationCsatSurveyContent.xaml.
    /// </summary>
    partial class LocalizationCsatSurveyContent : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock SatisfactionReasoningLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/view/localizationcsatsurveycontent.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SatisfactionReasoningLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
