/*
 * Ribbon command that removes the outline from the labels on selected marker shapes. It shows as
 * checked when every selected marker's content already has no line. OnExecute clears the outline
 * inside one undo group. OnUpdate runs the base update, then derives Checked from the current
 * selection.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using System.Linq;

namespace ElbeLia.Commands
{
    public sealed class MarkerLabelOutlineColorNoneCommand : RibbonShapeBaseCommand
    {
        #region Constructors

        internal MarkerLabelOutlineColorNoneCommand()
        {
           
            Image = StockResources.GetSharedImage(StockImages.FillNone);
        }
        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.AndNoOutline; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        #endregion

        #region Methods

        protected override void OnExecute(params object[] values)
        {
           // The undo group ends as soon as LabelClearOutline returns, so the whole clear undoes
           // in one step.
           using (CommandBase.UndoManager.BeginUndoGrouping(Resources.Noline, null))
                exFormatterContext.LabelClearOutline();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Checked is false with no current slide and true when CurrentSlideBase is null.
            // Otherwise only marker shapes are tested, since any other shape passes All, and an
            // empty selection gives true. Example: an outlined marker beside an image leaves it
            // unchecked.
            Checked =  ProjectProvider.CurrentSlide != null && (ProjectProvider.CurrentSlideBase == null ||
                                                               ProjectProvider.CurrentSlideBase.SelectedShapes.All(
                                                                   shape =>
                                                                   !(shape is IMarkerShape) ||
                                                                   (shape as IMarkerShape).ContentAppearance.LineType ==
                                                                   LineType.None));

        }
        #endregion
    }
}
