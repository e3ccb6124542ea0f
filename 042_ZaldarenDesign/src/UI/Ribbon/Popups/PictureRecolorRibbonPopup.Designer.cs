using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Design.Commands;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed partial class PictureRecolorRibbonPopup
	{
		private void InitializeComponent()
		{
            this.HideAnimation = PopupAnimation.SlideUp;

            // Gallery
			this.gallery = new RibbonPopupGallery();
			this.Items.Add(this.gallery);
			gallery.ViewportSize = new Size(310,260);

            // Menu
            this.menu = new RibbonMenu();
			var recoloritem = new RibbonMenuItem(Command.GetCommand("RibbonRecolorVariations"), "", false);
            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                this.variationspopup = new RecolorVariationsRibbonPopup(FormatterContext.ColorContextRecolorVariation);
                while (this.variationspopup.Items.Count > 0)
                {
                    recoloritem.Items.Add(this.variationspopup.Items[0]);
                }
                this.variationspopup.MoreColors.ColorChanged += new EventHandler(this.morecolors_ColorChanged);
            }
            this.menu.Items.Add(recoloritem);
			this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSetTransparentColor"), "", false));
			this.Items.Add(this.menu);
            this.ResizableGallery = this.gallery;
            this.ResizeType = PopupResizeType.BothDirections;
		}
	}
}
