using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Thumb styles command for sliders. On execute it selects the slider thumb in the formatter
    /// context and then runs the shape-styles base with the same values.
    /// </summary>
    public sealed class RibbonChunkSliderStylesCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkSliderStylesCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SliderThumb32);
        }
      
        public override string Text => Resources.ThumbStyles;
        
        protected override void OnExecute(params object[] values)
        {
            // The thumb must be selected before base.OnExecute, which acts on the formatter
            // context's current selection.
            exFormatterContext.SelectSliderThumb();            
            base.OnExecute(values);
        }
    }
}
