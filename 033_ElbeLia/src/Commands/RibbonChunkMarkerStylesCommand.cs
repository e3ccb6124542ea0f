/*
 * Marker styles command with the marker skins image. On execute it selects the marker in the
 * formatter context before handing the same values to the shape-styles base.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkMarkerStylesCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkMarkerStylesCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.MarkerSkins32);
        }
        
        public override string Text => Resources.MarkerStyles;
        
        protected override void OnExecute(params object[] values)
        {
            // The order matters: the base execute works from the formatter context's selection,
            // which must already be the marker.
            exFormatterContext.SelectMarker();
            base.OnExecute(values);
        }
    }
}
