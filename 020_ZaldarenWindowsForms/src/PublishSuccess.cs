/*
 * Shows a fixed-size modal dialog after a publish finishes. The dialog has a painted left panel
 * with a check mark, a header and caller-supplied text, and a right panel holding a view button
 * and one ActionButton per publish action. Show builds the dialog, fills in its text, folder and
 * files, centres it in a given rectangle and runs it modally. The constructor lays out the action
 * buttons before OnLoad centres the right-panel controls, so centring uses the final panel width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using Zaldaren;
using Zaldaren.Text;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;

namespace Zaldaren.Windows.Forms
{
	public class PublishSuccess : BaseForm
	{
		/// <summary>
		/// Loaded once when the type initialises and shared by every ActionButton's OnPaint.
		/// </summary>
		static internal Bitmap buttonhover = (Bitmap)Zaldaren.Resources.Resources.GetSharedImage("ButtonHover.png");
		static internal Bitmap buttondown = (Bitmap)Zaldaren.Resources.Resources.GetSharedImage("ButtonDown.png");

		private ZaldarenButton buttonClose;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by Show after construction; ActionButton.OnClick hands this array to its action.
		/// </summary>
		internal string[] files;
		internal string folder = String.Empty;
		private string successtext = String.Empty;
		/// <summary>
		/// The right panel starts at x 232; UpdateControls centres controls within its 255-pixel
		/// width.
		/// </summary>
		private int rightpanelwidth = 255;
		private int leftpanelwidth = 232;

		private IPublishTargets targets;
		private ActionCollection actions;
		private System.Windows.Forms.Panel panelActions;
		private Zaldaren.Windows.Forms.LearnMoreLabel learnMoreLabel;
		private System.Windows.Forms.Label labelQuestion;
		private ZaldarenButton buttonView;

		private PublishSuccess()
		{
			InitializeComponent();
			Icon = ZaldarenApplication.Icon;
			Zaldaren.Media.SystemSounds.Asterisk.Play();
		}

		private PublishSuccess( IPublishTargets targets, ActionCollection actions ) : this()
		{
			this.targets = targets;
			this.actions = actions;
			// Runs in the constructor so panelActions already has its final width when OnLoad
			// calls UpdateControls.
			LoadActions();
		}

		public static bool Show( Form parent, IPublishTargets targets, ActionCollection actions, string helpTopic, string successText, string buttonText, string folder, string[] files, Rectangle displayRect )
		{
			using (PublishSuccess publishDialog = new PublishSuccess(targets, actions))
			{
				publishDialog.HelpTopic = helpTopic;
				publishDialog.buttonView.Text = buttonText;
				publishDialog.successtext = successText;
				publishDialog.folder	= folder;
				publishDialog.files		= files;
				// center location within display rect
				publishDialog.SetBounds( displayRect.Left + (displayRect.Width-publishDialog.Width) / 2, 
										 displayRect.Top + (displayRect.Height-publishDialog.Height) / 2,
										 0, 0, BoundsSpecified.Location);
				publishDialog.HelpIndex = 30;

				// SetBounds only moves the form, and the location sticks because
				// InitializeComponent sets StartPosition to Manual; a 1024x768 display rect and a
				// 488x327 form give 268, 220 after integer division. The result is true only for
				// OK, and the Close button returns Cancel.
				return (publishDialog.ShowDialog(parent) == DialogResult.OK); 
			}
		}

		protected override void OnHandleCreated( EventArgs e )
		{	
			base.OnHandleCreated (e);
			// Skin_Paint draws on the skin's Paint event once a handle exists.
			base.Skin.Paint += new PaintEventHandler(Skin_Paint);
		}
		
		#region Public Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			UpdateControls();
		}
		#endregion

		#region Private Properties

		private int RightPanelWidth
		{
			get { return rightpanelwidth; }
		}
		
		private int LeftPanelWidth
		{
			get { return leftpanelwidth; }
		}
		
		#endregion

		#region Painting

		/// <summary>
		/// Despite its name, left is a vertical position. The check mark is drawn at x 47, y 80,
		/// and the header sits to its right, centred vertically in a box of the image's height. The
		/// success text starts 10 pixels below the image.
		/// </summary>
		private void Skin_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int left = 80;
			string text;
			int height = 0;

			// Image
			using (Image image = Zaldaren.Resources.Resources.GetImage("CheckMark.png"))
			{
				g.DrawImage(image, 47, left, image.Width, image.Height);
				height = image.Height;
			}

			//
			// Header
			//
			text = "Congratulations!";
			Rectangle labelRect = new Rectangle(75, left, LeftPanelWidth-75, height);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.Alignment	= StringAlignment.Near;
				using (Font font = new Font("Tahoma", 8F, FontStyle.Bold, GraphicsUnit.Point))
				{
					g.DrawString(text, font, Brushes.Black, labelRect, format);
				}

				//
				// Success Text
				//
				left += (height + 10);
				
				text = successtext;
				// Spans x 16 to 216 and runs to the bottom of the form, with each line centred.
				RectangleF textRect = new RectangleF( 16, left, LeftPanelWidth-32, this.Height-left );
				format.LineAlignment = StringAlignment.Near;
				format.Alignment = StringAlignment.Center;
				using (Font font = new Font("Tahoma", 8F))
				{
					g.DrawString(text, font, Brushes.Black, textRect, format );
				}
			}

			//
			// Divider
			//
			using (Bitmap bmp = (Bitmap)Zaldaren.Resources.Resources.GetImage("VerticalDivider.png"))
			{
				g.DrawImage(bmp, LeftPanelWidth-1, 0, bmp.Width, bmp.Height);  
			}

			//
			// Status Bar
			//
			int statusHeight = 37;
			// With the 295-pixel client height this starts at y 258; a grey line with a white line
			// beneath marks its top edge.
			Rectangle bottomRect = new Rectangle(0, this.ClientSize.Height-statusHeight, this.ClientSize.Width, statusHeight);
			using (Pen pen = new Pen(Color.FromArgb(145,153,161)))
			{
				g.DrawLine(pen, bottomRect.Left, bottomRect.Top, bottomRect.Right, bottomRect.Top );
			}
			g.DrawLine(Pens.White, bottomRect.Left, bottomRect.Top+1, bottomRect.Right, bottomRect.Top+1 );		
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PublishSuccess));
			this.buttonClose = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.learnMoreLabel = new Zaldaren.Windows.Forms.LearnMoreLabel();
			this.labelQuestion = new System.Windows.Forms.Label();
			this.panelActions = new System.Windows.Forms.Panel();
			this.buttonView = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.BackColor = System.Drawing.Color.White;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonClose.Location = new System.Drawing.Point(411, 267);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(63, 24);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "&Close";
			// 
			// learnMoreLabel
			// 
			this.learnMoreLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.learnMoreLabel.AutoSize = true;
			this.learnMoreLabel.BackColor = System.Drawing.Color.Transparent;
			this.learnMoreLabel.Command = null;
			this.learnMoreLabel.Image = ((System.Drawing.Image)(resources.GetObject("learnMoreLabel.Image")));
			this.learnMoreLabel.LeftMargin = 23;
			this.learnMoreLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.learnMoreLabel.Location = new System.Drawing.Point(13, 267);
			this.learnMoreLabel.Name = "learnMoreLabel";
			this.learnMoreLabel.Size = new System.Drawing.Size(176, 24);
			this.learnMoreLabel.TabIndex = 3;
			this.learnMoreLabel.Text = "Learn more about publishing";
			// 
			// labelQuestion
			// 
			this.labelQuestion.AutoSize = true;
			this.labelQuestion.BackColor = System.Drawing.Color.Transparent;
			this.labelQuestion.Location = new System.Drawing.Point(268, 75);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(165, 17);
			this.labelQuestion.TabIndex = 0;
			this.labelQuestion.Text = "What would you like to do now?";
			this.labelQuestion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panelActions
			// 
			this.panelActions.BackColor = System.Drawing.Color.Transparent;
			this.panelActions.Location = new System.Drawing.Point(221, 170);
			this.panelActions.Name = "panelActions";
			this.panelActions.Size = new System.Drawing.Size(251, 51);
			this.panelActions.TabIndex = 2;
			this.panelActions.TabStop = true;
			// 
			// buttonView
			// 
			this.buttonView.BackColor = System.Drawing.Color.Transparent;
			this.buttonView.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonView.Image = ((System.Drawing.Image)(resources.GetObject("buttonView.Image")));
			this.buttonView.ImageSpacer = 6;
			this.buttonView.Location = new System.Drawing.Point(268, 96);
			this.buttonView.Name = "buttonView";
			this.buttonView.Size = new System.Drawing.Size(174, 39);
			this.buttonView.TabIndex = 1;
			this.buttonView.Text = "View Presentation";
			this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// PublishSuccess
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(482, 295);
			this.Controls.Add(this.buttonView);
			this.Controls.Add(this.panelActions);
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.learnMoreLabel);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(488, 327);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(488, 327);
			this.Name = "PublishSuccess";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Publish Successful";
			this.ResumeLayout(false);

		}

		#endregion

		private void UpdateControls()
		{
			// For buttonView, 232 + (255 - 174) / 2 = 272; labelQuestion sits a further 2 pixels
			// left.
			buttonView.Left = LeftPanelWidth + (RightPanelWidth-buttonView.Width)/2;
			labelQuestion.Left = LeftPanelWidth + (RightPanelWidth-labelQuestion.Width)/2 - 2;
			panelActions.Left = LeftPanelWidth + (RightPanelWidth-panelActions.Width)/2;
		}

		private void LoadActions()
		{
			int count = actions.Count;
			// Buttons are 40 pixels wide with 10-pixel gaps, so three actions give 3*40 + 2*10 =
			// 140; left then advances 50 per button.
			int width = (count*40) + ((count-1)*10);
			panelActions.Width = width;
			panelActions.Height = 66;

			int left = 0;
			foreach (IPublishAction action in actions)
			{
				ActionButton button = new ActionButton(action, this);
				// The panel height of 66 overrides the 51 set in the ActionButton constructor.
				button.SetBounds( left, 0, 40, panelActions.Height, BoundsSpecified.All );
				panelActions.Controls.Add(button);
				left += 50;
			}
		}

		private void buttonView_Click(object sender, EventArgs e)
		{
			targets.View();
		}
	}

	/// <summary>
	/// Owner-drawn button for one publish action that paints its own hover, pressed, icon and
	/// caption states.
	/// </summary>
	internal class ActionButton : Button 
	{
		private IPublishAction action;
		private PublishSuccess publishsuccess;

		public IPublishAction Action { get {return action;} }

		public ActionButton( IPublishAction action, PublishSuccess publishSuccess )
		{			
			this.action = action;
			Cursor = Cursors.Hand;
			publishsuccess = publishSuccess;
			
			Width = 40;
			Height = 51;
			FlatStyle = FlatStyle.Popup;
			Text = action.Name;
		}

		private bool IsMouseInControl
		{
			get
			{
				POINT pt = new POINT(Control.MousePosition);
				// WindowFromPoint returns the topmost window under the cursor, so a window
				// covering the button counts as outside.
				return (user32.WindowFromPoint( pt ) == Handle);
					
			}
		}

		private bool IsMouseDown
		{
			get
			{
				return IsMouseInControl && Control.MouseButtons == MouseButtons.Left;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// base.OnClick is not called, so Click subscribers are not raised.
			action.Execute(publishsuccess.files);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			BaseForm.PaintBackground( this, g, this.ClientRectangle );
			
			// State
			System.Drawing.Bitmap bmp = null;
			// Pressed means the left button is held over the control, or the control has focus and
			// GetKeyState sets the 0x80 bit for key code 32.
			bool isdown = IsMouseDown || (Focused && (user32.GetKeyState(32) & 0x80)>0);
			if ( isdown )
			{
				bmp = PublishSuccess.buttondown;
			}
			else if ( IsMouseInControl )
			{
				bmp = PublishSuccess.buttonhover;
			}
			else
			{
				bmp = null;
			}

			if ( bmp != null ) g.DrawImage( bmp, 0,0, Width, Height );

			// ICON
			System.Drawing.Image icon = Action.Icon;
			if ( icon != null )
			{
				// Centred horizontally and within the top 37 pixels; the pressed state shifts the
				// icon and caption 1 pixel right and down.
				g.DrawImage( icon, (Width-icon.Width)/2 + (isdown ? 1 : 0), (37-icon.Height)/2 + (isdown ? 1 : 0), icon.Width, icon.Height);
			}

			string text		= Action.Name;
			Rectangle rc	= new Rectangle( 0, Height-32, Width, 32 );

			if ( isdown ) rc.Offset( 1, 1 );

			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			using (StringFormat format = new StringFormat())
			{
				format.HotkeyPrefix = (ShowKeyboardCues) ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.Hide;
	
				format.LineAlignment = StringAlignment.Near;
				format.Alignment	= StringAlignment.Center;
				using (Font font = new Font("Tahoma", 8F))
				{
					g.DrawString(text, font, Brushes.Black, rc, format );
				}			
			}

			if ( Focused && ShowFocusCues ) 
			{
				ControlPaint.DrawFocusRectangle( g, new Rectangle( 2,2, Width-4, Height-4) );
			}
		}
	}
}
