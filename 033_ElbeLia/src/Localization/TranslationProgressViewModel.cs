/*
 * Holds the progress dialog's bindable text, button states and progress bar values; each setter
 * goes through SetField.
 */
namespace ElbeLia.Localization
{
    using Zaldaren.Wpf;

    internal class TranslationProgressViewModel : NotifyPropertyChangedSource
    {
        private string text = string.Empty;
        private bool isCancelEnabled = true;
        private bool isRunnableInBackgroundEnabled;
        private string title = string.Empty;
        private int progressValue;
        /// <summary>
        /// The maximum starts at 100, the same fallback Report uses when no step count is given.
        /// </summary>
        private int progressMaximum = 100;

        public string Title { get => this.title; set => this.SetField(ref this.title, value); }

        public string Text { get => this.text; set => this.SetField(ref this.text, value); }

        public bool IsCancelEnabled { get => this.isCancelEnabled; set => this.SetField(ref this.isCancelEnabled, value); }

        public bool IsRunnableInBackgroundEnabled { get => this.isRunnableInBackgroundEnabled; set => this.SetField(ref this.isRunnableInBackgroundEnabled, value); }

        public int ProgressValue { get => this.progressValue; set => this.SetField(ref this.progressValue, value); }

        public int ProgressMaximum { get => this.progressMaximum; set => this.SetField(ref this.progressMaximum, value); }
    }
}
