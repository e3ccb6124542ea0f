/*
 * Shared base for the voice-browser tabs. It holds each tab's voice view, its filters and search
 * term, and sizes the voice grid from the container width. Subclasses supply the tab identity and
 * the view. Search, filter and voice-use events are reported through the parent VoicesViewModel,
 * which attaches the tab's current filter values. By default, changing the search term refreshes
 * the view.
 */
using System;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

internal abstract class VoiceTabViewModel : NotifyPropertyChangedSource
{
    private const int MinNumberOfColumns = 3;

    protected readonly VoicesViewModel parent;

    public abstract VoiceTab Tab { get; }

    public virtual bool IsVisible => true;

    public ListCollectionView VoicesView { get; protected set; }

    private List<VoiceFilter> filters = [];
    public List<VoiceFilter> Filters
    {
        get => filters;
        protected set => SetField(ref filters, value);
    }

    private string searchTerm;
    public string SearchTerm
    {
        get => searchTerm;
        set
        {
            // The old value is kept so that Search Started is tracked only when the term goes from
            // blank or whitespace to non-blank, not on every keystroke.
            var oldSearchTerm = searchTerm;
            searchTerm = value;
            if (string.IsNullOrWhiteSpace(oldSearchTerm) && !string.IsNullOrWhiteSpace(value))
            {
                OnSearchStarted();
            }

            OnSearchTermChanged();
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// With no view, the null-conditional gives null and null &gt; 0 is false, so HasResults stays
    /// false until a view is set.
    /// </summary>
    public bool HasResults => VoicesView?.Count > 0;
    public virtual bool ShowNoResults => false;

    private int voiceCount;
    public int VoiceCount
    {
        get => voiceCount;
        protected set => SetField(ref voiceCount, value);
    }

    private int numberOfColumns;
    /// <summary>
    /// Number of voice columns in the tab's grid. Driven by the available width: 3 at the base width,
    /// then one extra column each time an extra column's worth of width becomes available.
    /// </summary>
    public int NumberOfColumns
    {
        get => numberOfColumns;
        set => SetField(ref numberOfColumns, value);
    }

    public string FiltersBadgeText
    {
        get
        {
            // Counts filters whose selection isn't the All option; a filter with no selected
            // option also counts. Example: two of four filters narrowed gives "2", and none gives
            // an empty badge.
            var modified = Filters.Where(f => f.SelectedOption is not { IsAll: true }).Count();
            return modified != 0 ? modified.ToString() : string.Empty;
        }
    }

    public ICommand ClearFiltersCommand { get; }

    protected static (string, SharedVoiceNoticePeriod)[] NoticePeriodFilterOptions =>
    [
        (string.Format(Properties.Resources.AiVoiceNoticePeriodXDaysDisplay,
            SharedVoiceQueryValues.GetMinimumDays(SharedVoiceNoticePeriod.ThirtyDays)),
            SharedVoiceNoticePeriod.ThirtyDays),
        (string.Format(Properties.Resources.AiVoiceNoticePeriodXDaysDisplay,
            SharedVoiceQueryValues.GetMinimumDays(SharedVoiceNoticePeriod.NinetyDays)),
            SharedVoiceNoticePeriod.NinetyDays),
        (Properties.Resources.AiVoiceNoticePeriodOneYearDisplay, SharedVoiceNoticePeriod.OneYear),
        (Properties.Resources.AiVoiceNoticePeriodTwoYearsDisplay, SharedVoiceNoticePeriod.TwoYears),
        (Properties.Resources.AiVoiceNoExpiration, SharedVoiceNoticePeriod.Infinity)
    ];

    protected VoiceTabViewModel(VoicesViewModel parent)
    {
        this.parent = parent;
        ClearFiltersCommand = new Command(ClearFilters);
    }

    internal void CalculateNumberOfColumns(double containerWidth)
    {
        const double baseWidth = 1100;
        const double widthPerColumn = 400;
        // Max clamps narrow widths to no extra columns. Example: 1100 gives 0 extra, 1101 and 1500
        // give 1, and 1501 gives 2, so the grid shows 3, 4, 4 and 5 columns.
        var extraColumns = Math.Max(0, (int)Math.Ceiling((containerWidth - baseWidth) / widthPerColumn));
        NumberOfColumns = MinNumberOfColumns + extraColumns;
    }

    internal void Refresh()
    {
        // HasResults and ShowNoResults derive from the view rather than from fields, so they are
        // re-raised by hand after the refresh.
        VoicesView?.Refresh();
        NotifyPropertyChanged(nameof(HasResults));
        NotifyPropertyChanged(nameof(ShowNoResults));
    }

    internal void OnVoiceUsed(VoiceBase voice)
    {
        var items = VoicesView?.Cast<VoiceBase>().ToList() ?? [];
        // Position is -1 when the voice isn't in the view. A community entry also matches when it
        // wraps this exact AccountVoice instance.
        int position = items.FindIndex(v => v.Id == voice?.Id || (v is CommunityVoice { AccountVoice: { } accountVoice } && ReferenceEquals(accountVoice, voice)));

        parent.TrackAnalytics("Search Item Selected", GetSearchAnalytics("search_location")
            .SetItem("search_item_id", voice?.Id)
            .SetItem("search_item_name", voice?.Name)
            .SetItem("search_item_position", position)
            .SetItem("search_results_displayed", items.Count));
    }

    protected virtual void ClearFilters()
    {
        foreach (var filter in Filters)
        {
            // First throws if a filter has no options.
            filter.SelectedOption = filter.Options.First();
        }
    }

    protected virtual void OnSearchTermChanged()
    {
        Refresh();
    }

    protected IDictionary<string, object> GetSearchAnalytics(string locationKey)
    {
        return parent.GetTabSearchAnalytics(locationKey, Filters);
    }

    protected void TrackFilterChangeAnalytics(object filterObj, VoiceFilterOption previousOption)
    {
        // Nothing is tracked when the sender isn't a VoiceFilter or there is no previous option to
        // report.
        if (filterObj is not VoiceFilter filter || previousOption == null)
        {
            return;
        }

        parent.TrackAnalytics("Filter Applied", GetSearchAnalytics("filter_location")
            .SetItem("filter_name", filter.Key)
            .SetItem("filter_value", GetFilterValueForAnalytics(filter.SelectedOption))
            .SetItem("filter_previous_values", GetFilterValueForAnalytics(previousOption)));
    }

    private void OnSearchStarted()
    {
        parent.TrackAnalytics("Search Started", GetSearchAnalytics("search_location"));
    }

    private static string GetFilterValueForAnalytics(VoiceFilterOption voiceFilterOption)
    {
        // The All option is always reported as "all", whatever its AnalyticsValue.
        return voiceFilterOption.IsAll ? "all" : voiceFilterOption.AnalyticsValue;
    }
}
