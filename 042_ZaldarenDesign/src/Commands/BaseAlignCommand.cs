/*
 * Base for directional align commands. Subclasses supply AlignDirection, and OnExecute passes it
 * to Stage.AlignShapes inside an undo group named by TransactionName. The constructor adds view
 * and shape-selection changes to Events, and OnUpdate enables the command only for a non-empty set
 * of formatted shapes that share one parent.
 */
using Zaldaren.Design.UI.Ribbon;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public abstract class BaseAlignCommand : BaseCommand
{
    protected virtual string TransactionName => Properties.Resources.BaseAlignCommandTransactionName;

    protected BaseAlignCommand()
    {
        Shortcut = Shortcut.None;

        Events |= ProjectEvent.ViewChanged | ProjectEvent.ShapeSelectionChanged;
    }

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        // Disposing the group after AlignShapes closes it, so the shape moves made by that call
        // fall under one transaction name.
        using (UndoManager.BeginUndoGrouping(TransactionName))
            Stage.AlignShapes(AlignDirection);
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // Examples: two shapes in the same group are enabled. One shape on the slide and one
        // inside a group are disabled. Zero shapes leave it disabled and skip the parent check.
        Enabled = FormatterContext.Shapes.Count > 0;

        if (Enabled)
        {
            var parent = FormatterContext.Shapes[0].Parent;

            foreach (var shape in FormatterContext.Shapes)
            {
                if (shape.Parent != parent)
                {
                    Enabled = false;
                    break;
                }
            }
        }
    }

    #endregion

    #region Properties

    public override string Text
    {
        get
        {
            return string.Empty;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    protected abstract AlignDirection AlignDirection
    {
        get;
    }

    #endregion
}
