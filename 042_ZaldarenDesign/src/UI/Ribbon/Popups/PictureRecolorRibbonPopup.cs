/*
 * A context popup that offers a fixed, grouped gallery of recolor buttons and a menu. When not in
 * design mode, the menu's variations item takes over the items of a RecolorVariationsRibbonPopup.
 * Before each opening, OnBeforePopup copies the current variation color from FormatterContext into
 * that popup while a flag is set, then fills or refreshes the gallery. When the More Colors picker
 * changes and the flag is clear, the picked color becomes a ThemeColor and is reported to the
 * variations popup. The gallery's button selections become the PictureRecolorSelected event.
 * Dispose detaches the picker handler before disposing the variations popup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	public sealed partial class PictureRecolorRibbonPopup  : RibbonContextPopup
	{
	    /// <summary>
	    /// Subscribers receive a null sender, so the chosen recolor is available only through the
	    /// event args.
	    /// </summary>
	    public event PictureRecolorEventHandler PictureRecolorSelected;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private void OnPictureRecolorSelected(PictureRecolorEventArgs e)
		{
		    PictureRecolorSelected?.Invoke(null, e);
		}

		/// <summary>
		/// Called from a gallery button's OnSelected.
		/// </summary>
		internal void NotifyPictureRecolorSelected(PictureRecolor recolor)
		{
			this.OnPictureRecolorSelected(new PictureRecolorEventArgs(recolor));
		}

		/// <summary>Ensures the popup gallery is populated.</summary>
		protected internal override void OnBeforePopup(BeforePopupEventArgs e)
		{
            // The flag is raised so that, if assigning MoreColors.Color below raises ColorChanged,
            // the handler treats the change as a sync and not as a user pick.
            this.updating= true;
            try
            {
                this.Variations.CurrentColor = FormatterContext.PictureVariation;
                // MoreColors is updated only when both it and the theme colors exist, since the
                // conversion needs the theme colors and the color scheme.
                if (this.Variations.ThemeColors != null && this.Variations.MoreColors != null)
                {
                    this.Variations.MoreColors.Color = this.Variations.CurrentColor.ToColor(this.Variations.ThemeColors, this.Variations.ColorScheme);
                }
                this.Variations.NotifyBeforePopup();
            }
            finally
            {
                // Clearing the flag in finally keeps it from staying set after an exception; if it
                // stayed set, later user picks would be ignored.
                this.updating = false;
            }
			// The variations sync finishes before the base handling and population run.
			base.OnBeforePopup(e);
			this.PopulateGallery();
		}

        /// <summary>
        /// True only while OnBeforePopup is copying FormatterContext into the variations popup.
        /// </summary>
        private bool updating;
        private void morecolors_ColorChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                // Converts the picker's RGB color into a ThemeColor so that it can be compared
                // with CurrentColor and stored there.
                var color = ThemeColor.FromColor(this.Variations.MoreColors.Color, 100000);
                // Notifies only on a real change, so re-picking the current color does nothing.
                if (this.Variations.CurrentColor != color)
                {
                    this.Variations.CurrentColor = color;
                    this.Variations.NotifyColorPicked(color);
                }
            }
        }

		public RibbonPopupGallery Gallery => this.gallery;

		public RecolorVariationsRibbonPopup Variations => this.variationspopup;

		private RibbonPopupGallery gallery;
		/// <summary>
		/// Holds the popup whose items were moved into the recolor menu item. The designer leaves
		/// it null in design mode.
		/// </summary>
		private RecolorVariationsRibbonPopup variationspopup;
		public void PopulateGallery()
		{
			// The gallery is built once, as headed groups in fixed order: None, Color, Light, Dark.
			// Headings are not recolor buttons, so the marker loop below skips them.
			if (this.gallery.Items.Count == 0)
			{
				// The wait cursor is shown only during the one-time build.
				using (new Zaldaren.Windows.Forms.WaitCursor())
				{
					this.gallery.Items.Add(new RibbonPopupHeading(PictureInfo.GetDescription(PictureRecolorType.None)));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.None));
					this.gallery.Items.Add(new RibbonPopupHeading(PictureInfo.GetDescription(PictureRecolorType.Color)));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Grayscale));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Sepia));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Washout));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.BlackAndWhite));
					this.gallery.Items.Add(new RibbonPopupHeading(PictureInfo.GetDescription(PictureRecolorType.Light)));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.BackgroundLight));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent1Light));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent2Light));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent3Light));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent4Light));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent5Light));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent6Light));
					this.gallery.Items.Add(new RibbonPopupHeading(PictureInfo.GetDescription(PictureRecolorType.Dark)));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.BackgroundDark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent1Dark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent2Dark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent3Dark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent4Dark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent5Dark));
					this.gallery.Items.Add(new PictureRecolorGalleryButton(this, PictureRecolor.Accent6Dark));
				}
			}

			// The current recolor is read from FormatterContext on every call, so the marks follow
			// changes made between openings.
			var selectedrecolor = FormatterContext.PictureRecolor;
			bool selected = false;
			foreach (var item in this.gallery.Items)
			{
				PictureRecolorGalleryButton gallerybutton = item as PictureRecolorGalleryButton;
				if (gallerybutton != null)
				{
					// Only the first button equal to the setting becomes Current, and every other
					// button is cleared. Each value is added once above, so at most one button
					// matches; with Sepia set, only the Sepia button is marked.
					if (!selected && gallerybutton.Recolor == selectedrecolor)
					{
						gallerybutton.Current = true;
						selected = true;
					}
					else
					{
						gallerybutton.Current = false;
					}
				}
			}
		}

		public RibbonMenu Menu => this.menu;
        private RibbonMenu menu;

		public PictureRecolorRibbonPopup()
		{
			this.InitializeComponent();
		}

        /// <summary>Releases unmanaged and, optionally, managed resources.</summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // After the base dispose, the owned gallery, menu and variations popup are disposed
            // and set to null, so a second call skips them.
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.gallery != null)
                {
                    this.gallery.Dispose();
                    this.gallery = null;
                }

                if (this.menu != null)
                {
                    this.menu.Dispose();
                    this.menu = null;
                }

                if (this.variationspopup != null)
                {
                    // The ColorChanged handler is detached first, so the More Colors picker no
                    // longer refers to this popup.
                    if (this.variationspopup.MoreColors != null)
                    {
                        this.variationspopup.MoreColors.ColorChanged -= this.morecolors_ColorChanged;
                    }
                    this.variationspopup.Dispose();
                    this.variationspopup = null;
                }
            }
        }

	}
}
