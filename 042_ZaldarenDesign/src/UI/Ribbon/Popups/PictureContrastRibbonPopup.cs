/*
 * Lists one button for each contrast value that has an attribute, except Default, marks the one
 * that matches the current formatter setting, and turns a button's selection into an event. Each
 * opening calls PopulateGallery through OnBeforePopup. PopulateGallery builds the buttons only
 * while the gallery is empty and then resets the Current marks. The designer part creates the
 * gallery and an options menu, and Dispose releases both after the base.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	public sealed partial class PictureContrastRibbonPopup  : RibbonPopup
	{
	    /// <summary>
	    /// Subscribers receive a null sender, so the chosen contrast is available only through the
	    /// event args.
	    /// </summary>
	    public event PictureContrastEventHandler PictureContrastSelected;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private void OnPictureContrastSelected(PictureContrastEventArgs e)
		{
		    PictureContrastSelected?.Invoke(null, e);
		}

		/// <summary>
		/// Called from a gallery button's OnSelected.
		/// </summary>
		internal void NotifyPictureContrastSelected(PictureContrast contrast)
		{
			this.OnPictureContrastSelected(new PictureContrastEventArgs(contrast));
		}

		/// <summary>Ensures the popup gallery is populated.</summary>
		protected internal override void OnBeforePopup(BeforePopupEventArgs e)
		{
			base.OnBeforePopup(e);
			// Population runs on every opening, so the Current marker tracks FormatterContext
			// changes made between openings.
			this.PopulateGallery();
		}

		public RibbonPopupGallery Gallery => this.gallery;

		private RibbonPopupGallery gallery;

		public void PopulateGallery()
		{
			// Buttons are built only once and then reused; values added after that point appear
			// only if the items are cleared.
			if (this.gallery.Items.Count == 0)
			{
				using (new Zaldaren.Windows.Forms.WaitCursor())
				{
                    // Enum.GetValues returns the values sorted by their underlying value, and the
                    // buttons follow that order.
                    foreach (PictureContrast contrast in Enum.GetValues(typeof(PictureContrast)))
					{
						// Default is left out. Values without an attribute are also skipped,
						// because the button constructor reads the attribute's Level.
						if (contrast != PictureContrast.Default)
						{
							var attr = PictureContrastAttribute.GetPictureContrast(contrast);
							if (attr != null)
							{
                                this.gallery.Items.Add(new PictureContrastGalleryButton(this, contrast));
							}
						}
					}
				}
			}

		    // The current contrast is read from FormatterContext on every call.
		    var selectedcontrast = FormatterContext.PictureContrast;
            bool selected = false;

            // Only the first matching button becomes Current, and all others are cleared,
            // including stale marks. If the setting is Default, nothing matches and no button is
            // marked.
            foreach (var item in gallery.Items)
            {
                PictureContrastGalleryButton gallerybutton = item as PictureContrastGalleryButton;
                if (gallerybutton != null)
                {
                    if (!selected)
                    {
                        if (gallerybutton.Contrast.Equals(selectedcontrast))
                        {
                            gallerybutton.Current = true;
                            selected = true;
                            // Skips the clearing line so the match keeps its mark.
                            continue;
                        }
                    }
                    gallerybutton.Current = false;
                }
            }
		}

		public RibbonMenu Menu => this.menu;

		public PictureContrastRibbonPopup()
		{
			this.InitializeComponent();
		}

        /// <summary>Releases unmanaged and, optionally, managed resources.</summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // After the base dispose, the gallery and the menu are disposed and set to null, so a
            // repeated call does nothing more.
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
            }
        }

        private RibbonMenu menu;
	}
}
