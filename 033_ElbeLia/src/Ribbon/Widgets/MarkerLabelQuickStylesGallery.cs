/*
 * Quick-style gallery for marker labels that builds MarkerLabelQuickStyleGalleryButton items and
 * reads the current style from exFormatterContext.MarkerLabelQuickStyle.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerLabelQuickStylesGallery : QuickStylesGallery 
    {
        protected override IQuickStyle QuickStyle => exFormatterContext.MarkerLabelQuickStyle;

        public MarkerLabelQuickStylesGallery() : base(typeof (MarkerLabelQuickStyleGalleryButton)) {}
    }
}
