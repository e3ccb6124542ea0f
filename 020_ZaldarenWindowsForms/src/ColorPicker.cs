using Zaldaren.Configuration;
using Zaldaren.Resources;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Represents a windows color picker control.
	/// </summary>
	public class ColorPicker : BaseButton, IPopup
	{
		/// <summary>
		/// Fires whenever the color is changed.
		/// </summary>
		public event ColorPickerColorEventHandler OnColorChanged;

		//Private Fields --------------------------------------------
		/// <summary>
		/// Stores whether the control is indeterminate.
		/// </summary>
		private bool indeterminate = false;
		/// <summary>
		/// Stores whether we first show the opacity or not.
		/// </summary>
		private bool showopacity = true;
		/// <summary>
		/// Stores whether we hide transparent.
		/// </summary>
		private bool hidetransparent = false;
		/// <summary>
		/// Stores the color of the block.
		/// </summary>
		private Color blockcolor = Color.White;
		/// <summary>
		/// Stores the popup control.
		/// </summary>
		private ColorPickerUI popup = null;
		//Constructors --------------------------------------------
		/// <summary>
		/// We always allow down.
		/// </summary>
		public ColorPicker()
			: base()
		{
			AllowDown = true;
		}
		//Protected Methods ---------------------------------------
		/// <summary>
		/// Disposes of the base control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The popup is created lazily, so it may never have been made.
			if (disposing)
			{
				if (popup != null)
				{
					popup.Dispose();
					popup = null;
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Shows the user interface associated with the control.
		/// </summary>
		protected virtual void ShowUI()
		{
			// The popup is created lazily and loaded with the current colour before each show, so
			// changes left over from an earlier session are dropped.
			CheckPopUp();
			// Opacity is set apart from SelectedColor because the popup holds alpha in its own
			// value.
			popup.ColorOpacity = BlockColor.A;
			popup.SelectedColor = BlockColor;
			Invalidate();
			Popup.Show(this.Popup, FindForm(), this);
		}
		/// <summary>
		/// Hides the user interface.
		/// </summary>
		private void HideUI()
		{
			// A visible popup is cancelled, which raises PopupCancel. Down is set to false here
			// regardless.
			if (popup != null && popup.Visible)
				popup.CancelPopup();
			Down = false;
		}
		/// <summary>
		/// Compares two colors to see if they are equal.
		/// </summary>
		/// <param name="cl1">Color1</param>
		/// <param name="cl2">Color2</param>
		/// <returns>Whether or not the colors are the same.</returns>
		private static bool CompareColors(Color cl1, Color cl2)
		{
			// All four channels are compared, so colours that differ only in alpha count as
			// different, and a colour's name plays no part.
			if ((cl1.R == cl2.R) & 
				(cl1.G == cl2.G) & 
				(cl1.B == cl2.B) &
				(cl1.A == cl2.A))
				return true;
			return false;
		}
		/// <summary>
		/// Handles the click event to turn off and on the popup.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnClick(System.EventArgs e)
		{
			// The base click is expected to toggle Down first, and the new state decides whether
			// to show or hide.
			base.OnClick(e);
			if (Down)
			{
				ShowUI();
				return;
			}
			HideUI();
		}
		/// <summary>
		/// Handles the popup being canceled.
		/// </summary>
		private void popup_PopupCancel(object sender, PopupCancelEventArgs e)
		{
			// While the mouse is held on this button, Down is left alone, so the click that
			// follows can toggle it itself rather than reopen the popup straight after it was
			// cancelled.
			if (IsMouseDown)
				return;
			Down = false;
		}
		/// <summary>
		/// Handles the popup being closed.
		/// </summary>
		private void popup_PopupClosed(object sender, PopupClosedEventArgs e)
		{
			// The popup's colour and opacity are stored apart, so the alpha from ColorOpacity is
			// recombined with the RGB of SelectedColor. This runs before the mouse check, so the
			// chosen colour is kept even when the close came from a click on this button.
			BlockColor = Color.FromArgb(popup.ColorOpacity, popup.SelectedColor.R, popup.SelectedColor.G, popup.SelectedColor.B);
			// Same rule as for a cancel: a press on the button owns the Down state, so it is not
			// reset here.
			if (IsMouseDown)
				return;
			Down = false;
		}
		public static string GetDescription(Enum value)
		{
			// If the enum member has no DescriptionAttribute, its plain name is returned.
			System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
			System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
			if ((attributes.Length > 0))
			{
				return attributes[0].Description;
			}
			return value.ToString();
		}
		private static string GetRecentColorToolTip(Color color)
		{
			string cn = string.Empty;
			// This compares the whole Color value, so a colour made with Color.FromArgb(0, 255,
			// 255, 255) is not treated as Transparent here.
			if ((color == Color.Transparent))
			{
				return "Transparent";
			}
			// Only RGB is matched against the palette, so alpha plays no part in naming, and the
			// first matching entry wins.
			foreach (int v in Enum.GetValues(typeof(PhotoShopPalette)))
			{
				Color c = Color.FromArgb(v);
				if ((c.R == color.R & c.B == color.B & c.G == color.G))
				{
					cn = GetDescription(((PhotoShopPalette)(v)));
					break;
				}
			}
			{
				string hex = string.Format("#{0}{1}{2}", IntToHex(color.R), IntToHex(color.G), IntToHex(color.B));
				if ((cn.Length == 0))
				{
					cn = "Recent Color";
				}
				// With a tooltip provider the name and hex are joined by "|", otherwise by a
				// space. For example, an unnamed red gives "Recent Color #FF0000".
				if ((BaseButton.ToolTipProvider == null))
				{
					return string.Format("{0} {1}", cn, hex);
				}
				return string.Format("{0}|{1}", cn, hex);
			}
		}
		private static string IntToHex(int number)
		{
			// For example, 10 becomes "a", is padded to "0a" and is returned as "0A". The input is
			// expected to be in the range 0 to 255.
			string txt = string.Format("{0:x}", number);
			if ((txt.Length == 1))
			{
				txt = ("0" + txt);
			}
			return txt.ToUpper();
		}
		//Public Properties  -----------------------------------------------
		public override string Text
		{
			// The control never shows text: any value set is thrown away.
			get { return string.Empty; }
			set { base.Text = string.Empty; }
		}
		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(35, 22); }
		}
		//Public Methods ----------------------------------------
		/// <summary>
		/// Sets the control's current color info as the tooltip.
		/// </summary>
		public void SetColorInfoAsToolTip()
		{
			if ((BaseButton.ToolTipProvider != null))
			{
				BaseButton.ToolTipProvider.SetToolTip(this, string.Format("{0}", GetRecentColorToolTip(BlockColor)), false);
			}
		}
		/// <summary>
		/// Draws the button.
		/// </summary>
		protected virtual void DrawButton(Graphics g)
		{
			base.DoDraw(g);
			DrawBlock(g);
			DrawArrow(g);
		}
		/// <summary>
		/// Overrides the base class draw event so we can draw a down triangle with the mouse. We
		/// base our size off the size of the button.
		/// </summary>
		/// <param name="g">Graphics object to draw with.</param>
		protected override void DoDraw(Graphics g)
		{
			DrawButton(g);
		}
		/// <summary>
		/// Draws the drop-down arrow.
		/// </summary>
		protected void DrawArrow(Graphics g)
		{
			SolidBrush brush = null;
			if (IsMouseInControl | Down)
				brush = new SolidBrush(Color.FromArgb(66, 66, 66));
			else
				brush = new SolidBrush(Color.FromArgb(124, 124, 124));
			// This is a three-row triangle 5, 3 and 1 pixels wide, 10 pixels in from the right
			// edge and about centred vertically.
			int top = this.ClientRectangle.Height / 2 - 2; // Top.
			g.FillRectangle(brush, this.ClientRectangle.Width - 10, top, 5, 1);
			g.FillRectangle(brush, this.ClientRectangle.Width - 9, top + 1, 3, 1);
			g.FillRectangle(brush, this.ClientRectangle.Width - 8, top + 2, 1, 1);
			brush.Dispose();
		}
		/// <summary>
		/// Draws the image of the control.
		/// </summary>
		/// <param name="g">Graphics object to draw with.</param>
		protected override void DoDrawImage(Graphics g)
		{
			Rectangle r = this.ClientRectangle;
			// The width is 18 pixels less than the client width, which leaves room for the arrow.
			// The top uses Left rather than Top.
			Rectangle drawrect = new Rectangle(r.Left + 4, this.ClientRectangle.Left + 4, this.ClientRectangle.Width - 18, this.ClientRectangle.Height - 8);
			if ((this.Image != null))
			{
				Image i = this.Image;
				int x = drawrect.Left + (drawrect.Width - i.Width) / 2;
				int y = drawrect.Top + (drawrect.Height - i.Height) / 2;
				Rectangle imagerect = new Rectangle(x, y, i.Width, i.Height);
				// An image that is too big is pinned to the top-left edge of each axis it
				// overflows and clipped to the draw area. An image that fits is centred.
				if ((drawrect.Width < i.Width | drawrect.Height < i.Height))
				{
					//We need to compensate for the image being too big. We'll pad it when it is
					if ((drawrect.Width < i.Width))
					{
						x = drawrect.Left;
					}
					if ((drawrect.Height < i.Height))
					{
						y = drawrect.Top;
					}
					imagerect = new Rectangle(x, y, Math.Min(drawrect.Width, i.Width), Math.Min(drawrect.Height, i.Height));
				}
				if (!Enabled)
				{
					ImageAttributes attributes = new ImageAttributes
					{};
					try
					{
						// When disabled, the image is drawn in grey by mapping each pixel to
						// luminance, 0.3 R + 0.59 G + 0.11 B. Alpha is left as it is.
						ColorMatrix matrix = new ColorMatrix(new float[][]{
                            new float[] {0.3f, 0.3f, 0.3f, 0, 0},
                            new float[] {0.59f, 0.59f, 0.59f, 0, 0},  
                            new float[] {0.11f, 0.11f, 0.11f, 0, 0},  
                            new float[] {0, 0, 0, 1, 0, 0},
                            new float[] {0, 0, 0, 0, 1, 0},
                            new float[] {0, 0, 0, 0, 0, 1}});
						attributes.SetColorMatrix(matrix);
						g.DrawImage(i, imagerect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel, attributes);
					}
					finally
					{
						if ((attributes != null))
						{
							attributes.Dispose();
						}
					}
				}
				else
				{
					g.DrawImage(i, imagerect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel);
				}
			}
		}
		/// <summary>
		/// Draws the colored block on the control.
		/// </summary>
		/// <param name="g">Graphics object to draw with.</param>
		protected virtual void DrawBlock(Graphics g)
		{
			if ((this.Image == null))
			{
				int pos = 0;
				if (IsMouseInControl)
				{
					pos = 22;
				}
				// These checks run in order and the last true one wins, so Down beats mouse-down,
				// which beats hover, and design mode always uses 0.
				if (IsMouseDown)
				{
					pos = 88;
				}
				if (Down)
				{
					pos = 44;
				}
				if ((IDE.DesignMode))
				{
					pos = 0;
				}
				Rectangle blockrectangle = BlockRectangle;
				if (Enabled & (Indeterminate == false))
				{
					// The swatch is filled fully opaque whatever the alpha, so a colour at opacity
					// 0 still shows its RGB. Nothing is filled when the control is disabled or
					// indeterminate.
					SolidBrush brush = new SolidBrush(Color.FromArgb(255, BlockColor.R, BlockColor.G, BlockColor.B));
					g.FillRectangle(brush, blockrectangle);
					brush.Dispose();
				}
				// Only fully transparent white gets the red diagonal. A transparent colour with
				// other RGB values shows as its plain opaque fill.
				if ((BlockColor == Color.FromArgb(0, 255, 255, 255)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.DrawLine(Pens.Red, blockrectangle.Left, blockrectangle.Bottom - 1, blockrectangle.Right - 1, blockrectangle.Top);
				}
				// The outline is shrunk by one pixel so DrawRectangle's right and bottom edges
				// stay inside the filled area.
				blockrectangle.Width -= 1;
				blockrectangle.Height -= 1;
				// The outline takes the frame strip's colour for the state; without a strip
				// (BaseButton has none by default) a system colour.
				Pen p = new Pen(BitMap?.GetPixel(pos, 5) ?? SystemColors.ControlDark);
				g.DrawRectangle(p, blockrectangle);
				p.Dispose();
			}
		}
		/// <summary>
		///     Gets the color item object selected by the user.
		/// </summary>
		[Browsable(false)]
		public ColorItem SelectedColorItem
		{
			get
			{
				CheckPopUp();
				return popup.SelectedColorItem;
			}
		}
		/// <summary>
		/// Returns the coordinates of the block as it is supposed to be drawn.
		/// </summary>
		[Browsable(false)]
		public Rectangle BlockRectangle
		{
			get
			{
				Rectangle r = this.ClientRectangle;
				// This is one pixel wider than the image area in DoDrawImage.
				Rectangle drawrect = new Rectangle(r.Left + 4, this.ClientRectangle.Top + 4, this.ClientRectangle.Width - 17, this.ClientRectangle.Height - 8);
				return drawrect;
			}
		}
		/// <summary>
		/// Always returns an empty color; setting it has no effect.
		/// </summary>
		public Color BlockFrameColor
		{
			get { return Color.Empty; }
			set { }
		}
		/// <summary>
		/// Gets or sets whether the control is indeterminate or not.
		/// </summary>
		public bool Indeterminate
		{
			get { return indeterminate; }
			set
			{
				if ((indeterminate != value))
				{
					indeterminate = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines whether the opacity slider is shown first.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowOpacity
		{
			get { return showopacity; }
			set
			{
				if (showopacity != value)
				{
					showopacity = value;
					if (popup != null)
					{
						popup.ShowOpacity = value;
					}
				}
			}
		}
		/// <summary>
		/// Determines whether transparent is hidden on the dropdown.
		/// </summary>
		[DefaultValue(false)]
		public bool HideTransparent
		{
			get { return hidetransparent; }
			set
			{
				if (hidetransparent != value)
				{
					hidetransparent = value;
					if (popup != null)
					{
						popup.HideTransparent = value;
					}
				}
			}
		}
		/// <summary>
		/// Returns whether or not the dropdown window is displayed.
		/// </summary>
		[DefaultValue(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get { return Down; }
			set
			{
				// Down is set first so that ShowUI and HideUI see the requested state.
				Down = value;
				Invalidate();
				if (Down)
				{
					ShowUI();
					return;
				}
				HideUI();
			}
		}
		/// <summary>
		/// Returns the control's BlockColor.
		/// </summary>
		public Color Color
		{
			get { return BlockColor; }
			set { BlockColor = value; }
		}
		/// <summary>
		/// Gets or sets the color of the block.
		/// </summary>
		public Color BlockColor
		{
			get { return blockcolor; }
			set
			{
				// The comparison runs before the field is overwritten. Only a real ARGB change
				// clears Indeterminate and raises OnColorChanged, but the control repaints either
				// way.
				bool same = CompareColors(blockcolor, value);
				blockcolor = value;
				if (same == false)
				{
					Indeterminate = false;
					if (OnColorChanged != null)
					{
						OnColorChanged(this, new ColorPickerColorEventArgs(blockcolor));
					}
				}
				Invalidate();
			}
		}
		/// <summary>
		/// Sets up the popup window.
		/// </summary>
		private void CheckPopUp()
		{
			if ((popup == null))
			{
				// Settings made before the popup exists are copied here. The property setters push
				// later changes straight to the popup.
				popup = new ColorPickerUI(BaseButton.ToolTipProvider);
				popup.PopupClosed += new PopupClosedEventHandler(popup_PopupClosed);
				popup.PopupCancel += new PopupCancelEventHandler(popup_PopupCancel);
				popup.AutoHide = true;
				popup.ShowOpacity = ShowOpacity;
				popup.HideTransparent = HideTransparent;
			}
		}
		/// <summary>
		/// Returns the popup control.
		/// </summary>
		[Browsable(false)]
		public Popup Popup
		{
			get
			{
				CheckPopUp();
				return popup;
			}
		}
	}
}
