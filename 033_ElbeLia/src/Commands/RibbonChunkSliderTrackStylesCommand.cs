using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Track styles gallery; it also refreshes on state changes.
    /// </summary>
    public sealed class RibbonChunkSliderTrackStylesCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkSliderTrackStylesCommand()
        {
            Events |= ProjectEvent.HistoryChanged;
        }
        
        public override string Text => Resources.TrackStyles;
    }
}
