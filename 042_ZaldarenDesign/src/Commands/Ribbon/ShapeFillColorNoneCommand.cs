/*
 * This command sets the fill type of every selected shape on the current slide to none, as one
 * undo grouping. It shows as checked when the selection already has no fill.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class ShapeFillColorNoneCommand : RibbonShapeBaseCommand
    {
        #region Constructor

        internal ShapeFillColorNoneCommand()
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
            get { return Properties.Resources.ShapeFillColorNoneCommandText; }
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
            using(var ug = UndoManager.BeginUndoGrouping(Properties.Resources.ShapeFillColorNoneCommandTransactionName))
            {
                foreach (IShape shape in ProjectProvider.CurrentSlideBase.SelectedShapes)
                {
                    // Each shape is registered with the undo group before its fill is changed.
                    ug.Add(shape);

                    shape.Appearance.FillType = FillType.None;
                }                
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            // Checked needs a current slide. It is then true when there is no slide base or when
            // every selected shape has no fill. All returns true for an empty selection, so an
            // empty selection also shows as checked.
            Checked = (ProjectProvider.CurrentSlide != null && 
                (ProjectProvider.CurrentSlideBase == null || 
                ProjectProvider.CurrentSlideBase.SelectedShapes.All(shape => shape.Appearance.FillType == FillType.None)));
        }

        #endregion
    }
}
