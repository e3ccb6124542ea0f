namespace Zaldaren.Wpf.ViewModel
{
    /// <summary>
    /// The success dialog's title, message and the text of its button; the dialog binds to them.
    /// </summary>
    public sealed class SuccessDialogViewModel : NotifyPropertyChangedSource
    {
        private string title;
        private string message;
        private string successButtonText;

        public string Title
        {
            get => title;
            set
            {
                title = value;
                NotifyPropertyChanged();
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                NotifyPropertyChanged();
            }
        }

        public string SuccessButtonText
        {
            get => successButtonText;
            set
            {
                successButtonText = value;
                NotifyPropertyChanged();
            }
        }
    }
}
