using ElbeLia.AI.Audio.Voices;
using System;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Filter option carrying an API query value for Community voice search.
    /// </summary>
    internal sealed class CommunityVoiceFilterOption<T> : VoiceFilterOption
        where T : struct, Enum
    {
        public T ApiValue { get; }

        public override string AnalyticsValue { get; }

        /// <summary>
        /// queryValue is stored as AnalyticsValue, so the API query string and the analytics value
        /// are always the same.
        /// </summary>
        public CommunityVoiceFilterOption(string display, T apiValue, string queryValue)
            : base(display)
        {
            ApiValue = apiValue;
            AnalyticsValue = queryValue;
        }
    }
}
