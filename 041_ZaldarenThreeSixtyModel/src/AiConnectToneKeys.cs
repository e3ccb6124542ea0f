using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Defines prompt tone keys available in AI Assistants
    /// This MUST match up with the JS tones, because it is sent down to the 
    /// Assistants and the keys are what tells them what to do.
    /// </summary>
    public enum AiConnectToneKeys
    {
        /// <summary>
        /// The tone strings have to match the tone keys on the script side.
        /// </summary>
        [ApiString("casual")]Casual,
        [ApiString("confident")]Confident,
        [ApiString("friendly")]Friendly,
        [ApiString("professional")]Professional,
        /// <summary>
        /// Add new tones with a matching key on the script side.
        /// </summary>
        [ApiString("straightforward")]Straightforward
    }
}
