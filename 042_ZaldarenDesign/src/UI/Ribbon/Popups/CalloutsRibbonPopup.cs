/*
 * A resizable ribbon popup holding a gallery of eight callout preview buttons, one with and one
 * without a pointer for each of the four shapes, all sharing the ShapeButtonAction passed to the
 * constructor. The gallery is filled once during construction; PopulateGallery, called before each
 * popup, adds nothing. The gallery is disposed along with the popup.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	public sealed class CalloutsRibbonPopup : RibbonPopup, IRibbonGalleryPopup
    {

        private RibbonPopupGallery gallery;
		private readonly ShapeButtonAction _action;
		private void AddButton(string commandName, int index, bool showVertex) => this.gallery.Items.Add(new CalloutGalleryButton(Command.GetCommand(commandName), index, showVertex, Action));
        private void InitializeComponent()
        {
            this.HideAnimation = PopupAnimation.SlideUp;
            this.gallery = new RibbonPopupGallery();
            base.Items.Add(this.gallery);
            this.ResizableGallery = this.gallery;
            this.ResizeType = PopupResizeType.BothDirections;
            this.gallery.ViewportSize = new Size(362, 644);

			AddButton("NewRectangularCallout", 0, true);
			AddButton("NewRectangularCalloutNoPointer", 0, false);

			AddButton("NewRoundedRectangularCallout", 1, true);
			AddButton("NewRoundedRectangularCalloutNoPointer", 1, false);

			AddButton("NewOvalCallout", 2, true);
			AddButton("NewOvalCalloutNoPointer", 2, false);

			AddButton("NewCloudCallout", 3, true);
			AddButton("NewCloudCalloutNoPointer", 3, false);
		}

        public RibbonPopupGallery Gallery => this.gallery;

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            this.PopulateGallery();
        }

        public void PopulateGallery()
        {
		}

		public ShapeButtonAction Action => _action;

        public CalloutsRibbonPopup(ShapeButtonAction action) 
        {
			// _action must be set before InitializeComponent, because AddButton reads Action for
			// each button.
			_action = action;
			this.InitializeComponent();
        }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Dispose of expensive resources
			if (disposing && this.gallery != null)
			{
				this.gallery.Dispose();
				this.gallery = null;
			}
		}
	}
}
