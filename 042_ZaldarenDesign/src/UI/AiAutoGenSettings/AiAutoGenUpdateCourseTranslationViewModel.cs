namespace Zaldaren.Design.UI.AiAutoGenSettings
{
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Wpf;
    using System;
    using System.Windows.Input;
    using ICommand = System.Windows.Input.ICommand;
    using System.Windows.Media;
    using EventArgs = Zaldaren.ThreeSixty.Model.EventArgs<bool>;

    /// <summary>
    /// Dialog confirming intention to translate course content to those supported by AI auto gen
    /// </summary>
    public sealed class AiAutoGenUpdateCourseTranslationViewModel : NotifyPropertyChangedSource
    {
        #region Events

        public event EventHandler<EventArgs> CloseRequested;

        #endregion

        private readonly IEnvironmentSettings environmentSettings;
        private bool _generateAiCaptions;
        private bool _dontShowThisAgain;

        /// <summary>
        /// Gets the 'sparke' icon shown next to the various settings labels
        /// </summary>
        public ImageSource SparkleIcon => Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.SparkleUpdateTranslations).ToBitmapImage();

        /// <summary>
        /// Gets/Sets whether to generate AI captions.
        /// </summary>
        public bool GenerateAiCaptions
        {
            get => _generateAiCaptions;
            set => SetField(ref _generateAiCaptions, value);
        }

        /// <summary>
        /// Gets/Sets whether to not show this dialog again.
        /// </summary>
        public bool DontShowThisAgain
        {
            get => _dontShowThisAgain;
            set => SetField(ref _dontShowThisAgain, value);
        }

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        public AiAutoGenUpdateCourseTranslationViewModel(IEnvironmentSettings environmentSettings)
        {
            this.environmentSettings = environmentSettings;
            // Captions start checked, so pressing Continue without touching the box opts in.
            GenerateAiCaptions = true;
            ContinueCommand = new Command(Continue);
            CancelCommand = new Command(Cancel);
        }

        /// <summary>
        /// Continue writes only the suppression flag; the caller reads GenerateAiCaptions from this
        /// view model after the dialog returns true.
        /// </summary>
        private void Continue()
        {
            // Leaving the box unchecked keeps the warning on, so the prompt appears again next
            // time.
            if (DontShowThisAgain)
            {
                environmentSettings.WarnUpdateTranslationCaptions = false;
            }

            CloseRequested?.Invoke(this, new EventArgs(true));
        }

        private void Cancel()
        {
            // Cancel never writes the suppression flag, even if "Don't show this again" was
            // ticked.
            CloseRequested?.Invoke(this, new EventArgs(false));
        }
    }
}
