/*
 * Ribbon command that switches the stage into a mode for adding one text entry shape. Executing it
 * flips Checked: when checked, the stage starts an add operation with AddShape and CancelShape as
 * callbacks, and when unchecked, the pending add is cancelled. Both callbacks clear Checked, and
 * OnCheckChanged then re-runs Update.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes.Controls;

namespace ElbeLia.Commands;

public sealed class RibbonTextEntryCommand : Zaldaren.Design.Commands.Ribbon.RibbonTextEntryCommand
{
    private RibbonTextEntryCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;
        Image = Zaldaren.Resources.Properties.Resources.TextDataEntry;
    }

    public override string Text => Properties.Resources.TextSpaceEntry;

    public override string ToolTipTitle => Properties.Resources.TextEntryField;
    protected override string TransactionName => Properties.Resources.InsertTextEntryField;

    void AddShape(object sender, StageOperationEventArgs e)
    {
        var slide = ProjectProvider.CurrentSlideBase;

        if (slide != null)
        {
            // The undo group is opened and the slide's shape collection registered before the
            // shape is created, so the insertion is recorded under TransactionName.
            e.UndoGroup = UndoManager.BeginUndoGrouping(TransactionName);
            e.UndoGroup.Add(slide.Shapes);

            e.Shape = ShapeFactory.Create<TextEntry>(shape => shape.Initialize(slide, false));
        }

        // Cleared even when there is no current slide, so the button pops out after every attempt.
        Checked = false;
    }

    void CancelShape(object sender, StageOperationCancelEventArgs e) => Checked = false;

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
                // The cancel is queued on the stage with BeginInvoke rather than run inside this
                // execute call.
                Stage.BeginInvoke(() => { Stage.CancelAdd(); });
            }
        }
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);
        Update();
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // A current slide that is an IShapeState disables the command, whatever EditingSlide says.
        if (ProjectProvider.CurrentSlideBase is IShapeState)
        {
            Enabled = false;
        }
        else
        {
            Enabled = EditingSlide;
        }
    }
}
