/*
 * This ribbon entry for outline weights supplies its image, its text and an empty tool tip title.
 * Executing and updating it do nothing.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class ShapeOutlineWeightsCommand : BaseCommand
    {
        #region Constructor

        internal ShapeOutlineWeightsCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.LineType_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.ShapeOutlineWeightsCommandText; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Executing the command has no effect.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// An update leaves Visible, Enabled and Checked exactly as they were.
        /// </summary>
        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
