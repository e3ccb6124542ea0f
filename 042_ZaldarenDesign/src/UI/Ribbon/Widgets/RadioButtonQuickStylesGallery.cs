using Zaldaren.Ribbon;
using System.Drawing;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// A gallery of radio button looks that reads and writes FormatterContext.RadioButtonQuickStyle;
    /// the radio button sibling of <see cref="CheckBoxQuickStylesGallery"/>.
    /// </summary>
    public sealed class RadioButtonQuickStylesGallery : QuickStylesGallery
    {
        protected override IQuickStyle QuickStyle
        {
            get
            {
                return FormatterContext.RadioButtonQuickStyle;
            }
        }

        public RadioButtonQuickStylesGallery() : base(typeof(RadioStyleGalleryButton))
        {
            PopupWidget.BeforePopup += new BeforePopupEventHandler(PopupWidget_BeforePopup);
        }

        void PopupWidget_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            PopupWidget.ResizableGallery.ViewportSize = new Size(this.Width, 226);
        }
    }
}
