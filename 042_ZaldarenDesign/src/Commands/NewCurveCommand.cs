/*
 * Lets the user draw a curve on the stage in segments mode, then creates a CurveShape on the
 * current slide from the collected points inside an undo group. It passes no cancel handler and is
 * enabled only when a project and a current slide exist.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Resources;
using System.Windows.Forms;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewCurveCommand : BaseCommand
{
    #region Constructors

    internal NewCurveCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.CurveImage);
    }

    #endregion

    #region Operation Members

    public override string Text => Resources.NewCurveCommandText;

    public override string ToolTipTitle => Resources.NewCurveCommandToolTipTitle;

    #endregion

    #region Private Methods

    private void AddShape(object sender,
                          StageOperationEventArgs e)
    {
        if (ProjectProvider.CurrentSlide != null)
        {
            // Unlike the drawing-shape base, this command disposes the group here, so the undo
            // group is closed within this method.
            using (IUndoGroup _ = UndoManager.BeginUndoGrouping(Resources.NewCurveCommandTransactionName, null))
            {
                // The slide's shape collection is added to the group before the shape is created,
                // so the collection is registered ahead of the insertion.
                _.Add(ProjectProvider.CurrentSlideBase.Shapes);

                // e.Points holds the points that the stage collected during the Segments drawing
                // operation.
                e.Shape = ShapeFactory.Create<CurveShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, e.Points));
            }
        }
    }

    #endregion

    #region Mouse Methods

    protected override void OnExecute(params object[] values)
    {
        // Nothing starts when there is no stage.
        Stage?.StartAdd(StageDrawStyle.Segments, AddShape);
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;
    }

    #endregion
}
