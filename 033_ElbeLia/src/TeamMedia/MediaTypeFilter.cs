namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// One media type's check box in the browser's filter: whether media of that type are shown.
    /// </summary>
    public sealed class MediaTypeFilter : NotifyPropertyChangedSource
    {
        private bool isEnabled;

        public MediaTypeFilter(MediaType type, bool isEnabled)
        {
            Type = type;
            this.isEnabled = isEnabled;
        }

        public MediaType Type { get; }

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }
    }
}
