/*
 * This command removes outlines by setting the formatter context's line type to none inside one
 * undo grouping. It shows as checked when every selected shape has no outline.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class ShapeOutlineColorNoneCommand : RibbonShapeBaseCommand
    {
        #region Constructor

        internal ShapeOutlineColorNoneCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FillRed_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.ShapeOutlineColorNoneCommandText; }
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

        protected override void OnExecute(params object[] values)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.ShapeOutlineColorNoneCommandTransactionName))
            {
                // The change goes through FormatterContext rather than through each shape, so that
                // context decides which shapes are affected.
                FormatterContext.LineType = LineType.None;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The rule matches the fill command: a current slide is required, and then either no
            // slide base or an all-none selection, including an empty one, makes it checked.
            Checked = (ProjectProvider.CurrentSlide != null &&
                (ProjectProvider.CurrentSlideBase == null ||
                ProjectProvider.CurrentSlideBase.SelectedShapes.All(shape => shape.Appearance.LineType == LineType.None)));
        }

        #endregion
    }
}
