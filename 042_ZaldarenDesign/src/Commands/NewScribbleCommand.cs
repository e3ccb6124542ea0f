/*
 * Starts freehand drawing on the stage. OnExecute begins a scribble-style add and passes AddShape
 * as the callback, which turns the points collected in the event args into a ScribbleShape on the
 * current slide. Unlike the shape commands, it derives from BaseCommand directly and opens its own
 * undo group.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;

using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewScribbleCommand : BaseCommand
{
    #region Constructor

    internal NewScribbleCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.IconScribble);
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewScribbleCommandText;

    public override string ToolTipTitle => Resources.NewScribbleCommandToolTipTitle;

    #endregion

    #region Implementation

    private void AddShape(object? sender, StageOperationEventArgs e)
    {
        if (ProjectProvider.CurrentSlide != null)
        {
            // The group closes when the using block ends, unlike NewPolygonCommand, which hands
            // its open group to the caller. With no current slide, no shape is created and e.Shape
            // is left as it was.
            using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.NewScribbleCommandTransactionName))
            {
                undoGroup.Add(ProjectProvider.CurrentSlide.Shapes);

                e.Shape = ShapeFactory.Create<ScribbleShape>(shape =>
                {
                    shape.Initialize(ProjectProvider.CurrentSlideBase, e.Points);
                });
            }
        }
    }

    protected override void OnExecute(params object[] values)
    {
        // When Stage is null, the null-conditional call skips starting the add, and the command
        // does nothing.
        Stage?.StartAdd(StageDrawStyle.Scribble, AddShape);
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;
    }

    #endregion
}
