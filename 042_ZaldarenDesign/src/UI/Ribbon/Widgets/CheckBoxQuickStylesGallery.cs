using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class CheckBoxQuickStylesGallery : QuickStylesGallery
    {
        protected override IQuickStyle QuickStyle
        {
            get
            {
                return FormatterContext.CheckBoxQuickStyle;
            }
        }

        public CheckBoxQuickStylesGallery() : base(typeof(CheckStyleGalleryButton))
        {
            PopupWidget.BeforePopup += new BeforePopupEventHandler(PopupWidget_BeforePopup);
        }
        void PopupWidget_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            // Runs on every popup, so the viewport width matches the gallery's width at that
            // moment.
            PopupWidget.ResizableGallery.ViewportSize = new Size(this.Width, 226);
        }
    }
}
