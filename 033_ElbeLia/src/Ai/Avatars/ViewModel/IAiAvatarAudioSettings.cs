
namespace ElbeLia.Ai.Avatars.ViewModel
{
    /// <summary>
    /// Prop settings for generating AI audio for avatars.
    /// </summary>
    public interface IAiAvatarAudioSettings
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        string Model { get; set; }

        /// <summary>
        /// Gets or sets the model id.
        /// </summary>
        /// <value>
        /// The model id.
        /// </value>
        string ModelId { get; set; }

        /// <summary>
        /// Gets or sets the voice id.
        /// </summary>
        /// <value>
        /// The voice id.
        /// </value>
        string VoiceId { get; set; }

        /// <summary>
        /// Gets or sets the audio url.
        /// </summary>
        /// <value>
        /// The audio url.
        /// </value>
        string AudioUrl { get; set; }
        /// <summary>
        /// Voice tuning values sent with the text and voice id when avatar audio is generated.
        /// </summary>
        double Stability { get; set; }
        string VoiceName { get; set; }
        double Similarity { get; set; }
        bool SpeakerBoost { get; set; }
        double StyleExaggeration { get; set; }
    }
}
