using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Rotates each selected shape a quarter turn to the left inside one undo group, and offers a
/// hover live preview of the same turn.
/// </summary>
public sealed class RotateLeftCommand : BaseCommand, ILivePreview
{
    internal RotateLeftCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.RotateLeft);
    }

    #region Command Members

    public override string Text
    {
        get { return Resources.RotateLeftCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }
            
    protected override void OnExecute(params object[] values)
    {
        var shapes = FormatterContext.Shapes;

        // One slide update wraps the undo group, so every rotation and the view refresh below
        // happen within it.
        using (ProjectProvider.CurrentSlideBase.BeginUpdate())
        {
            using (var group = UndoManager.BeginUndoGrouping(Resources.RotateObjectTransactionName))
            {
                foreach (var shape in shapes)
                {
                    if (shape.CanRotate)
                    {
                        // The shape joins the undo group and its location is saved before Rotation
                        // changes.
                        group.Add(shape);
                        shape.Layer.SaveLocation();
                        // A shape flipped on the X axis gets +90 instead of -90, so the visible
                        // turn is still to the left.
                        if (shape.FlippedXAxis)
                        {
                            shape.Rotation += 90;
                        }
                        else
                        {
                            shape.Rotation -= 90;
                        }
                        shape.ClearThumbnail();
                    }
                }
            }

            if (SlideView != null)
            {
                SlideView.SetTransform();
                SlideView.Stage.RefreshInlineEdit();
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // Disabled when nothing is selected or when any one selected shape cannot rotate.
        Enabled = FormatterContext.Shapes.Count > 0;

        if (Enabled)
        {
            foreach (var shape in FormatterContext.Shapes)
            {
                if (!shape.CanRotate)
                {
                    Enabled = false;
                    return;
                }
            }              
        }

    }
            

    #endregion

    #region ILivePreview Members

    public RibbonLivePreviewOperation GetOperation(LivePreviewEventArgs e)
    {
        return new ShapeLivePreviewOperation(e, FormatterContext.Shapes, RotatePreview.Left);
    }

    #endregion
}
