/*
 * Marker options command on the shape-styles base. On execute it selects the marker in the
 * formatter context first and then passes the same values to the base.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkMarkerOptionsCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkMarkerOptionsCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Marker32);
        }
      
        public override string Text => Resources.MarkerOptions;
        
        protected override void OnExecute(params object[] values)
        {
            // Selecting first means the base execute sees the marker as the current selection in
            // the shared formatter context.
            exFormatterContext.SelectMarker();            
            base.OnExecute(values);
        }
    }
}
