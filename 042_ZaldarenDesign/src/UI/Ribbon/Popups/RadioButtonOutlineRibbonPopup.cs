/*
 * An outline popup for radio buttons, built on the shape outline popup. The dashes item and the
 * weight submenu are removed from the base menu. The none, more-colours and eyedropper actions use
 * radio-button commands looked up by name. The current outline colour is read from
 * FormatterContext.RadioButtonOutlineColor.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class RadioButtonOutlineRibbonPopup : ShapeOutlineRibbonPopup
{
    /// <summary>
    /// Live preview is on by default.
    /// </summary>
    public RadioButtonOutlineRibbonPopup(string context)
        : base(context, true, false)
    {

    }

    public RadioButtonOutlineRibbonPopup(string context, bool supportLivePreview)
        : base(context, supportLivePreview,false)
    {

    }

    protected override void InitializeComponent()
    {
        base.InitializeComponent();
        this.Menu.Items.Remove(this.DashesMenuItem);
        this.WeightsMenuItem.Items.Remove(this.WeightMenu);
    }

    protected override ICommand GetOutlineColorNoneCommandInstance()
    {
        return Zaldaren.Design.Commands.Command.GetCommand("RadioButtonOutlineColorNone");
    }

    protected override ICommand GetMoreOutlineColorsCommandInstance()
    {
        return Design.Commands.Command.GetCommand("MoreRadioButtonOutlineColors");
    }

    protected override ICommand GetEyeDropperCommandInstance()
    {
        return Design.Commands.Command.GetCommand("EyeDropperRadioButtonOutlineColor");
    }

    protected override Zaldaren.Design.ThemeColor GetCurrentColor()
    {
        return FormatterContext.RadioButtonOutlineColor;
    }
}
