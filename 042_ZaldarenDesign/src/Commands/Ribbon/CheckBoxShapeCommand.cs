/*
 * Two ribbon commands that remove the fill or the outline from the checkbox shapes in the current
 * selection. OnExecute opens one undo group, adds each selected ICheckBoxShape to it, and sets its
 * FillType or LineType to None; shapes of other kinds are skipped. OnUpdate marks the command
 * checked when a slide is current and every selected checkbox already has that None value.
 */
using System.Linq;
using Zaldaren.Undo;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class CheckBoxFillColorNoneCommand : RibbonShapeBaseCommand
    {
        internal CheckBoxFillColorNoneCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Blank);
        }

        public override string Text
        {
            get { return Design.Properties.Resources.NoFill; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // One group covers the whole selection, so a single undo restores every checkbox. Each
            // shape is added to the group before its property changes, so the group holds it
            // before the edit.
            using (Zaldaren.Undo.IUndoGroup grp = UndoManager.BeginUndoGrouping(Design.Properties.Resources.NoFillTransactionName, null))
            {
                foreach (var shape in ProjectProvider.CurrentSlideBase.SelectedShapes)
                {
                    var checkbox = shape as Shapes.Simple.Buttons.ICheckBoxShape;
                    if (checkbox != null)
                    {
                        grp.Add(checkbox);
                        checkbox.ButtonAppearance.FillType = Enums.FillType.None;
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Results: no current slide gives false; a null CurrentSlideBase gives true; otherwise
            // All is true when the selection is empty or has no checkboxes. For example, one
            // checkbox with a solid fill plus one non-checkbox shape gives false.
            Checked = ProjectProvider.CurrentSlide != null
                && ((ProjectProvider.CurrentSlideBase == null
                || ProjectProvider.CurrentSlideBase.SelectedShapes
                .All(shape =>
                {
                    var checkbox = shape as Shapes.Simple.Buttons.ICheckBoxShape;
                    return checkbox == null || checkbox.ButtonAppearance.FillType == Enums.FillType.None;
                }
                )));
        }
    }

    public sealed class CheckBoxOutlineColorNoneCommand : RibbonShapeBaseCommand
    {
        internal CheckBoxOutlineColorNoneCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Blank);
        }

        public override string Text
        {
            get { return Design.Properties.Resources.NoBorder; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            using (Zaldaren.Undo.IUndoGroup grp = UndoManager.BeginUndoGrouping(Design.Properties.Resources.NoBorderToolTipTitle, null))
            {
                foreach (var shape in ProjectProvider.CurrentSlideBase.SelectedShapes)
                {
                    var checkbox = shape as Shapes.Simple.Buttons.ICheckBoxShape;
                    if (checkbox != null)
                    {
                        grp.Add(checkbox);
                        // The undo group here takes its name from the NoBorderToolTipTitle
                        // resource; each checkbox is added before its LineType is changed.
                        checkbox.ButtonAppearance.LineType = Enums.LineType.None;
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Same truth table as the fill command, but the test is on LineType. A selection of
            // only non-checkbox shapes shows as checked.
            Checked = ProjectProvider.CurrentSlide != null &&
                ((ProjectProvider.CurrentSlideBase == null
                || ProjectProvider.CurrentSlideBase.SelectedShapes
                .All(shape =>
                {
                    var checkbox = shape as Shapes.Simple.Buttons.ICheckBoxShape;
                    return checkbox == null || checkbox.ButtonAppearance.LineType == Enums.LineType.None;
                }
                )));
        }
    }
}
