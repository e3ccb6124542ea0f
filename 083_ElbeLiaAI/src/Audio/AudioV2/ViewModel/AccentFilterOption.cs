using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Filter option for accent, addressed by the AI Connect API accent <c>code</c>.
    /// </summary>
    internal sealed class AccentFilterOption : VoiceFilterOption
    {
        /// <summary>
        /// The option's display is the trimmed accent name, while AnalyticsValue sends the trimmed
        /// code instead.
        /// </summary>
        public AiConnectVoiceAccent Accent { get; }

        public override string AnalyticsValue => Accent.Code.Trim();

        public AccentFilterOption(AiConnectVoiceAccent accent)
            : base(accent.Name.Trim())
        {
            Accent = accent;
        }
    }
}
