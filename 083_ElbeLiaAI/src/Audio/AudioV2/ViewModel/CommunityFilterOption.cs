/*
 * Voice filter option that carries a typed enum API value and takes its analytics value from the
 * API query.
 */
using ElbeLia.AI.Audio.Voices;
using System;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    internal sealed class CommunityFilterOption<T> : VoiceFilterOption
        where T : struct, Enum
    {
        public T ApiValue { get; }
        public override string AnalyticsValue { get; }
        public CommunityFilterOption(string display, T apiValue, string apiQuery) : base(display)
        {
            ApiValue = apiValue;
            var segments = apiQuery.Split('=');
            // Uses the last '='-separated piece: "key=value" gives "value", and a query with no
            // '=' is used whole.
            AnalyticsValue = segments[segments.Length - 1];
        }

    }
}
