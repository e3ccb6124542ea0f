#pragma warning disable 1591
namespace ElbeLia.Localization {
    
    
    /// <summary>
    /// TranslateCourseDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class TranslateCourseDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.TextBlock AiCaptionBannerPromptLabel;
        
        internal System.Windows.Controls.TextBlock AiCaptionBannerConfirmedLabel;
        
        internal System.Windows.Controls.TextBlock AiCaptionBannerInformationLabel;
        
        internal System.Windows.Controls.StackPanel TranslateCourseView;
        
        internal System.Windows.Controls.Label DescriptionHeader;
        
        internal System.Windows.Controls.TextBlock Description;
        
        internal System.Windows.Controls.Grid InputGrid;
        
        internal System.Windows.Controls.Label SourceLanguageLb;
        
        internal System.Windows.Controls.Label TargetLanguageLb;
        
        internal Zaldaren.Wpf.View.SearchableListBox TargetLanguagesListBox;
        
        internal System.Windows.Controls.Control GlossaryLabelWithIcon;
        
        internal Zaldaren.Wpf.Controls.ComboBoxWithDefaultBadge GlossariesComboBox;
        
        internal ElbeLia.Localization.GlossaryInformation GlossaryInformation;
        
        internal System.Windows.Controls.Control FormalityLabelWithIcon;
        
        internal System.Windows.Controls.ComboBox FormalitiesComboBox;
        
        internal System.Windows.Controls.TextBlock TranslationScopeLabel;
        
        internal System.Windows.Controls.TextBlock TranslationTtsText;
        
        internal System.Windows.Controls.TextBlock TranslationVideoText;
        
        internal System.Windows.Controls.Grid ErrorMessageGrid;
        
        internal System.Windows.Controls.TextBlock TrialErrorMessageTitle;
        
        internal System.Windows.Controls.TextBlock TrialErrorMessageText;
        
        internal System.Windows.Controls.StackPanel OneButtonPanel;
        
        internal System.Windows.Controls.Button TranslateSubmitBtn;
        
        internal System.Windows.Controls.Button AddNovaCreditsBtn;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/localization/translatecoursedialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.AiCaptionBannerPromptLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.AiCaptionBannerConfirmedLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.AiCaptionBannerInformationLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.TranslateCourseView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 5:
            this.DescriptionHeader = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.Description = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.InputGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.SourceLanguageLb = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.TargetLanguageLb = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.TargetLanguagesListBox = ((Zaldaren.Wpf.View.SearchableListBox)(target));
            ((Zaldaren.Wpf.View.SearchableListBox)(target)).SearchTextChanged += this.SearchableListBox_OnSearchTextChanged;
            return;
            case 11:
            this.GlossaryLabelWithIcon = ((System.Windows.Controls.Control)(target));
            return;
            case 12:
            this.GlossariesComboBox = ((Zaldaren.Wpf.Controls.ComboBoxWithDefaultBadge)(target));
            return;
            case 13:
            ((Zaldaren.Wpf.Controls.ActionLabel)(target)).OnAction += this.NoGlossaries_OnAction;
            return;
            case 14:
            this.GlossaryInformation = ((ElbeLia.Localization.GlossaryInformation)(target));
            return;
            case 15:
            this.FormalityLabelWithIcon = ((System.Windows.Controls.Control)(target));
            return;
            case 16:
            this.FormalitiesComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 17:
            this.TranslationScopeLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.TranslationTtsText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 19:
            this.TranslationVideoText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            ((System.Windows.Controls.Button)(target)).Click += this.MediaLibraryButton_OnClick;
            return;
            case 21:
            this.ErrorMessageGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 22:
            this.TrialErrorMessageTitle = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 23:
            this.TrialErrorMessageText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 24:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 25:
            this.TranslateSubmitBtn = ((System.Windows.Controls.Button)(target));
            ((System.Windows.Controls.Button)(target)).Click += this.TranslateSubmitBtn_OnClick;
            return;
            case 26:
            this.AddNovaCreditsBtn = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
