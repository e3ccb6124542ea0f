using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Tab control displayed when the specified control is a picture.
	/// </summary>
	[ToolboxItem(false)]
	public class SampleTab : BaseTab
	{
		/// <summary>
		/// Stores the View Sample picture box contorl.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxViewSample;
		/// <summary>
		/// Stores the View Sample link control.
		/// </summary>
		private System.Windows.Forms.LinkLabel linkLabelViewSample;
		/// <summary>
		/// Stores the sample picture box contorl.
		/// </summary>
		protected System.Windows.Forms.PictureBox pictureBoxSample;
		/// <summary>
		/// Stores the rich text box used to render the caption.
		/// </summary>
		private Zaldaren.Windows.Forms.Spelling.RichTextBoxEx richTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Private constructor used by the forms designer.
		/// </summary>
		private SampleTab()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initialize a new instance of the SampleTab class.
		/// </summary>
		/// <param name="tab">An object implementing ITab that defines the view port.</param>
		/// <param name="image">The sample picture.</param>
		/// <param name="rtf">The rich text caption.</param>
		public SampleTab(ITab tab, Image image, string rtf) : base(tab)
		{
			InitializeComponent();
			// set the sample image
			if(image != null)
				pictureBoxSample.Image = image;	
			// Only the caption text is kept here; it is rendered into a bitmap on the first paint,
			// so a later change to this field is not picked up while the cached bitmap exists.
			this.rtf = rtf;
			// hide the rich text box
			richTextBox.Visible = false;
		}
		/// <summary>
		/// Stores the handler for the ViewSample event.
		/// </summary>
		private EventHandler viewSampleHandler;
		/// <summary>
		/// Raised when the View Sample pictue box or link label is selected.
		/// </summary>
		public event EventHandler ViewSample
		{
			// Explicit accessors keep the handler in a private field so that View can check it for
			// null and invoke it directly.
			add{viewSampleHandler =(EventHandler)Delegate.Combine(viewSampleHandler, value);}
			remove{viewSampleHandler =(EventHandler)Delegate.Remove(viewSampleHandler, value);}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
					components = null;
				}
				// The caption bitmap is created lazily by the paint handler and owned by this
				// control, so it may still be null here.
				if(bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SampleTab));
			this.pictureBoxViewSample = new System.Windows.Forms.PictureBox();
			this.linkLabelViewSample = new System.Windows.Forms.LinkLabel();
			this.pictureBoxSample = new System.Windows.Forms.PictureBox();
			this.richTextBox = new Zaldaren.Windows.Forms.Spelling.RichTextBoxEx();
			this.SuspendLayout();
			// 
			// pictureBoxViewSample
			// 
			this.pictureBoxViewSample.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxViewSample.Image")));
			this.pictureBoxViewSample.Location = new System.Drawing.Point(281, 402);
			this.pictureBoxViewSample.Name = "pictureBoxViewSample";
			this.pictureBoxViewSample.Size = new System.Drawing.Size(16, 13);
			this.pictureBoxViewSample.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxViewSample.TabIndex = 0;
			this.pictureBoxViewSample.TabStop = false;
			this.pictureBoxViewSample.Click += new System.EventHandler(this.pictureBoxViewSample_Click);
			// 
			// linkLabelViewSample
			// 
			this.linkLabelViewSample.ActiveLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
			this.linkLabelViewSample.AutoSize = true;
			this.linkLabelViewSample.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelViewSample.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabelViewSample.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
			this.linkLabelViewSample.Location = new System.Drawing.Point(299, 401);
			this.linkLabelViewSample.Name = "linkLabelViewSample";
			this.linkLabelViewSample.Size = new System.Drawing.Size(88, 19);
			this.linkLabelViewSample.TabIndex = 1;
			this.linkLabelViewSample.TabStop = true;
			this.linkLabelViewSample.Text = "View Sample";
			this.linkLabelViewSample.VisitedLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
			this.linkLabelViewSample.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewSample_LinkClicked);
			// 
			// pictureBoxSample
			// 
			this.pictureBoxSample.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSample.Image")));
			this.pictureBoxSample.Location = new System.Drawing.Point(22, 14);
			this.pictureBoxSample.Name = "pictureBoxSample";
			this.pictureBoxSample.Size = new System.Drawing.Size(339, 254);
			this.pictureBoxSample.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxSample.TabIndex = 2;
			this.pictureBoxSample.TabStop = false;
			// 
			// richTextBox
			// 
			this.richTextBox.AcceptsTab = true;
			this.richTextBox.AutoWordSelection = true;
			this.richTextBox.BackColor = System.Drawing.Color.White;
			this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox.HideSelection = false;
			this.richTextBox.Location = new System.Drawing.Point(24, 277);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.richTextBox.ScrollPos = 0;
			this.richTextBox.SelectionUnderlineColor = Zaldaren.Runtime.InteropServices.UnderlineColor.CFU_UNDERLINENONE;
			this.richTextBox.SelectionUnderlined = false;
			this.richTextBox.SelectionUnderlineStyle = Zaldaren.Runtime.InteropServices.UnderlineStyle.CFM_UNDERLINE;
			this.richTextBox.Size = new System.Drawing.Size(336, 147);
			this.richTextBox.SpellChecker = null;
			this.richTextBox.TabIndex = 3;
			this.richTextBox.Text = "";
			this.richTextBox.UndoLength = 100;
			this.richTextBox.Visible = false;
			// 
			// SampleTab
			// 
			this.Controls.Add(this.richTextBox);
			this.Controls.Add(this.pictureBoxSample);
			this.Controls.Add(this.linkLabelViewSample);
			this.Controls.Add(this.pictureBoxViewSample);
			this.Name = "SampleTab";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SampleTab_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		#region Control event handlers
		/// <summary>
		/// Raises the ViewSample event.
		/// </summary>
		private void linkLabelViewSample_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			View();
		}
		/// <summary>
		/// Raises the ViewSample event.
		/// </summary>
		private void pictureBoxViewSample_Click(object sender, System.EventArgs e)
		{
			View();
		}
		/// <summary>
		/// Raises the ViewSample event.
		/// </summary>
		protected virtual void View()
		{
			// With no subscribers the link and icon clicks do nothing.
			if(viewSampleHandler != null)
				viewSampleHandler(this, EventArgs.Empty);			
		}
		#endregion
		#region SampleTab custom painting
		/// <summary>
		/// Stores the cached bitmap that the rtf text gets written to.
		/// </summary>
		private Bitmap bitmap;
		/// <summary>
		/// Stores the rich text to be displayed with the search term highlighted.
		/// </summary>
		protected string rtf = string.Empty;
		/// <summary>
		/// Custom drawing for the SampleTab control that computes the rtf text bounds and draws the highlighted search
		/// term.
		/// </summary>
		private void SampleTab_Paint(object sender, PaintEventArgs e)
		{
			// if there is rtf text display set
			if(!String.IsNullOrEmpty(rtf))
			{
				// check for cached bitmap
				if(bitmap == null)
				{
					// load the rtf
					richTextBox.Rtf = rtf;
					// get the size of the client rectangle
					int width = richTextBox.Width;
					// The box is hidden and only used as a renderer: its size fixes the printed
					// area, and its Bounds are where the bitmap is drawn.
					int height = richTextBox.Height;
					// The bitmap is enlarged by the part of the ratio below one; for example, a
					// ratio of 0.75 on a width of 336 gives 336 + 84 = 420 pixels, and a ratio of
					// 1 leaves the size unchanged.
					float multiplier = Fonts.ScaleRatio(96);
					// create the in memory bitmap
					bitmap = new Bitmap(
						(int)((float)width + (float)width * (1.0f - multiplier)), 
						(int)((float)height + (float)height * (1.0f - multiplier)), 
						PixelFormat.Format32bppPArgb);
					// create the off screen graphics
					using(Graphics g = Graphics.FromImage(bitmap))
					{
						// compute the rectangle
						Rectangle rect = new Rectangle(0, 0, width, height);
						// print the rich text
						richTextBox.Print(g, rect);
					}
				}
				// draw the bitmap using a transparent background
				using(ImageAttributes ia = new ImageAttributes())
				{
					// create a new color map table
					ColorMap[] cm = new ColorMap[1];
					// Pure white pixels in the printed caption become transparent so the tab
					// background shows through; white glyph pixels in the caption would vanish
					// too.
					cm[0] = new ColorMap();
					// the old color white
					cm[0].OldColor = Color.White;
					// the new color transpareant
					cm[0].NewColor = Color.Transparent;
					// set up the remap table
					ia.SetRemapTable(cm);
					// set anti alias
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// draw the image
					e.Graphics.DrawImage(bitmap, richTextBox.Bounds, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, ia);
				}
			}
		}
		
		#endregion

		#region SampleTab Visual Properties
		/// <summary>
		/// Gets or sets if View Sample link and image are visible or not.
		/// </summary>
		public bool SampleLinkVisible
		{
			get
			{
				return linkLabelViewSample.Visible;				
			}
			set
			{
				// change visibility
				linkLabelViewSample.Visible = 
					pictureBoxViewSample.Visible = value;
			}
		}
		/// <summary>
		/// Gets or sets the bounds of the rich text caption label.
		/// </summary>
		protected virtual Rectangle RtfRect
		{
			get
			{
				// return the label rect
				return richTextBox.Bounds;
			}
			set
			{
				// change the label location
				richTextBox.Location = new Point(value.X, value.Y);
				// change the label size
				richTextBox.Size = new Size(value.Width, value.Height);
			}
		}
		/// <summary>
		/// Gets or sets the bounds of the sample picture.
		/// </summary>
		protected virtual Rectangle PictureBoxSampleRect
		{
			get
			{
				return pictureBoxSample.Bounds;
			}
			set
			{
				// change the image location
				pictureBoxSample.Location = new Point(value.X, value.Y);
				// change the image size
				pictureBoxSample.Size = new Size(value.Width, value.Height);
			}
		}
		/// <summary>
		/// Gets or sets the rectangle of the view sample link.
		/// </summary>
		protected virtual Rectangle LinkLabelViewSampleRect
		{
			get
			{
				// return the rect
				return linkLabelViewSample.Bounds;
			}
			set
			{
				// change the location
				linkLabelViewSample.Location = new Point(value.X, value.Y);
				// change the size
				linkLabelViewSample.Size = new Size(value.Width, value.Height);
				// change the picture box location
				pictureBoxViewSample.Location = new Point(value.X - 18, value.Y + 1);
			}
		}
		/// <summary>
		/// Gets or sets the text in the view sample link label.
		/// </summary>
		protected virtual string LinkLabelViewSampleText
		{
			get
			{
				// return the text
				return linkLabelViewSample.Text;
			}
			set
			{
				// set the text in the control
				linkLabelViewSample.Text = value;
			}
		}		
        #endregion
    }
}
