using Zaldaren;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Ribbon chunk associated with the Storyboard ribbon tab.
    /// </summary>
    internal sealed class RibbonChunkAiStoryboardCommand : RibbonChunkAiCommand
    {
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Text => "AI Assistant";
    }
}
