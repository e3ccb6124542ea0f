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
    public sealed partial class PictureBrightnessRibbonPopup
	{
		private void InitializeComponent()
		{
			// Gallery
			this.gallery = new RibbonPopupGallery();
			this.Items.Add(this.gallery);
			gallery.ViewportSize = new Size(192, 398);
		    this.menu = new RibbonMenu();
			this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonPictureCorrectionOptions"), "", false));
			this.Items.Add(this.menu);
		    this.ResizableGallery = this.gallery;
		    this.ResizeType = PopupResizeType.BothDirections;
		}
	}
}
