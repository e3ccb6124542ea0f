/*
 * Ribbon command that clears the face outline of selected dial shapes. It shows as checked when
 * every selected dial already has no face outline.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands.Ribbon;
    using Zaldaren.Design;
    using Zaldaren.Enums;
    using ElbeLia.Design.UI.Ribbon;
    using ElbeLia.Shapes.Controls;
    using ElbeLia.Shapes.Controls.Dials;
    using System.Linq;




    public sealed class DialFaceOutlineColorNoneCommand : RibbonShapeBaseCommand
    {
        #region Properties

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.AndNoOutline;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Constructors

        internal DialFaceOutlineColorNoneCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.ColorNone);
        }

        #endregion

        #region Protected Methods

        protected override void OnExecute(params object[] values)
        {
            // The clear runs inside one undo grouping named Noline, so it undoes as a single step.
            using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.Noline))
            {
                exFormatterContext.DialFaceClearOutline();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Non-dial shapes are ignored, and All is true for an empty selection, so a selection
            // with no dials shows as checked. Two dials, one with LineType.None and one with
            // another line type, show as unchecked. With no current slide the command is
            // unchecked.
            Checked = ProjectProvider.CurrentSlide != null && (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.All((shape) => !(shape is IDialShape)
                                                                                                                     || ((IDialShape)shape).FaceAppearance.LineType == LineType.None));
        }

        #endregion
    }
}
