using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Represents the Edit Sound Effects ribbon command.
    /// </summary>
    public sealed class RibbonEditAiSoundEffectsCommand : EditAiSoundEffectsCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonEditAiSoundEffectsCommandText;

        /// <summary>
        /// Creates a new RibbonEditAiSoundEffectsCommand instance.
        /// </summary>
        public RibbonEditAiSoundEffectsCommand()
        {
            // All behaviour comes from EditAiSoundEffectsCommand; this class sets only ribbon text
            // and image.
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiSoundEffects);
        }
    }
}
