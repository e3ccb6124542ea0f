/*
 * A colour popup for radio buttons. It always passes true as the base's second argument and
 * supports opacity. Before each opening, it loads the current colour from
 * FormatterContext.RadioButtonColor, ahead of the base popup logic.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class RadioButtonColorRibbonPopup : ColorRibbonPopup
{

    protected override bool SupportOpacity
    {
        get { return true; }
    }

    public RadioButtonColorRibbonPopup(string context, bool supportLivePreview = true, bool full = false)
        : base(context, true, full, supportLivePreview)
    {

    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        this.CurrentColor = FormatterContext.RadioButtonColor;
        base.OnBeforePopup(e);
    }

}
