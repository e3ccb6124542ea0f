/*
 * Colour popup for check boxes: before each display it loads FormatterContext.CheckBoxColor as the
 * current colour, and it always reports opacity as supported.
 */
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class CheckBoxColorRibbonPopup : ColorRibbonPopup
{
    /// <summary>
    /// The base constructor reads SupportOpacity virtually, so this override makes opacity
    /// available whatever value is passed to the base.
    /// </summary>
    protected override bool SupportOpacity => true;

    #region Object Overrides

    protected internal override void OnBeforePopup (BeforePopupEventArgs e)
    {
        // Must run before the base call, because ColorRibbonPopup.OnBeforePopup pushes
        // CurrentColor into the picker.
        this.CurrentColor = FormatterContext.CheckBoxColor;
        base.OnBeforePopup (e);
    }

    #endregion

    #region Creation and Cleanup

    public CheckBoxColorRibbonPopup (string context) : this (context, true) {}

    public CheckBoxColorRibbonPopup (string context, bool supportLivePreview, bool full = false) :
        base (context, true, full, supportLivePreview, true)
    {}

    #endregion
}
