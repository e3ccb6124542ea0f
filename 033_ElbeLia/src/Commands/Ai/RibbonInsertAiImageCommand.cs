using Zaldaren.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Provides access to insert images from the Storyline AI image library.
    /// </summary>
    internal sealed class RibbonInsertAiImageCommand : InsertAiImageCommand
    {
        /// <summary>
        /// Creates a new InsertAiImageCommand instance.
        /// </summary>
        public RibbonInsertAiImageCommand()
        {
            // Behaviour is inherited from InsertAiImageCommand; this class sets only the key,
            // image and text.
            QuickAccessKey = "MM";
            Image = StockResources.GetSharedImage(StockImages.AiImage);
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonInsertAiImageCommandText;

        /// <summary>
        /// Gets the tooltip title.
        /// </summary>
        public override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonInsertAiImageCommandToolTip;
    }
}
