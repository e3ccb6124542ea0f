/*
 * Distributes the selected shapes vertically. The shared alignment logic in BaseAlignCommand uses
 * the transaction name and AlignDirection.Vertical from this class. The enabling rule is narrowed
 * so that there is enough to distribute.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Distributes the selected shapes on the slide vertically.
	/// </summary>
    public class DistributeVerticallyCommand : BaseAlignCommand
    {
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DistributeVerticallyCommandText; }
        }

        protected override string TransactionName
        {
            get { return Zaldaren.Design.Properties.Resources.DistributeVerticallyCommandTransactionName; }
        }

        protected override AlignDirection AlignDirection
        {
            get { return AlignDirection.Vertical; }
        }

        protected DistributeVerticallyCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.DistributeVertically16x16);
        }

        protected override void OnUpdate()
        {
            // The base update runs first, so the Enabled value read on the next line is already
            // the base result.
            base.OnUpdate();
            // Needs two or more shapes, or a single shape when Stage.AlignMode is Slide; for
            // example, zero shapes, or one shape in another mode, leaves the command disabled.
            Enabled = Enabled && (FormatterContext.Shapes.Count >= 2 || (FormatterContext.Shapes.Count == 1 && Stage.AlignMode == AlignMode.Slide));
        }
    }
}
