/*
 * A color popup for marker icons that supports opacity and, before each opening, takes its current
 * color from the formatter context's MarkerIconColor.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Theme;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class MarkerIconColorRibbonPopup : ColorRibbonPopup
    {
        public MarkerIconColorRibbonPopup(string context, bool supportLivePreview = true, bool full = false)
            : base(context, true, full, supportLivePreview, true, false, null, null, false)
        {
        }

        protected override bool SupportOpacity => true;

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // Set before the base call, so the base opening logic already sees the marker icon
            // color.
            CurrentColor = exFormatterContext.MarkerIconColor;
            base.OnBeforePopup(e);
        }
    }
}
