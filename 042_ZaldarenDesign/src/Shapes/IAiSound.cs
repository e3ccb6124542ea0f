using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// AI audio whose SoundType tells its kind.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("csharpsquid", "S4220", Justification = "Liskov violation is intentional for the new AI sound type hierarchy")]
    public interface IAiSound : ISound
    {
        /// <summary>
        /// The kind of AI-generated audio this is (conversation, counter voice).
        /// </summary>
        AiSoundType SoundType { get; }
    }
}
