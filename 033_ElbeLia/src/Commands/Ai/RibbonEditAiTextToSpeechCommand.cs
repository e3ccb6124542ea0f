using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Shared;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Represents the Edit Text-to-Speech ribbon command.
    /// </summary>
    public sealed class RibbonEditAiTextToSpeechCommand : EditAiTextToSpeechCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonEditAiTextToSpeechCommandText;

        /// <summary>
        /// Creates a new RibbonEditAiTextToSpeechCommand instance.
        /// </summary>
        public RibbonEditAiTextToSpeechCommand()
        {
            // All behaviour comes from EditAiTextToSpeechCommand; this class sets only ribbon text
            // and image.
            Image = SR.GetSharedImage(SharedImages.AiTextToSpeech);
        }
    }
}
