/*
 * Sets Stage.AlignMode to Slide and shows as checked while that mode is active. Its Text depends
 * on the selection: when every formatted shape shares one non-null parent it uses the
 * align-to-parent label, and otherwise the align-to-slide label. OnUpdate calls Refresh so the
 * label tracks the current shapes.
 */
using System.Linq;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class AlignToSlideCommand : BaseCommand
{
    #region Construction

    internal AlignToSlideCommand()
    {
        Shortcut = Shortcut.None;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get
        {
            var toolTip = Zaldaren.Resources.Properties.Resources.AndAlignToSlide;

            // Examples: three shapes under the same group give AndAlignToParent. Shapes under
            // different parents, a shared Parent of null, or no shapes at all keep
            // AndAlignToSlide.
            if (FormatterContext.Shapes.Count > 0)
            {
                var shapes = FormatterContext.Shapes;

                var parent = shapes[0].Parent;
                if (shapes.Any(shape => shape.Parent != parent))
                    parent = null;

                if (parent is not null)
                    toolTip = Zaldaren.Resources.Properties.Resources.AndAlignToParent;
            }

            return toolTip;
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

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        Stage.AlignMode = AlignMode.Slide;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
        Checked = Stage.AlignMode == AlignMode.Slide;
        // Refresh runs on each update because Text is computed from the current selection.
        Refresh();
    }

    #endregion
}
