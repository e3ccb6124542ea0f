/*
 * Icon-only ribbon command that shows the rounded-corners image with the shared tooltip and has an
 * empty text label. Executing it does nothing. Its only live state is Enabled, which follows
 * FormatterContext.SupportsRoundedCorners and is recomputed on history and shape-selection
 * changes.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    
    public sealed class RibbonShapeStylesRoundedCornersLabelCommand : BaseCommand
    {
        public override string Text { get { return string.Empty;} }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.RoundedCornersCommandToolTip;
            }
        }

        public RibbonShapeStylesRoundedCornersLabelCommand():base()
        {
            this.Image = StockResources.GetSharedImage(StockImages.RoundedCorners);
            this.Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            this.Enabled = UI.Ribbon.FormatterContext.SupportsRoundedCorners;
        }
    }
}
