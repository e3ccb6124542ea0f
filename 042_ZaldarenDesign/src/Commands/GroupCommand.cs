/*
 * Groups shapes on the current slide, bound to Ctrl+G. It is enabled only when more than one shape
 * is in the formatter selection and each shape in the first shape's selected collection has no
 * parent and allows grouping.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class GroupCommand : BaseCommand
{
    internal GroupCommand()
    {
        Shortcut = Shortcut.CtrlG;
        Image = StockResources.GetSharedImage(StockImages.Group);
    }

    public override string Text => Resources.GroupCommandText;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.GroupToolTip;

    protected override void OnExecute(params object[] values) => ProjectProvider.CurrentSlideBase.Shapes.Group();

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.Shapes.Count > 1;
        if (Enabled)
        {
            // The check walks the Selected set of the first shape's Shapes collection, not
            // FormatterContext.Shapes itself. A single nested or ungroupable shape disables the
            // command.
            foreach (IShape s in FormatterContext.Shapes[0].Shapes.Selected)
            {
                // cannot have a shape with a parent shape
                if (s.Parent is null && s.CanGroup)
                {
                    continue;
                }

                Enabled = false;
                break;
            }
        }
    }
}
