/*
 * Drives a voice tab whose voices come from IAiVoicesManager. A subclass supplies the voice list
 * and builds the filters. The base wraps a copy of that list in a ListCollectionView sorted by
 * name, whose predicate checks favourites, the search term and every filter. Reload rebuilds both
 * the view and the filters and carries earlier selections across, and each filter's
 * SelectionChanged handler records analytics, updates the badge text and refreshes the view.
 * Static factories build the shared gender, age, use-case, notice-period and language/accent
 * filters, most of them through CreateFixedFilter, which turns (display, enum value) pairs into
 * options.
 */
using System.Linq;
using System.ComponentModel;
using System.Windows.Data;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Base class for voice tabs whose voices are supplied by <see cref="IAiVoicesManager"/>. Favourites
    /// and filter selections re-apply the current filter state to that list.
    /// </summary>
    internal abstract class AccountVoicesTabViewModel : VoiceTabViewModel
    {
        protected readonly IAiVoicesManager voicesManager;

        protected abstract IReadOnlyList<AccountVoice> SourceVoices { get; }

        protected abstract List<VoiceFilter> BuildFilters();

        /// <summary>
        /// Both flags require loading to have finished, either loaded or failed, so neither shows
        /// while voices are still arriving. IsEmpty means the source has no voices at all, while
        /// ShowNoResults means voices exist but HasResults is false.
        /// </summary>
        public bool IsEmpty => HasFinishedLoading && SourceVoices.Count == 0;

        public override bool ShowNoResults => HasFinishedLoading && SourceVoices.Count > 0 && !HasResults;

        private bool HasFinishedLoading => voicesManager.IsLoaded || voicesManager.IsError;

        protected AccountVoicesTabViewModel(VoicesViewModel parent, IAiVoicesManager voicesManager)
            : base(parent)
        {
            // Assigned before Reload because subclass SourceVoices implementations read it; the
            // Zaldaren tab returns voicesManager.ZaldarenVoices.
            this.voicesManager = voicesManager;
            // Runs inside the base constructor, so the subclass's SourceVoices and BuildFilters
            // execute before the subclass constructor body and can rely only on state that already
            // exists.
            Reload();
        }

        /// <summary>
        /// Rebuilds the voices view and filters from <see cref="SourceVoices"/>. Any filter selections
        /// from before the reload are restored by matching filter display names and option values.
        /// </summary>
        internal void Reload()
        {
            // Captured before CreateFilters replaces the Filters list. The dictionary is keyed by
            // display name, so ToDictionary throws if two filters share a Display.
            var previousSelections = Filters.ToDictionary(f => f.Display, f => f.SelectedOption?.Value);

            CreateVoicesView();
            CreateFilters();

            foreach (var filter in Filters)
            {
                // A filter that did not exist before the reload keeps the state CreateFilters left
                // it in.
                if (!previousSelections.TryGetValue(filter.Display, out var selectedOptionValue))
                {
                    continue;
                }

                // The new filters hold new option objects, so the match is by Value. If a
                // previously selected value no longer exists, the filter stays as CreateFilters
                // left it.
                var option = filter.Options.Find(o => o.Value == selectedOptionValue);
                if (option is not null)
                {
                    filter.SelectedOption = option;
                }
            }

            // Re-applies the predicate to the new view after the restored selections are in place.
            Refresh();
            NotifyPropertyChanged(nameof(IsVisible));
            NotifyPropertyChanged(nameof(IsEmpty));
        }

        private void CreateVoicesView()
        {
            // The view wraps a copy, so later changes to the manager's list appear only after
            // another Reload. VoiceCount counts all source voices, not just the filtered ones.
            var voices = SourceVoices.ToList();
            var view  = new ListCollectionView(voices)
            {
                Filter = Filter,
            };
            VoicesView = view;
            // Voices are listed by Name in ascending order, whatever the order of the source list.
            view.SortDescriptions.Add(new SortDescription(nameof(AccountVoice.Name), ListSortDirection.Ascending));
            VoiceCount = voices.Count;
            NotifyPropertyChanged(nameof(VoicesView));
        }

        private void CreateFilters()
        {
            var filters = BuildFilters();

            foreach (var filter in filters)
            {
                // The handler passes the filter and its previous option on for analytics, then
                // re-notifies the badge text, which depends on the selections.
                filter.SelectionChanged += (filterObj, previousOption) =>
                {
                    TrackFilterChangeAnalytics(filterObj, previousOption);
                    NotifyPropertyChanged(nameof(FiltersBadgeText));
                    Refresh();
                };
            }

            Filters = filters;
            // Runs after Filters is assigned, so it acts on the newly built filters.
            ClearFilters();
        }

        /// <summary>
        /// Predicate of the ListCollectionView; any item that is not an AccountVoice is hidden.
        /// </summary>
        private bool Filter(object obj) => obj is AccountVoice voice && FilterVoice(voice);

        private bool FilterVoice(AccountVoice voice)
        {
            // On the Favorites tab, only favourites pass, and this is checked before search and
            // filters.
            if (Tab == VoiceTab.Favorites && !voice.IsFavorite)
            {
                return false;
            }

            // A voice must match the search term and every filter. All returns true for an empty
            // filter list, so a tab without filters is limited only by search.
            return voice.IsSearchMatch(SearchTerm)
                   && Filters.All(filter => filter.IsMatch(voice));
        }

        /// <summary>
        /// Options keep their declared order because sortOptions is false; the analytics value for
        /// each option comes from SharedVoiceQueryValues.GetQueryValue. The age filter is built the
        /// same way.
        /// </summary>
        internal static AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceGender>> CreateGenderFilter()
            => CreateFixedFilter(Resources.AiVoiceGenderLabel, "Gender", voice => voice.Gender, voice => voice.GenderValue,
                SharedVoiceQueryValues.GetQueryValue, false, null,
                (Resources.AiVoiceGenderMale, SharedVoiceGender.Male),
                (Resources.AiVoiceGenderFemale, SharedVoiceGender.Female),
                (Resources.AiVoiceGenderNeutral, SharedVoiceGender.Neutral));

        internal static AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceAge>> CreateAgeFilter()
            => CreateFixedFilter(Resources.AiVoiceAgeLabel, "Age", voice => voice.Age, voice => voice.AgeValue,
                SharedVoiceQueryValues.GetQueryValue, false, null,
                (Resources.AiVoiceAgeFilterYoungAdult, SharedVoiceAge.Young),
                (Resources.AiVoiceAgeFilterAdult, SharedVoiceAge.MiddleAged),
                (Resources.AiVoiceAgeFilterOlderAdult, SharedVoiceAge.Old));

        /// <summary>
        /// Use-case options are sorted by their localized display text with
        /// VoiceHelper.FilterOptionComparer, so their order follows the labels. matchesAnyOption
        /// lets a caller make some voices pass whatever option is selected.
        /// </summary>
        internal static AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceUseCase>> CreateUseCaseFilter(Func<VoiceBase, bool>? matchesAnyOption = null)
            => CreateFixedFilter(Resources.AiVoiceUseCaseFilterLabel, "UseCase", voice => voice.UseCase, voice => voice.UseCaseValue,
                SharedVoiceQueryValues.GetQueryValue, true, matchesAnyOption,
                (Resources.AiVoiceUseCaseNarrativeStory, SharedVoiceUseCase.NarrativeStory),
                (Resources.AiVoiceUseCaseConversational, SharedVoiceUseCase.Conversational),
                (Resources.AiVoiceUseCaseCharactersAnimation, SharedVoiceUseCase.CharactersAnimation),
                (Resources.AiVoiceUseCaseSocialMedia, SharedVoiceUseCase.SocialMedia),
                (Resources.AiVoiceUseCaseEntertainmentTv, SharedVoiceUseCase.EntertainmentTv),
                (Resources.AiVoiceUseCaseAdvertisement, SharedVoiceUseCase.Advertisement),
                (Resources.AiVoiceUseCaseInformativeEducational, SharedVoiceUseCase.InformativeEducational));

        internal static AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceNoticePeriod>> CreateNoticePeriodFilter()
        {
            var filter = new AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceNoticePeriod>>(
                Resources.AiVoiceNoticePeriodLabel,
                "NoticePeriod",
                voice => voice.NoticePeriodDisplay,
                (voice, option) =>
                {
                    // A voice passes when its notice period is at least the option's minimum days:
                    // with a minimum of 7, a voice with 14 passes and one with 3 fails. An option
                    // with no minimum never matches through this predicate.
                    var noticePeriod = voice.NoticePeriod;
                    var minimumDays = SharedVoiceQueryValues.GetMinimumDays(option.MatchValue);
                    return noticePeriod >= minimumDays && minimumDays is not null;
                 })
                 {
                    // Voices with IsZaldaren set pass whatever notice period is selected.
                    MatchesAnyOption = voice => voice is CardVoice { IsZaldaren: true }
                 };
            // Options keep the order of NoticePeriodFilterOptions and are not sorted.
            foreach (var (display, value) in NoticePeriodFilterOptions)
            {
                filter.AddOption(new AccountVoiceFilterOption<SharedVoiceNoticePeriod>(
                    display, value, SharedVoiceQueryValues.GetQueryValue(value)));
            }
            return filter;
        }

        /// <summary>
        /// Builds the cascading Language → Accent filter pair, always returned as both filters in fixed order.
        /// </summary>
        internal static VoiceFilter[] CreateLanguageAndAccentFilters(IReadOnlyList<AiConnectVoiceAccent> accents)
        {
            // The pair ties the two filters together. Language options match when LanguageValue
            // equals the option Code, and accent options match through VoiceHelper.IsAccentMatch
            // against the option's accent.
            var pair = new LanguageAndAccentFilters(
                new AccountVoiceFilter<LanguageFilterOption>(
                    Resources.AiVoiceLanguageLabel,
                    "Language",
                    voice => voice.Language,
                    (voice, option) => voice.LanguageValue == option.Code),
                new AccountVoiceFilter<AccentFilterOption>(
                    Resources.AiVoiceAccentLabel,
                    "Accent",
                    voice => voice.Accent,
                    (voice, option) => VoiceHelper.IsAccentMatch(voice.AccentValue, option.Accent)));

            pair.SetAccents(accents);

            // Always two elements: Language first, then Accent.
            return [pair.LanguageFilter, pair.AccentFilter];
        }

        private static AccountVoiceFilter<AccountVoiceFilterOption<T>> CreateFixedFilter<T>(
            string display,
            string key,
            Func<VoiceBase, string> propertyAccessor,
            Func<CardVoice, T?> valueAccessor,
            Func<T, string> getAnalyticsValue,
            bool sortOptions,
            Func<VoiceBase, bool>? matchesAnyOption,
            params (string Display, T Value)[] options)
            where T : struct, Enum
        {
            // A voice whose value is null never matches a selected option; any other voice matches
            // by enum equality with MatchValue.
            var filter = new AccountVoiceFilter<AccountVoiceFilterOption<T>>(display, key, propertyAccessor, (voice, option) =>
            {
                var value = valueAccessor(voice);
                return value is { } v && v.Equals(option.MatchValue);
            })
            {
                MatchesAnyOption = matchesAnyOption,
            };

            // When sortOptions is true, options are ordered by display text with
            // FilterOptionComparer; when false, they keep the order of the params array.
            IEnumerable<(string Display, T Value)> orderedOptions = sortOptions
                ? options.OrderBy(o => o.Display, VoiceHelper.FilterOptionComparer)
                : options;

            foreach (var (optionDisplay, optionValue) in orderedOptions)
            {
                // Each option's analytics value is computed once here from its enum value.
                filter.AddOption(new AccountVoiceFilterOption<T>(
                    optionDisplay, optionValue, getAnalyticsValue(optionValue)));
            }

            return filter;
        }
    }
}
