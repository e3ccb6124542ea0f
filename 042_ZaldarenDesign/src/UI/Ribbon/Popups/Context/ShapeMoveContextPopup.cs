/*
 * Context popup offering move-here, copy-here and cancel items. The constructor keeps the given
 * Stage, exposed read-only, and then adds those items.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

[ToolboxItem(false)]
public sealed partial class ShapeMoveContextPopup : RibbonMenuContextPopup
{
    private readonly Stage stage;

    public Stage Stage => stage;

    public ShapeMoveContextPopup(Stage stage)
    {
        this.stage = stage;
        InitializeComponent();
    }
}
