/*
 * Shows a borderless popup color picker: a fixed palette grid, a row of up to 16 recently used
 * colors kept in the current user's registry, a hex text box, a preview button, an eyedropper
 * magnifier and an optional opacity slider. Every way of choosing a color ends in the
 * SelectedColor setter, which updates the text box and preview and pushes the color onto the
 * recent list. That push writes the registry and then rebuilds the recent row from it. InitDialog
 * lays out all controls from the value CreateColors returns, so palette changes must go through
 * it.
 */
using Zaldaren.Configuration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using ToolTip = System.Windows.Forms.ToolTip;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
	public class ColorPickerUI : Popup
	{
		/// <summary>
		/// Prefix for recent-color entry names from index 10 up; indexes 0 to 9 use the literal
		/// "Color0" plus the digit, giving Color00 through Color15.
		/// </summary>
		const string colorregentry = "Color";
		TextBoxEx colorvaluetextBox;
		System.Windows.Forms.ToolTip toolTip;
		ZaldarenButton dropperbutton;
		DualColorButton dualcolorbutton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label hashlabel;
		private System.Windows.Forms.TrackBar opacitytrackBar;
		private System.Windows.Forms.Label opacitylabel;
		private ZaldarenButton morecolorsbutton;
		/// <summary>
		/// Y of the recent-colors row; overwritten by InitDialog with the value CreateColors
		/// returns, and also used by OnPaint for the separator line.
		/// </summary>
		private int recenttop = 114;
		private ColorItem selectedcoloritem;
		private bool hidetransparent = true;
		private IToolTipProvider tooltipprovider;
		private bool showopacity;
		public string Productname = string.Empty;
		public string Productversion = string.Empty;
		private Color selectedcolor = Color.White;
		private ColorItemCollection recentcolors = new ColorItemCollection();
		private ColorItemCollection recentcoloritems = new ColorItemCollection();
		private ColorItemCollection standardcolors = new ColorItemCollection();
		private MagnifierItem mitem;
		/// <summary>
		/// Set in the KeyDown handler and read in the following KeyPress handler to suppress the
		/// character.
		/// </summary>
		private bool isinvalidkey;
		/// <summary>
		/// Owned GDI objects, released in Dispose.
		/// </summary>
		private Pen lightpen = new Pen(Color.FromArgb(197, 197, 197));
		private SolidBrush textbrush = new SolidBrush(Color.FromArgb(76, 83, 92));

		/// <summary>
		/// InitializeComponent must run before the hand-built controls are added. InitDialog runs
		/// last because its layout reads the sizes of all of them.
		/// </summary>
		public ColorPickerUI(IToolTipProvider tipprovider)
		{
			tooltipprovider = tipprovider;
			InitializeComponent();
			FormBorderStyle = FormBorderStyle.None;
			MinimizeBox = false;
			MaximizeBox = false;

			dropperbutton = new ZaldarenButton();
			dualcolorbutton = new DualColorButton();
			colorvaluetextBox = new TextBoxEx();
			Controls.Add(colorvaluetextBox);
			Controls.Add(dualcolorbutton);
			Controls.Add(dropperbutton);
			dropperbutton.Click += new System.EventHandler(this.dropperbutton_Click);
			dualcolorbutton.Click += new System.EventHandler(this.dualcolorbutton_Click);

			colorvaluetextBox.HideSelection = false;
			colorvaluetextBox.Location = new System.Drawing.Point(16, 100);
			colorvaluetextBox.MaxLength = 6;
			colorvaluetextBox.Name = "colorvaluetextBox";
			colorvaluetextBox.Size = new System.Drawing.Size(46, 21);
			colorvaluetextBox.TabIndex = 0;
			colorvaluetextBox.Text = "";
			colorvaluetextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			colorvaluetextBox.WordWrap = false;
			colorvaluetextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorvaluetextBox_KeyDown);
			colorvaluetextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.colorvaluetextBox_KeyPress);
			colorvaluetextBox.TextChanged += new System.EventHandler(this.colorvaluetextBox_TextChanged);

			dualcolorbutton.Height = 21;
			dropperbutton.Size = new Size(21, 21);
			dropperbutton.AllowDown = true;
			Assembly assembly = this.GetType().Assembly;
			// The dropper icon is read from a resource embedded in this assembly.
			dropperbutton.Image = System.Drawing.Image.FromStream(assembly.GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.ColorPicker.ico"));
			AutoHide = false;
			InitDialog();

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (mitem != null)
				{
					mitem.Dispose();
					mitem = null;
				}

				if (lightpen != null)
				{
					lightpen.Dispose();
					lightpen = null;
				}

				if (textbrush != null)
				{
					textbrush.Dispose();
					textbrush = null;
				}

				// Disposes every item and empties each collection, so no child controls survive
				// the form.
				ClearColorItems(recentcolors);
				ClearColorItems(standardcolors);

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns false in every case, so messages always reach their target. When AutoHide is on,
		/// a non-client mouse press outside the popup's bounds cancels it.
		/// </summary>
		public override bool PreFilterMessage(ref Message m)
		{
			if (IDE.DesignMode) return false;
			if (this.Visible)
			{
				Messages msg = (Messages)m.Msg;
				switch (msg)
				{
					case Messages.WM_NCRBUTTONDOWN:
					case Messages.WM_NCLBUTTONDOWN:
					case Messages.WM_NCMBUTTONDOWN:
						if (AutoHide)
						{
							if (!this.Bounds.Contains(Cursor.Position))
								CancelPopup();
						}
						break;
				}
			}
			return false;
		}
		#region Overridden Methods
		/// <summary>
		/// Uses the built-in ToolTip when no provider is set. It also fixes tab order: text box,
		/// preview, dropper, opacity slider, more colors.
		/// </summary>
		void SetToolTips()
		{
			if (ToolTipProvider == null)
			{
				toolTip.SetToolTip(dualcolorbutton, "Current color/New color");
				toolTip.SetToolTip(dropperbutton, "Pick Color");
				toolTip.SetToolTip(colorvaluetextBox, "Type Hex color here");
				toolTip.SetToolTip(morecolorsbutton, "Select more colors...");
			}
			else
			{
				ToolTipProvider.SetToolTip(dualcolorbutton, "Current color/New color", false);
				ToolTipProvider.SetToolTip(dropperbutton, "Pick Color", false);
				ToolTipProvider.SetToolTip(colorvaluetextBox, "Type Hex color here", false);
				ToolTipProvider.SetToolTip(morecolorsbutton, "Select more colors...", false);
			}
			colorvaluetextBox.TabIndex = 0;
			dualcolorbutton.TabIndex = 1;
			dropperbutton.TabIndex = 2;
			opacitytrackBar.TabIndex = 3;
			morecolorsbutton.TabIndex = 4;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.morecolorsbutton = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.hashlabel = new System.Windows.Forms.Label();
			this.opacitytrackBar = new System.Windows.Forms.TrackBar();
			this.opacitylabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.opacitytrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 100;
			this.toolTip.ReshowDelay = 100;
			this.toolTip.ShowAlways = true;
			// 
			// morecolorsbutton
			// 
			this.morecolorsbutton.BackColor = System.Drawing.Color.White;
			this.morecolorsbutton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.morecolorsbutton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.morecolorsbutton.Location = new System.Drawing.Point(11, 173);
			this.morecolorsbutton.Name = "morecolorsbutton";
			this.morecolorsbutton.Size = new System.Drawing.Size(195, 21);
			this.morecolorsbutton.TabIndex = 0;
			this.morecolorsbutton.Text = "More colors...";
			this.morecolorsbutton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.morecolorsbutton.Click += new System.EventHandler(this.morecolorsbutton_Click);
			// 
			// hashlabel
			// 
			this.hashlabel.AutoSize = true;
			this.hashlabel.BackColor = System.Drawing.Color.Transparent;
			this.hashlabel.Location = new System.Drawing.Point(3, 152);
			this.hashlabel.Name = "hashlabel";
			this.hashlabel.Size = new System.Drawing.Size(12, 17);
			this.hashlabel.TabIndex = 3;
			this.hashlabel.Text = "#";
			this.hashlabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// opacitytrackBar
			// 
			this.opacitytrackBar.AutoSize = false;
			this.opacitytrackBar.BackColor = System.Drawing.Color.Red;
			this.opacitytrackBar.LargeChange = 10;
			this.opacitytrackBar.Location = new System.Drawing.Point(56, 176);
			this.opacitytrackBar.Maximum = 255;
			this.opacitytrackBar.Name = "opacitytrackBar";
			this.opacitytrackBar.Size = new System.Drawing.Size(149, 22);
			this.opacitytrackBar.TabIndex = 5;
			this.opacitytrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.opacitytrackBar.ValueChanged += new System.EventHandler(this.opacitytrackBar_ValueChanged);
			// 
			// opacitylabel
			// 
			this.opacitylabel.AutoSize = true;
			this.opacitylabel.BackColor = System.Drawing.Color.Transparent;
			this.opacitylabel.Location = new System.Drawing.Point(8, 176);
			this.opacitylabel.Name = "opacitylabel";
			this.opacitylabel.Size = new System.Drawing.Size(42, 17);
			this.opacitylabel.TabIndex = 4;
			this.opacitylabel.Text = "Opacity";
			// 
			// ColorPickerUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(218, 204);
			this.Controls.Add(this.opacitylabel);
			this.Controls.Add(this.opacitytrackBar);
			this.Controls.Add(this.hashlabel);
			this.Controls.Add(this.morecolorsbutton);
			this.DockPadding.Bottom = 10;
			this.DockPadding.Left = 11;
			this.DockPadding.Right = 12;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(205, 119);
			this.Name = "ColorPickerUI";
			this.PopupBorderStyle = Zaldaren.Windows.Forms.PopupBorderStyle.None;
			this.ShowTitle = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			((System.ComponentModel.ISupportInitialize)(this.opacitytrackBar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// DefWndProc always runs first. When deactivating (WParam zero) with AutoHide on and the
		/// dropper pressed, the base handling is skipped.
		/// </summary>
		protected override void WMNCActivate(ref Message m)
		{
			this.DefWndProc(ref m);
			if (AutoHide && m.WParam == IntPtr.Zero && dropperbutton.Down) return;
			base.WMNCActivate(ref m);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawLine(lightpen, ColorsStartingPoint.X, recenttop - 4, Width - 19, recenttop - 4);

		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape cancels the popup and returns true so the key is consumed.
			if (keyData == Keys.Escape)
			{
				CancelPopup();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		#region Properties

		public ColorItem SelectedColorItem
		{
			get { return selectedcoloritem; }
		}

		public IToolTipProvider ToolTipProvider
		{
			get { return tooltipprovider; }
			set { tooltipprovider = value; }
		}

		/// <summary>
		/// Showing or hiding the slider changes which control is lowest, so the height is
		/// recomputed.
		/// </summary>
		public bool ShowOpacity
		{
			get { return showopacity; }
			set
			{
				showopacity = value;
				opacitytrackBar.Visible = value;
				opacitylabel.Visible = value;
				UpdateSize();
			}
		}

		public bool HideTransparent
		{
			get { return hidetransparent; }
			// Clearing the palette makes CreateColors rebuild it with or without the transparent
			// swatch.
			set
			{
				hidetransparent = value;
				ClearColorItems(standardcolors);
				InitDialog();
			}
		}

		/// <summary>
		/// Reads and writes the slider directly, so the range is 0 to 255.
		/// </summary>
		public int ColorOpacity
		{
			get { return opacitytrackBar.Value; }
			set { opacitytrackBar.Value = value; }
		}

		public string RegistryPath
		{
			get
			{
				// A per-product key is used only when both name and version are non-empty;
				// otherwise all callers share the Common key.
				if (Productname.Length > 0 & Productversion.Length > 0)
					return @"Software\Zaldaren\" + Productname + @"\" + Productversion + @"\Colors";
				else
					return @"Software\Zaldaren\Common\Colors";
			}
		}

		public Color SelectedColor
		{
			get { return selectedcolor; }
			// The text box gets six uppercase hex digits without alpha, e.g. RGB 255,128,0 gives
			// "FF8000". Setting the text also fires TextChanged, which re-derives the preview with
			// the slider's alpha. Every assignment writes the registry through AddRecentColor.
			set
			{
				selectedcolor = value;
				colorvaluetextBox.Text = IntToHex(selectedcolor.R) + IntToHex(selectedcolor.G) + IntToHex(selectedcolor.B);
				dualcolorbutton.BlockColor = value;
				dualcolorbutton.DualColor = value;
				AddRecentColor(selectedcolor);
			}
		}
		#endregion
		#region UI Methods
		void UpdateSize()
		{
			// The bottom of the last visible row plus a 30-pixel gap and the 10-pixel bottom
			// padding, leaving room for the more-colors button docked below.
			if (!ShowOpacity)
				Height = dropperbutton.Bottom + 30 + DockPadding.Bottom;
			else
				Height = opacitytrackBar.Bottom + 30 + DockPadding.Bottom;

		}

		/// <summary>
		/// Rebuilds the recent row from the registry. Existing items are disposed first, then
		/// swatches are created 12 pixels apart from X 13 at the given top.
		/// </summary>
		void LoadRecentColors(int top)
		{
			int left = ColorsStartingPoint.X;
			ColorItem ci = null;
			Color color = Color.Empty;
			for (int j = recentcoloritems.Count - 1; j >= 0; j--)
				recentcoloritems[j].Dispose();
			recentcoloritems.Clear();
			string entryname;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath);
			if (key != null)
			{
				// Reads at most 16 entries in name order and stops at the first empty one.
				for (int i = 0; i < Math.Min(key.ValueCount, 16); i++)
				{
					if (i < 10)
						entryname = "Color0" + i.ToString();
					else
						entryname = colorregentry + i.ToString();

					try
					{
						// A missing entry returns the boxed Color.Empty default. Casting it to int
						// throws, the catch turns it into Empty, and the loop stops.
						color = Color.FromArgb((int)key.GetValue(entryname, Color.Empty));
					}
					catch
					{
						color = Color.Empty;
					}

					if (color.IsEmpty)
						break;

					if (i < recentcoloritems.Count)
					{
						ci = recentcoloritems[i];
						ci.BackColor = color;
						if (ToolTipProvider == null)
							toolTip.SetToolTip(ci, String.Format("{0}", GetRecentColorToolTip(ci.BackColor)));
						else
							ci.SetToolTip(String.Format("{0}", GetRecentColorToolTip(ci.BackColor)));

						ci.Top = top;
						ci.Invalidate();
						left += 12;
					}
					else
					{
						ci = new ColorItem(color, left, top);
						ci.MouseMove += new MouseEventHandler(ci_MouseMove);
						ci.Click += new EventHandler(ci_Click);
						ci.Parent = this;
						if (ToolTipProvider == null)
							toolTip.SetToolTip(ci, String.Format("{0}", GetRecentColorToolTip(ci.BackColor)));
						else
							ci.SetToolTip(String.Format("{0}", GetRecentColorToolTip(ci.BackColor)));

						ci.Left = left;
						left += 12;
						recentcoloritems.Add(ci);
					}
				}
				key.Close();
			}
		}

		/// <summary>
		/// Builds "name hex" for the built-in ToolTip or "name|hex" for a provider, e.g. "Recent
		/// Color #FF8000" when no palette entry matches.
		/// </summary>
		string GetRecentColorToolTip(Color color)
		{
			string tipheader = String.Empty;
			if (color == Color.Transparent)
				return "Transparent";

			// Matches on RGB only, ignoring alpha, against each PhotoShopPalette value; the first
			// match's Description attribute becomes the header.
			foreach (int val in Enum.GetValues(typeof(PhotoShopPalette)))
			{
				Color c = Color.FromArgb(val);
				if (c.R == color.R & c.B == color.B & c.G == color.G)
				{
					tipheader = GetDescription((PhotoShopPalette)val);
					break;
				}
			}

			string hex = String.Format("#{0}{1}{2}", IntToHex(color.R), IntToHex(color.G), IntToHex(color.B));
			if (tipheader.Length == 0)
				tipheader = "Recent Color";
			if (ToolTipProvider == null)
				return String.Format("{0} {1}", tipheader, hex);
			else
				return String.Format("{0}|{1}", tipheader, hex);
		}

		/// <summary>
		/// Returns the index of the first recent item with equal R, G and B, ignoring alpha, or -1.
		/// </summary>
		int FindRecentColorItemByColor(Color color)
		{
			for (int i = 0; i < recentcoloritems.Count; i++)
			{
				Color c = (Color)recentcoloritems.ColorItemColor(i);

				if (c.R == color.R & recentcoloritems.ColorItemColor(i).B == color.B & recentcoloritems.ColorItemColor(i).G == color.G)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Transparent is never recorded. An RGB duplicate is removed so the color moves to the
		/// front instead of appearing twice.
		/// </summary>
		void AddRecentColor(Color color)
		{
			if (Color.Transparent == color) return;
			string entryname;
			RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
			if (key != null)
			{
				int index = FindRecentColorItemByColor(color);
				if (index != -1)
				{
					recentcoloritems[index].Dispose();
					recentcoloritems.RemoveAt(index);
				}
				recentcoloritems.Insert(0, color);
				// Only the first 16 items are written, so older colors beyond that are no longer
				// stored in the registry.
				for (int i = 0; i < Math.Min(recentcoloritems.Count, 16); i++)
				{
					if (i < 10)
						entryname = "Color0" + i.ToString();
					else
						entryname = colorregentry + i.ToString();
					key.SetValue(entryname, recentcoloritems.ColorItemColor(i).ToArgb());
				}
				key.Close();
			}
			// The row is rebuilt from what was just written, so the registry decides what is
			// shown.
			LoadRecentColors(recenttop);
		}

		static void HideColorItems(ColorItemCollection collection)
		{
			for (int i = collection.Count - 1; i >= 0; i--)
			{
				collection[i].Parent = null;
			}
		}
		/// <summary>
		/// Also clears the current selection, since the selected item may have been disposed.
		/// </summary>
		void ClearColorItems(ColorItemCollection collection)
		{
			for (int i = collection.Count - 1; i >= 0; i--)
			{
				collection[i].Dispose();
			}
			collection.Clear();
			selectedcoloritem = null;
		}
		/// <summary>
		/// Returns the Y for the recent row. On the first call it builds the palette in 12-pixel
		/// cells, 16 per row. For example, 48 swatches fill rows at 13, 25 and 37; top becomes 49
		/// after the 48th, and 66 is returned. Later calls only re-parent the existing swatches and
		/// return the current recenttop.
		/// </summary>
		int CreateColors()
		{
			int left = ColorsStartingPoint.X;
			int colorcount = 0;
			int top = ColorsStartingPoint.Y;
			ColorItem ci = null;
			if (standardcolors.Count == 0)
			{
				foreach (PhotoShopColor psc in PhotoShopPallette.Colors)
				{
					// Skips the palette entry whose value is 1118481 when transparent is hidden.
					if (hidetransparent & psc.Color == 1118481)
						continue;

					Color color = IntToColor(psc.Color);
					ci = new ColorItem(color, left, top);
					standardcolors.Add(ci);
					ci.MouseMove += new MouseEventHandler(ci_MouseMove);
					ci.Click += new EventHandler(ci_Click);
					ci.Parent = this;
					string hex = String.Format("#{0}{1}{2}", IntToHex(color.R), IntToHex(color.G), IntToHex(color.B));
					if (ToolTipProvider == null)
						toolTip.SetToolTip(ci, String.Format("{0} {1}", psc.Description, hex));
					else
						ci.SetToolTip(String.Format("{0}|{1}", psc.Description, hex));
					left += 12;
					// True after every 16th swatch (indexes 15, 31 and so on), which starts a new
					// row.
					if (colorcount > 0 && (colorcount + 1) % 16 == 0)
					{
						top += 12;
						left = ColorsStartingPoint.X;
					}
					colorcount++;
				}
				// When transparent is shown, the last swatch created is the one flagged
				// transparent.
				if (!hidetransparent)
				{
					ci.Transparent = true;
					if (ToolTipProvider == null)
						toolTip.SetToolTip(ci, String.Format("{0}", "Transparent"));
					else
						ci.SetToolTip(String.Format("{0}", "Transparent"));
				}
				return top + 17;
			}
			else
			{
				for (int i = 0; i < standardcolors.Count; i++)
				{
					standardcolors[i].Parent = this;
				}
				return recenttop;
			}
		}

		Point ColorsStartingPoint
		{
			get { return new Point(13, 13); }
		}

		/// <summary>
		/// Pads to two uppercase digits, e.g. 10 gives "0A" and 255 gives "FF".
		/// </summary>
		static string IntToHex(int number)
		{
			string temp = string.Format("{0:x}", number);
			if (temp.Length == 1)
				temp = "0" + temp;
			return temp.ToUpper();
		}

		static int HexToInt(string hexString)
		{
			return Int32.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
		}

		/// <summary>
		/// Formats the value as at least six lowercase hex digits with a "0x" prefix, e.g. 0xFF8000
		/// gives "0xff8000", then parses it.
		/// </summary>
		static Color IntToColor(int val)
		{
			string temp = String.Format("0x{0:x6}", val);
			return HexStringToColor(temp);
		}

		/// <summary>
		/// Expects a two-character prefix followed by RRGGBB. Each channel is read only when the
		/// string is long enough, and blue only when the length is exactly 8. "0xFF8000" gives
		/// 255,128,0 and "0xFF80" gives 255,128,0. Alpha is always 255. Non-hex digits make
		/// Int32.Parse throw FormatException.
		/// </summary>
		public static Color HexStringToColor(string val)
		{
			int R = 0, G = 0, B = 0;
			const int A = 255;

			string subS = String.Empty;
			if (val.Length >= 4)
			{
				subS = val.Substring(2, 2);
				R = Convert.ToInt32(HexToInt(subS));
			}

			if (val.Length >= 6)
			{
				subS = val.Substring(4, 2);
				G = Convert.ToInt32(HexToInt(subS));
			}

			if (val.Length == 8)
			{
				subS = val.Substring(6, 2);
				B = Convert.ToInt32(HexToInt(subS));
			}

			return Color.FromArgb(A, R, G, B);
		}

		/// <summary>
		/// Falls back to the enum name when the field has no Description attribute.
		/// </summary>
		public static string GetDescription(Enum value)
		{
			// Get the Description attribute value for the enum value
			FieldInfo fi = value.GetType().GetField(value.ToString());
			DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes.Length > 0) return attributes[0].Description;
			else return value.ToString();
		}

		/// <summary>
		/// Keeps the button state and the magnifier's hook form in step; does nothing to the
		/// magnifier before one has been created.
		/// </summary>
		void UpdateDropper(bool isdown)
		{
			dropperbutton.Down = isdown;
			if (mitem != null)
			{
				if (isdown)
				{
					mitem.ShowHookForm();
				}
				else
					mitem.HideHookForm();
			}
		}

		/// <summary>
		/// Releases the dropper before closing, so the hook form is not left active.
		/// </summary>
		void HideWindow()
		{
			UpdateDropper(false);
			morecolorsbutton.Enabled = true;
			ClosePopup();
		}

		/// <summary>
		/// Created lazily once and reused. It spans the area above the text box, ending 21 pixels
		/// above it, and stays hidden until the hook form is entered.
		/// </summary>
		void CreateMagnifier()
		{
			if (mitem != null)
				return;

			mitem = new MagnifierItem(this);
			mitem.Visible = false;
			mitem.Top = 4;
			mitem.Left = 4;
			mitem.Width = Width - 13;
			mitem.Height = colorvaluetextBox.Top - mitem.Top - 21;
			mitem.Parent = this;
			mitem.BringToFront();
			mitem.OnColorSelected += new ColorEventHandler(mitem_OnColorSelected);
			mitem.OnUpdateColor += new ColorEventHandler(mitem_OnUpdateColor);
			mitem.OnEnterHookForm += new System.EventHandler(this.mitem_OnEnterHookForm);
			mitem.OnLeaveHookForm += new System.EventHandler(this.mitem_OnLeaveHookForm);
		}

		#endregion

		#region UI Events
		/// <summary>
		/// Hovering previews the swatch in the preview button, using the slider's alpha only while
		/// the slider is visible.
		/// </summary>
		void ci_MouseMove(object sender, MouseEventArgs e)
		{
			if (sender is ColorItem)
			{
				Color c = ((ColorItem)sender).BackColor;
				if (opacitytrackBar.Visible == true)
					dualcolorbutton.DualColor = Color.FromArgb(opacitytrackBar.Value, c.R, c.G, c.B);
				else
					dualcolorbutton.DualColor = Color.FromArgb(c.R, c.G, c.B);
			}
		}

		void ci_Click(object sender, EventArgs e)
		{
			if (sender is ColorItem)
			{
				Color c = ((ColorItem)sender).BackColor;
				// A transparent swatch sets opacity to 0 when the slider is shown; otherwise the
				// slider takes the swatch's alpha. SelectedColor itself is always opaque.
				if (c == Color.Transparent && ShowOpacity)
					opacitytrackBar.Value = 0;
				else
					opacitytrackBar.Value = c.A;
				SelectedColor = Color.FromArgb(c.R, c.G, c.B);
				selectedcoloritem = sender as ColorItem;
				HideWindow();
			}
			else
				selectedcoloritem = null;
		}

		void ci_MouseUp(object sender, MouseEventArgs e)
		{
			if (sender is ColorItem)
			{
				SelectedColor = ((ColorItem)sender).BackColor;
				HideWindow();
			}
		}

		void dualcolorbutton_Click(object sender, EventArgs e)
		{
			SelectedColor = dualcolorbutton.DualColor;
			HideWindow();
		}

		/// <summary>
		/// The magnifier follows the button's Down state after the click.
		/// </summary>
		void dropperbutton_Click(object sender, EventArgs e)
		{
			CreateMagnifier();
			if (dropperbutton.Down)
				mitem.ShowHookForm();
			else
				mitem.HideHookForm();
		}

		void mitem_OnUpdateColor(object sender, ColorPickerEventArgs e)
		{
			if (mitem != null)
			{
				dualcolorbutton.DualColor = e.Color;
			}
		}

		/// <summary>
		/// Commits whatever the preview button currently shows, then closes even when no magnifier
		/// exists.
		/// </summary>
		void mitem_OnColorSelected(object sender, ColorPickerEventArgs e)
		{
			if (mitem != null)
			{
				SelectedColor = dualcolorbutton.DualColor;
			}
			HideWindow();
		}

		void morecolorsbutton_Click(object sender, EventArgs e)
		{
			// The dropper is released before the modal dialog opens. The button is released
			// whether or not the dialog returns OK.
			UpdateDropper(false);
			using (ColorDialog o = new ColorDialog())
			{
				o.Color = SelectedColor;
				o.FullOpen = true;
				if (o.ShowDialog() == DialogResult.OK)
				{
					selectedcoloritem = null;
					SelectedColor = o.Color;
					HideWindow();
				}
				morecolorsbutton.Down = false;
			}
		}

		void colorvaluetextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Shift with any key is always rejected. Ctrl+V and Ctrl+Z pass through. Otherwise
			// only top-row digits (48 to 57), keypad digits (96 to 105), A to F (65 to 70) and
			// editing and navigation keys are allowed.
			isinvalidkey = false;
			if (e.Modifiers == Keys.Shift)
			{
				e.Handled = true;
				isinvalidkey = true;
				return;
			}
			if (e.KeyCode == Keys.V & e.Control || e.KeyCode == Keys.Z & e.Control)
				return;

			if (((int)e.KeyCode < 48 || (int)e.KeyCode > 57)
				&& ((int)e.KeyCode < 96 || (int)e.KeyCode > 105)
				&& ((int)e.KeyCode < 65 || (int)e.KeyCode > 70)
				&& e.KeyCode != Keys.Back
				&& e.KeyCode != Keys.Return
				&& e.KeyCode != Keys.Left
				&& e.KeyCode != Keys.Right
				&& e.KeyCode != Keys.Tab
				&& e.KeyCode != Keys.Home
				&& e.KeyCode != Keys.End
				&& e.KeyCode != Keys.Delete)
				isinvalidkey = true;
		}

		void colorvaluetextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter parses the text as hex. A FormatException leaves the popup open; success
			// commits the color and closes.
			if (isinvalidkey)
			{
				e.Handled = true;
				return;
			}
			if (e.KeyChar == '\r')
			{
				try
				{
					SelectedColor = HexStringToColor("0x" + colorvaluetextBox.Text);
				}
				catch (FormatException)
				{
					return;
				}
				HideWindow();
			}
		}

		void ColorPickerUI_MouseMove(object sender, MouseEventArgs e)
		{
			if (opacitytrackBar.Visible == true)
				dualcolorbutton.DualColor = Color.FromArgb(opacitytrackBar.Value, dualcolorbutton.BlockColor.R, dualcolorbutton.BlockColor.G, dualcolorbutton.BlockColor.B);
			else
				dualcolorbutton.DualColor = Color.FromArgb(dualcolorbutton.BlockColor.R, dualcolorbutton.BlockColor.G, dualcolorbutton.BlockColor.B);
		}
		void ColorPickerUI_VisibleChanged(object sender, EventArgs e)
		{
		}

		void CheckHash()
		{
			if (colorvaluetextBox.Text.Length > 0)
			{
				if (colorvaluetextBox.Text[0].ToString() != "#")
					colorvaluetextBox.Text = "#" + colorvaluetextBox.Text;
			}
			else
				colorvaluetextBox.Text = "#";
		}

		/// <summary>
		/// Returns true for an empty string, since the loop does not run.
		/// </summary>
		static bool CheckInvalidChars(string val)
		{
			string[] invalids = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "a", "b", "c", "d", "e", "f" };
			bool legal = false;
			for (int j = 0; j < val.Length; j++)
			{
				for (int i = 0; i < invalids.Length; i++)
				{
					if (val[j].ToString() == invalids[i].ToString())
					{
						legal = true;
						break;
					}
				}
				if (!legal)
					return false;
			}
			return true;
		}

		void colorvaluetextBox_TextChanged(object sender, EventArgs e)
		{
			// The text is prefixed with "0x" and parsed as the preview color. Unparsable text
			// leaves the preview unchanged.
			string temp = String.Format("0x{0:x6}", colorvaluetextBox.Text);
			try
			{
				dualcolorbutton.DualColor = HexStringToColor(temp);
			}
			catch (FormatException)
			{
				return;
			}
			// The slider's alpha is applied only while it is visible.
			if (opacitytrackBar.Visible == true)
				dualcolorbutton.DualColor = Color.FromArgb(opacitytrackBar.Value, dualcolorbutton.DualColor);
		}

		void opacitytrackBar_ValueChanged(object sender, EventArgs e)
		{
			// Previews the committed BlockColor's RGB at the new alpha; the tooltip shows the raw
			// 0 to 255 value.
			dualcolorbutton.DualColor = Color.FromArgb(opacitytrackBar.Value, dualcolorbutton.BlockColor.R, dualcolorbutton.BlockColor.G, dualcolorbutton.BlockColor.B);
			if (ToolTipProvider == null)
				toolTip.SetToolTip(opacitytrackBar,opacitytrackBar.Value.ToString());
			else
				ToolTipProvider.SetToolTip(opacitytrackBar, opacitytrackBar.Value.ToString(), false);
		}

		void mitem_OnEnterHookForm(object sender, EventArgs e)
		{
			if (mitem != null)
			{
				mitem.Visible = true;
				mitem.BringToFront();
			}
		}

		void mitem_OnLeaveHookForm(object sender, EventArgs e)
		{
			if (mitem != null)
				mitem.Visible = false;
		}
		#endregion
		/// <summary>
		/// Layout chain: palette, recent row, then the hex row 14 pixels below the recent row. The
		/// dropper is right-aligned 19 pixels from the edge, the preview button fills the gap with
		/// 2-pixel margins, and the opacity row sits 5 pixels under the dropper.
		/// </summary>
		void InitDialog()
		{
			opacitylabel.Visible = ShowOpacity;
			opacitytrackBar.Visible = ShowOpacity;
			recenttop = CreateColors();
			LoadRecentColors(recenttop);
			hashlabel.Top = recenttop + 14;
			hashlabel.Left = ColorsStartingPoint.X - 2;
			colorvaluetextBox.Location = new System.Drawing.Point(hashlabel.Left + hashlabel.Width, hashlabel.Top);
			dualcolorbutton.Location = new Point(colorvaluetextBox.Left + colorvaluetextBox.Width + 2, hashlabel.Top);
			dropperbutton.Location = new Point(this.Width - 19 - dropperbutton.Width, hashlabel.Top);
			dualcolorbutton.Width = dropperbutton.Left - dualcolorbutton.Left - 2;

			opacitylabel.Top = dropperbutton.Top + dropperbutton.Height + 5;
			opacitylabel.Left = hashlabel.Left;
			opacitytrackBar.Left = opacitylabel.Left + opacitylabel.Width + 3;
			opacitytrackBar.Width = dropperbutton.Left + dropperbutton.Width - opacitytrackBar.Left + 8;
			opacitytrackBar.Top = opacitylabel.Top - 3;
			UpdateSize();
			Invalidate();
			SetToolTips();
		}
	}
}
