/*
 * Context popup for a motion path. The constructor stores the given Stage, exposed read-only,
 * before adding clipboard, rename and path items.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

[ToolboxItem(false)]
public sealed partial class MotionPathContextPopup : RibbonMenuContextPopup
{
    private readonly Stage stage;

    public Stage Stage => stage;

    public MotionPathContextPopup(Stage stage)
    {
        this.stage = stage;
        InitializeComponent();
    }
}
