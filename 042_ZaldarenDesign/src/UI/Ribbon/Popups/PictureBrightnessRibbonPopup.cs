/*
 * Lists one button for each brightness value that has an attribute, except Default, marks the one
 * that matches the current formatter setting, and turns a button's selection into an event.
 * OnBeforePopup calls PopulateGallery every time the popup opens. PopulateGallery builds the
 * buttons only while the gallery is empty and then refreshes which button is Current. The designer
 * part creates the gallery and an options menu, and Dispose releases both after the base.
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
	public sealed partial class PictureBrightnessRibbonPopup  : RibbonPopup
	{
	    /// <summary>
	    /// Subscribers receive a null sender, so the chosen brightness is available only through
	    /// the event args.
	    /// </summary>
	    public event PictureBrightnessEventHandler PictureBrightnessSelected;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private void OnPictureBrightnessSelected(PictureBrightnessEventArgs e)
		{
		    PictureBrightnessSelected?.Invoke(null, e);
		}

		/// <summary>
		/// Called from a gallery button's OnSelected, which wraps the button's value in event args.
		/// </summary>
		internal void NotifyPictureBrightnessSelected(PictureBrightness brightness)
		{
			this.OnPictureBrightnessSelected(new PictureBrightnessEventArgs(brightness));
		}

		/// <summary>Ensures the popup gallery is populated.</summary>
		protected internal override void OnBeforePopup(BeforePopupEventArgs e)
		{
			base.OnBeforePopup(e);
			// Population runs on every opening, so the Current marker follows changes to
			// FormatterContext between openings.
			this.PopulateGallery();
		}

		public RibbonPopupGallery Gallery => this.gallery;

		private RibbonPopupGallery gallery;

		public void PopulateGallery()
		{
			// Buttons are built only once, so later openings reuse them; values added after that
			// point do not appear until the items are cleared.
			if (this.gallery.Items.Count == 0)
			{
				using (new Zaldaren.Windows.Forms.WaitCursor())
				{
                    // Enum.GetValues returns the values sorted by their underlying value, and the
                    // buttons appear in that order.
                    foreach (PictureBrightness brightness in Enum.GetValues(typeof(PictureBrightness)))
					{
						// Default is left out. Values without an attribute are also skipped,
						// because the button constructor reads the attribute's Level.
						if (brightness != PictureBrightness.Default)
						{
							var attr = PictureBrightnessAttribute.GetPictureBrightness(brightness);
							if (attr != null)
							{
                                this.gallery.Items.Add(new PictureBrightnessGalleryButton(this, brightness));
							}
						}
					}
				}
			}

		    // The current brightness is read from FormatterContext on every call.
		    var selectedbrightness = FormatterContext.PictureBrightness;
            bool selected = false;

            // At most one button, the first match, is marked Current, and every other button is
            // cleared, including marks left from earlier openings. If the setting is Default, no
            // button matches and none is marked.
            foreach (var item in gallery.Items)
            {
                PictureBrightnessGalleryButton gallerybutton = item as PictureBrightnessGalleryButton;
                if (gallerybutton != null)
                {
                    if (!selected)
                    {
                        if (gallerybutton.Brightness.Equals(selectedbrightness))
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

		public PictureBrightnessRibbonPopup()
		{
			this.InitializeComponent();
		}

        /// <summary>Releases unmanaged and, optionally, managed resources.</summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // After the base dispose, the gallery and the menu are disposed and set to null, so a
            // second call skips them.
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
