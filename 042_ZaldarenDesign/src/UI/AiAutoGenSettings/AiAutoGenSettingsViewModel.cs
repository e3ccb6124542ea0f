namespace Zaldaren.Design.UI.AiAutoGenSettings
{
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Wpf;
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    using EventArgs = ThreeSixty.Model.EventArgs<bool>;

    /// <summary>
    /// Revised dialog for AI auto gen settings - may only be opened once per workspace
    /// </summary>
    public sealed class AiAutoGenSettingsViewModel : NotifyPropertyChangedSource
    {
        #region Events

        public event EventHandler<EventArgs> CloseRequested;

        #endregion

        private bool _generateAiCaptionsOnImport;
        private bool _generateAiAltTextWhenMissing;

        /// <summary>
        /// Gets the 'sparke' icon shown next to the various settings labels
        /// </summary>
        public ImageSource SparkleIcon => Resources.StockResources.GetSharedImage(Resources.StockImages.SparkleIcon).ToBitmapImage();

        public string HeaderMessage => Properties.Resources.AiAutoGenSettingsDialogMessage;

        public string FooterMessage => Properties.Resources.AiAutoGenDisclaimer;

        public ICommand SaveCommand { get; }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// Gets/Sets whether AI captions should be generated on import
        /// </summary>
        public bool GenerateAiCaptionsOnImport
        {
            get => _generateAiCaptionsOnImport;
            set => SetField(ref _generateAiCaptionsOnImport, value);
        }

        /// <summary>
        /// Gets/Sets whether AI alt text should be generated for objects with missing alt text
        /// </summary>
        public bool GenerateAiAltTextWhenMissing
        {
            get => _generateAiAltTextWhenMissing;
            set => SetField(ref _generateAiAltTextWhenMissing, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AiAutoGenSettingsViewModel" /> class.
        /// </summary>
        public AiAutoGenSettingsViewModel()
        {
            // The dialog starts from the current workspace values, so Close leaves them unchanged.
            this.GenerateAiCaptionsOnImport = Workspace.GenerateAiCaptionsOnImport;
            this.GenerateAiAltTextWhenMissing = Workspace.GenerateAiAltTextWhenMissing;
            this.SaveCommand = new Command(this.Save);
            this.CloseCommand = new Command(this.Close);
        }

        /// <summary>
        /// Saves the settings into the Workspace.
        /// </summary>
        private void Save()
        {
            // Only Save writes the checkbox values back; until then the edits live on this view
            // model alone.
            Workspace.GenerateAiCaptionsOnImport = this.GenerateAiCaptionsOnImport;
            Workspace.GenerateAiAltTextWhenMissing = this.GenerateAiAltTextWhenMissing;
            // Both Save and Close clear this flag, so the dialog is not offered again whichever
            // way the user leaves it.
            Workspace.ShowAiAutoGenSettingsDialog = false;
            // True reports that settings were saved; listeners such as the dialog window turn it
            // into the dialog result.
            CloseRequested?.Invoke(this, new EventArgs(true));
        }

        /// <summary>
        /// Closes the dialog without saving.
        /// </summary>
        private void Close()
        {
            // Closing also counts as having seen the dialog, even though no setting is written.
            Workspace.ShowAiAutoGenSettingsDialog = false;
            // False tells the dialog window that nothing was saved.
            CloseRequested?.Invoke(this, new EventArgs(false));
        }
    }
}
