/*
 * Distributes the selected shapes horizontally. The shared alignment logic in BaseAlignCommand
 * uses the transaction name and AlignDirection.Horizontal from this class. The enabling rule is
 * narrowed so that there is enough to distribute.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Distributes the selected shapes on the slide horizontally.
	/// </summary>
    public class DistributeHorizontallyCommand : BaseAlignCommand
    {
        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DistributeHorizontallyCommandText; }
        }

        protected override string TransactionName
        {
            get { return Zaldaren.Design.Properties.Resources.DistributeHorizontallyCommandTransactionName; }
        }

        protected override AlignDirection AlignDirection
        {
            get { return AlignDirection.Horizontal; }
        }

        protected DistributeHorizontallyCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.DistributeHorizontally16x16);
        }

        protected override void OnUpdate()
        {
            // The base update runs first, so the Enabled value read on the next line is already
            // the base result.
            base.OnUpdate();
            // Needs two or more shapes, or a single shape when aligning to the slide; for example,
            // one shape in any other align mode leaves the command disabled.
            Enabled = Enabled && (FormatterContext.Shapes.Count >= 2 || (FormatterContext.Shapes.Count == 1 && Stage.AlignMode == AlignMode.Slide));
        }
    }
}
