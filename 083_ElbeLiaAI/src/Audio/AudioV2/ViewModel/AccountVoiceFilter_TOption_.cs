using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;
using System;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Voice filter whose options are matched against the typed values of a <see cref="CardVoice"/>.
    /// </summary>
    internal sealed class AccountVoiceFilter<TOption> : VoiceFilter
        where TOption : VoiceFilterOption
    {
        private readonly Func<CardVoice, TOption, bool> isOptionMatch;

        /// <summary>
        /// Optional predicate evaluated when an option is selected. A voice matching it passes the filter
        /// whatever option is selected — for example, an Zaldaren voice always counts
        /// as having every value of the "Notice Period" filter.
        /// </summary>
        public Func<VoiceBase, bool>? MatchesAnyOption { get; init; }

        public AccountVoiceFilter(string display, string key, Func<VoiceBase, string>? propertyAccessor, Func<CardVoice, TOption, bool> isOptionMatch)
            : base(display, key, propertyAccessor)
        {
            this.isOptionMatch = isOptionMatch;
        }

        public override bool IsMatch(VoiceBase voice)
        {
            // With no selected option of the expected type, the filter falls back to the base
            // matching.
            if (SelectedOption is not TOption option)
            {
                return base.IsMatch(voice);
            }

            // MatchesAnyOption is checked first, so a voice it accepts passes even if it is not a
            // CardVoice. Any other non-card voice fails once an option is selected.
            return (MatchesAnyOption?.Invoke(voice) ?? false)
                   || (voice is CardVoice cardVoice && isOptionMatch(cardVoice, option));
        }
    }

    /// <summary>
    /// Filter option carrying an API query value.
    /// </summary>
    internal sealed class AccountVoiceFilterOption<T> : VoiceFilterOption
        where T : struct, Enum
    {
        /// <summary>
        /// MatchValue is the enum value compared with the voice, and AnalyticsValue is the query
        /// string reported for it.
        /// </summary>
        public T MatchValue { get; }

        public override string AnalyticsValue { get; }

        public AccountVoiceFilterOption(string display, T matchValue, string analyticsValue)
            : base(display)
        {
            MatchValue = matchValue;
            AnalyticsValue = analyticsValue;
        }
    }
}
