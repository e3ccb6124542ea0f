/*
 * Backs a dialog that asks about AI captions and alt text. Its constructor copies three Workspace
 * settings into bindable properties. Save writes all three back, the two opt commands write only
 * the project-open setting, and Close writes none. Every exit clears both Workspace flags that ask
 * for the old and new settings dialogs, then raises CloseRequested with a bool result.
 */
namespace Zaldaren.Design.UI.AiAutoGenSettings
{
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Wpf;
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    using EventArgs = ThreeSixty.Model.EventArgs<bool>;

    /// <summary>
    /// Revised dialog for AI auto gen settings for new users - may only be opened once per workspace
    /// </summary>
    public sealed class ImproveCourseAccessibilityViewModel : NotifyPropertyChangedSource
    {
        #region Events

        /// <summary>
        /// Carries true after Save, false after Close, and the chosen value after an opt-in or
        /// opt-out.
        /// </summary>
        public event EventHandler<EventArgs> CloseRequested;

        #endregion

        private bool _generateAiCaptionsOnImport;
        private bool _generateAiCaptionsOnProjectOpen;
        private bool _generateAiAltTextWhenMissing;

        /// <summary>
        /// Gets the 'spark' icon shown next to the various settings labels
        /// </summary>
        public ImageSource SparkleIcon => Resources.StockResources.GetSharedImage(Resources.StockImages.SparkleUpdateTranslations).ToBitmapImage();

        /// <summary>
        /// Read live from Workspace: true only when the new dialog is requested and the old one is
        /// not, so new true and old false gives true.
        /// </summary>
        public bool ShowForProjectOpenSettingOnly => Workspace.ShowNewAiAutoGenSettingsDialog && !Workspace.ShowAiAutoGenSettingsDialog;

        public bool GenerateAiCaptionsOnImport
        {
            get => _generateAiCaptionsOnImport;
            set => SetField(ref _generateAiCaptionsOnImport, value);
        }
        
        public bool GenerateAiCaptionsOnProjectOpen
        {
            get => _generateAiCaptionsOnProjectOpen;
            set => SetField(ref _generateAiCaptionsOnProjectOpen, value);
        }

        /// <summary>
        /// Gets/Sets whether AI alt text should be generated for objects with missing alt text
        /// </summary>
        public bool GenerateAiAltTextWhenMissing
        {
            get => _generateAiAltTextWhenMissing;
            set => SetField(ref _generateAiAltTextWhenMissing, value);
        }

        public ICommand SaveCommand { get; }

        public ICommand CloseCommand { get; }
        
        public ICommand OptInGenerateOnProjectOpenCommand { get; }

        public ICommand OptOutGenerateOnProjectOpenCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImproveCourseAccessibilityViewModel" /> class.
        /// </summary>
        public ImproveCourseAccessibilityViewModel()
        {
            // The properties start as a snapshot of Workspace; later Workspace changes are not
            // picked up.
            this.GenerateAiCaptionsOnImport = Workspace.GenerateAiCaptionsOnImport;
            this.GenerateAiCaptionsOnProjectOpen = Workspace.GenerateAiCaptionsOnProjectOpen;
            this.GenerateAiAltTextWhenMissing = Workspace.GenerateAiAltTextWhenMissing;
            this.SaveCommand = new Command(this.Save);
            this.CloseCommand = new Command(this.Close);
            // Each lambda fixes the value it passes, so the two commands differ only in the
            // setting they store.
            this.OptInGenerateOnProjectOpenCommand = new Command(() => UpdateGenerateOnProjectOpenSetting(true));
            this.OptOutGenerateOnProjectOpenCommand = new Command(() => UpdateGenerateOnProjectOpenSetting(false));
        }

        /// <summary>
        /// Saves the settings into the Workspace.
        /// </summary>
        private void Save()
        {
            Workspace.GenerateAiCaptionsOnImport = this.GenerateAiCaptionsOnImport;
            Workspace.GenerateAiCaptionsOnProjectOpen = this.GenerateAiCaptionsOnProjectOpen;
            Workspace.GenerateAiAltTextWhenMissing = this.GenerateAiAltTextWhenMissing;
            // Both show flags are cleared, so whichever dialog flag led here is off after saving.
            Workspace.ShowAiAutoGenSettingsDialog = false;
            Workspace.ShowNewAiAutoGenSettingsDialog = false;
            CloseRequested?.Invoke(this, new EventArgs(true));
        }
        
        /// <summary>
        /// Stores only the project-open setting; captions on import and alt text keep their
        /// Workspace values, and any edits in the bound properties are dropped.
        /// </summary>
        private void UpdateGenerateOnProjectOpenSetting(bool generateOnProjectOpen)
        {
            Workspace.GenerateAiCaptionsOnProjectOpen = generateOnProjectOpen;
            Workspace.ShowAiAutoGenSettingsDialog = false;
            Workspace.ShowNewAiAutoGenSettingsDialog = false;
            // An opt-out reports false, the same result as Close.
            CloseRequested?.Invoke(this, new EventArgs(generateOnProjectOpen));
        }

        /// <summary>
        /// Closes the dialog without saving.
        /// </summary>
        private void Close()
        {
            // No settings are written, but the show flags are still cleared.
            Workspace.ShowAiAutoGenSettingsDialog = false;
            Workspace.ShowNewAiAutoGenSettingsDialog = false;
            CloseRequested?.Invoke(this, new EventArgs(false));
        }
    }
}
