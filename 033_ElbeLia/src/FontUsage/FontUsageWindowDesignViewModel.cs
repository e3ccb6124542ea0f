using System.Collections.ObjectModel;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// The dialog's designer data: a summary and the sample font groups.
    /// </summary>
    internal sealed class FontUsageWindowDesignViewModel
    {
        public FontUsageWindowDesignViewModel(string summary, ObservableCollection<FontGroupViewModel> fontGroups)
        {
            Summary = summary;
            FontGroups = fontGroups;
        }

        public string Summary { get; }

        public ObservableCollection<FontGroupViewModel> FontGroups { get; }

        public bool IsLoading => false;
    }
}
