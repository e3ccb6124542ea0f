/*
 * Ribbon gallery of dial-face quick styles, laid out as one row of DialPinQuickStyleGalleryButton
 * items, which reads the current style from exFormatterContext.DialFaceQuickStyle.
 */
using Zaldaren.Design.Commands;


using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class DialWithPinQuickStylesGallery : QuickStylesGallery 
    {
        private const int GalleryRowCount = 1;

        protected override IQuickStyle QuickStyle => exFormatterContext.DialFaceQuickStyle;

        public DialWithPinQuickStylesGallery() : base(typeof (DialPinQuickStyleGalleryButton), GalleryRowCount, Zaldaren.Design.QuickStyleType.DialFace) {}

    }

}
