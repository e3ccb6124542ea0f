/*
 * Lets the user place an invisible clickable area on the current slide. Executing checks the
 * command and starts a stage add operation. Once placed, the area becomes a rectangle with no fill
 * or line and Pause set, and it carries an OnClick trigger that runs the jumpToSlide action. Both
 * completion and cancellation uncheck the command, and each change to the check state refreshes
 * it.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Resources;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewClickBoxCommand : BaseCommand
{
    #region Constructors

    internal NewClickBoxCommand()
    {
        Shortcut = Shortcut.None;
        // The enabled state depends on the current slide, so the command listens for project and
        // slide changes.
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
    }

    #endregion

    #region OnExecute

    private void AddShape(object sender,
                          StageOperationEventArgs e)
    {
        if (ProjectProvider.CurrentSlide != null)
        {
            // The undo group goes to the stage through e.UndoGroup and is not disposed here, so it
            // is still open when this method returns.
            e.UndoGroup = UndoManager.BeginUndoGrouping(Resources.NewClickBoxCommandTransactionName, null);

            e.Shape = ShapeFactory.Create<RectangleShape>(ProjectProvider.CurrentSlideBase);

            e.Shape.Appearance.FillType = FillType.None;
            e.Shape.Appearance.LineType = LineType.None;

            e.Shape.Pause = true;

            // The trigger is set up with only an event name and an action; no target slide is
            // assigned here.
            ITriggerBase trigger = TriggerBaseCreator.Create(data =>
                                                             {
                                                                 data.OnStringEvent = "OnClick";
                                                                 data.Action = Zaldaren.Design.Triggers.Action.jumpToSlide;
                                                             });

            e.Shape.Triggers.Add(trigger);
        }

        // This is reset whether or not a shape was created, including when there is no current
        // slide.
        Checked = false;
    }

    private void CancelShape(object sender,
                             StageOperationCancelEventArgs e) => Checked = false;

    protected override void OnExecute(params object[] values)
    {
        if (Stage != null)
        {
            // Checked stays true while the stage waits for the user to place the area.
            Checked = true;
            Stage.StartAdd(AddShape, CancelShape);
        }
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);
        // Refreshes the command after every change to the check state.
        Update();
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewClickBoxCommandText;

    public override string ToolTipTitle => Resources.ClickSpaceBox;

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;
    }

    #endregion
}
