/*
 * Toggle command for placing a numeric text entry field on the stage. Executing flips Checked.
 * When checked, it starts an add on the stage with AddShape and CancelShape as callbacks. When
 * unchecked, it queues the cancellation of the pending add through BeginInvoke. AddShape opens an
 * undo group and puts it, with the new text entry shape, on the event args. Both callbacks clear
 * Checked so the button pops back up.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Ribbon = Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Controls;
using Zaldaren.Windows.Forms;
using System;
using System.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class RibbonNumericTextEntryCommand : Zaldaren.Design.Commands.Ribbon.RibbonTextEntryCommand
{
    private RibbonNumericTextEntryCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.None;
        Image = Zaldaren.Resources.Properties.Resources.NumericTextEntry;
    }

    public override string Text => ElbeLia.Properties.Resources.NumericEntry;

    public override string ToolTipTitle => ElbeLia.Properties.Resources.NumericEntryField;

    protected override string TransactionName => ElbeLia.Properties.Resources.InsertNumericEntryField;

    private void AddShape(object sender, StageOperationEventArgs e)
    {

        ISlideBase slide = ProjectProvider.CurrentSlideBase;

        if (slide != null)
        {
            // The undo group is stored on the event args and left open; this method never ends it.
            e.UndoGroup = UndoManager.BeginUndoGrouping(TransactionName);

            e.UndoGroup.Add(slide.Shapes);

            // The shape is initialized against the current slide inside the factory callback
            // before being handed to the stage.
            TextEntry shape = ShapeFactory.Create<TextEntry>(shape =>
            {
                shape.Initialize(slide, true);
            });

            e.Shape = shape;
        }

        // Cleared even when no slide is current, so the toggle always resets after an add attempt.
        Checked = false;
    }

    private void CancelShape(object sender, StageOperationCancelEventArgs e)
    {
        Checked = false;
    }

    protected override void OnExecute(params object[] values)
    {
        if (Stage != null)
        {
            Checked = !Checked;

            if (Checked)
            {
                Stage.StartAdd(AddShape, CancelShape, true);
            }
            else
            {
                Stage.BeginInvoke(() => Stage.CancelAdd(false));
            }
        }
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);
        Update(null);
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // A current slide that is a shape state disables the command whatever EditingSlide says.
        if (ProjectProvider.CurrentSlideBase is IShapeState)
        {
            Enabled = false;
            return;
        }

        Enabled = EditingSlide;
    }
}
