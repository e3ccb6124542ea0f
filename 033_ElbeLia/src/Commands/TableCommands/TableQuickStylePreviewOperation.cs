/*
 * Live preview for table quick styles: constructing it immediately applies the given style to the
 * current table shape.
 */
namespace ElbeLia.Commands.TableCommands;

using Design;
using Design.UI.Ribbon;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;

sealed class TableQuickStylePreviewOperation : RibbonLivePreviewOperation
{
    public TableQuickStylePreviewOperation(LivePreviewEventArgs e, IQuickStyle quickStyle)
        : base(e)
    {
        TableCommandContext.TableShape.ApplyQuickStyle(quickStyle);
    }
}
