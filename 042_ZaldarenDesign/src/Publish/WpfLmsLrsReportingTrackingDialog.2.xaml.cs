#pragma warning disable 1591

namespace Zaldaren.Design.Publish {

    /// <summary>
    /// WpfLmsLrsReportingTrackingDialog: the fields and loading that the markup compiler would generate from WpfLmsLrsReportingTrackingDialog.xaml.
    /// </summary>
    partial class WpfLmsLrsReportingTrackingDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.CheckBox LmsCheckBox;

        internal System.Windows.Controls.Label LmsLabel;

        internal System.Windows.Controls.ComboBox LmsCb;

        internal System.Windows.Controls.Label Scorm2004EditionLabel;

        internal System.Windows.Controls.ComboBox Scorm2004EditionCb;

        internal System.Windows.Controls.Label IdentifierLabel;

        internal System.Windows.Controls.Label CourseIdLabel;

        internal System.Windows.Controls.Label XApiActivityIdLabel;

        internal System.Windows.Controls.TextBox Identifier;

        internal System.Windows.Controls.TextBox Cmi5CourseId;

        internal System.Windows.Controls.TextBox XApiActivityId;

        internal System.Windows.Controls.Label AuIdLabel;

        internal System.Windows.Controls.Label VersionLabel;

        internal System.Windows.Controls.TextBox AuId;

        internal System.Windows.Controls.TextBox Version;

        internal System.Windows.Controls.Label DurationLabel;

        internal System.Windows.Controls.TextBox Duration;

        internal System.Windows.Controls.Label KeywordsLabel;

        internal System.Windows.Controls.TextBox Keywords;

        internal System.Windows.Controls.Label CreatorLabel;

        internal System.Windows.Controls.TextBox AiccCreator;

        internal System.Windows.Controls.Label UrlLabel;

        internal System.Windows.Controls.TextBox AiccUrl;

        internal System.Windows.Controls.Label LaunchUrlLabel;

        internal System.Windows.Controls.Label Cmi5UrlLabel;

        internal System.Windows.Controls.TextBox TinCanUrl;

        internal System.Windows.Controls.TextBox Cmi5Url;

        internal System.Windows.Controls.Label TinCanLanguageLabel;

        internal System.Windows.Controls.TextBox TinCanLanguage;

        internal System.Windows.Controls.Label LessonTitleLabel;

        internal System.Windows.Controls.TextBox ScormTitle;

        internal System.Windows.Controls.Label LessonIdentifierLabel;

        internal System.Windows.Controls.TextBox ScormIdentifier;

        internal System.Windows.Controls.Grid LmsReporting;

        internal System.Windows.Controls.Label ReportingLabel;

        internal System.Windows.Controls.ComboBox LmsReportingCb;

        internal System.Windows.Controls.CheckBox LrsCheckBox;

        internal System.Windows.Controls.Label LrsLabel;

        internal System.Windows.Controls.Label LrsActivityIdLabel;

        internal System.Windows.Controls.TextBox LrsActivityId;

        internal System.Windows.Controls.RadioButton LmsRadio;

        internal System.Windows.Controls.RadioButton LaunchUrlRadio;

        internal System.Windows.Controls.Label EndpointLabel;

        internal System.Windows.Controls.TextBox Endpoint;

        internal System.Windows.Controls.Label UsernameLabel;

        internal System.Windows.Controls.TextBox Username;

        internal System.Windows.Controls.Label PasswordLabel;

        internal System.Windows.Controls.PasswordBox Password;

        internal System.Windows.Controls.RadioButton ActorSuppliedAtLaunchRadio;

        internal System.Windows.Controls.RadioButton ActorJsRadio;

        internal System.Windows.FrameworkElement LearnMoreLabel;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/publish/wpflmslrsreportingtrackingdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LmsCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 2:
            this.LmsLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.LmsCb = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.Scorm2004EditionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.Scorm2004EditionCb = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.IdentifierLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.CourseIdLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.XApiActivityIdLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.Identifier = ((System.Windows.Controls.TextBox)(target));
            return;
            case 10:
            this.Cmi5CourseId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 11:
            this.XApiActivityId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 12:
            this.AuIdLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 13:
            this.VersionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 14:
            this.AuId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 15:
            this.Version = ((System.Windows.Controls.TextBox)(target));
            return;
            case 16:
            this.DurationLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 17:
            this.Duration = ((System.Windows.Controls.TextBox)(target));
            return;
            case 18:
            this.KeywordsLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 19:
            this.Keywords = ((System.Windows.Controls.TextBox)(target));
            return;
            case 20:
            this.CreatorLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 21:
            this.AiccCreator = ((System.Windows.Controls.TextBox)(target));
            return;
            case 22:
            this.UrlLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 23:
            this.AiccUrl = ((System.Windows.Controls.TextBox)(target));
            return;
            case 24:
            this.LaunchUrlLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 25:
            this.Cmi5UrlLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 26:
            this.TinCanUrl = ((System.Windows.Controls.TextBox)(target));
            return;
            case 27:
            this.Cmi5Url = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.TinCanLanguageLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 29:
            this.TinCanLanguage = ((System.Windows.Controls.TextBox)(target));
            return;
            case 30:
            this.LessonTitleLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 31:
            this.ScormTitle = ((System.Windows.Controls.TextBox)(target));
            return;
            case 32:
            this.LessonIdentifierLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 33:
            this.ScormIdentifier = ((System.Windows.Controls.TextBox)(target));
            return;
            case 34:
            this.LmsReporting = ((System.Windows.Controls.Grid)(target));
            return;
            case 35:
            this.ReportingLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 36:
            this.LmsReportingCb = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 37:
            this.LrsCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 38:
            this.LrsLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 39:
            this.LrsActivityIdLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 40:
            this.LrsActivityId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 41:
            this.LmsRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 42:
            this.LaunchUrlRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 43:
            this.EndpointLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 44:
            this.Endpoint = ((System.Windows.Controls.TextBox)(target));
            return;
            case 45:
            this.UsernameLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 46:
            this.Username = ((System.Windows.Controls.TextBox)(target));
            return;
            case 47:
            this.PasswordLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 48:
            this.Password = ((System.Windows.Controls.PasswordBox)(target));
            return;
            case 49:
            this.ActorSuppliedAtLaunchRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 50:
            this.ActorJsRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 51:
            this.LearnMoreLabel = ((System.Windows.FrameworkElement)(target));
            return;
            case 52:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
