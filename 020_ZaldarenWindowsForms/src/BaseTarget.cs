/*
 * Base user control for publish targets. It keeps a compression settings XML string and derives
 * the audio settings XML and the JPEG quality from it through a small attribute lookup. It mirrors
 * its IsValid and Publishing flags onto a parent Publish form. During long operations it swaps its
 * visible child controls for a centred progress bar and label. Background painting draws a header
 * strip with the target's header image and text, plus group-header lines for each label registered
 * through UnderlineLabel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

using Zaldaren;
using Zaldaren.Resources;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms
{
	[ToolboxItem(false)]
	public class BaseTarget : BaseUserControl
	{
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.ProgressBar progressBar;
		protected ProgressLabel labelProgress;
		/// <summary>
		/// Source for PublishAudioSettingsXml and JpegQuality; an empty string makes both fall back
		/// to their defaults.
		/// </summary>
		private string audiosettingXml = string.Empty;
		private string audiocompressionPrefix = string.Empty;
		private IPublishTarget target = null;
		/// <summary>
		/// User painting with double buffering avoids flicker on the custom background. In the
		/// designer the control is not docked, so it can be sized on the design surface; at runtime
		/// it fills its parent.
		/// </summary>
		protected BaseTarget()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			if(IDE.DesignMode)
				Dock = DockStyle.None;
			else
				Dock = DockStyle.Fill;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual string AudioSettingsXml
		{
			get{return audiosettingXml;}
			set{audiosettingXml = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public static string GlobalAudioCompressionPrefix
		{
			get{return "global_";}
		}
	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual string LegacyAudioCompressionPrefix
		{
			get{return audiocompressionPrefix;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IPublishTarget Target
		{
			get{return target;}
		}
		/// <summary>
		/// Chains to the parameterless constructor so the child controls exist before the target is
		/// stored. OnPaintBackground draws the header only when a target is set.
		/// </summary>
		public BaseTarget(IPublishTarget target):this()
		{
			this.target = target;
		}

		private bool isvalid = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool IsValid
		{
			get{return isvalid;}
			// The value is pushed to the parent only while the control already sits on a Publish
			// form. A value set before the control is attached stays local until it is set again.
			set
			{
				isvalid = value;
				Form parent = ParentForm;
				if(parent != null)
				{
					if(parent is Publish)
						((Publish)parent).IsValid = isvalid;
				}
			}
		}

		private bool publishing = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool Publishing
		{
			get{return publishing;}
			set
			{
				publishing = value;
				Form parent = ParentForm;
				if(parent != null)
				{
					if(parent is Publish)
						((Publish)parent).Publishing = publishing;
				}
			}
		}

		/// <summary>
		/// Holds the child controls that were visible when progress was shown, so hiding progress
		/// restores only those controls and leaves the hidden ones hidden.
		/// </summary>
		private ArrayList m_alVisibleControls = new ArrayList();
		private bool showprogress = false;
		
		/// <summary>
		/// Calls from other threads are re-invoked on the UI thread. When the state is unchanged
		/// the call does nothing, so a repeated show cannot overwrite the saved list. The progress
		/// bar and label are children too, so the loop hides them before they are shown again.
		/// </summary>
		public virtual void ShowProgress(bool show)
		{
			if(InvokeRequired)
			{
				ShowProgressDelegate d = new ShowProgressDelegate(ShowProgress);
				Invoke(d, new object[]{show});
			}
			else if(showprogress != show)
			{
				showprogress = show;
				if(show)
				{
					m_alVisibleControls.Clear();
					foreach(Control control in Controls)
					{
						if(control.Visible)
							m_alVisibleControls.Add(control);

						control.Hide();
					}
					CenterProgressBar();
					progressBar.Show();
					labelProgress.Show();
				}
				else
				{
					progressBar.Hide();
					labelProgress.Hide();
					foreach(Control control in m_alVisibleControls)
						control.Show();
					progressBar.Hide();
					labelProgress.Hide();
				}
				// Forces an immediate repaint and pumps messages, so the change shows even when
				// the caller keeps the UI thread busy.
				Invalidate(true);
				Update();
				Application.DoEvents();
			}
		}
		private delegate void ShowProgressDelegate(bool show);

		public string PublishAudioSettingsXml()
		{
			return GetAudioSettingsFromPublishCompressionXml(AudioSettingsXml);
		}
		/// <summary>
		/// Static convenience function that builds an audio settings chunk
		/// from the audio bitrate stored in a publish compression chunk.
		/// </summary>
		public static string GetAudioSettingsFromPublishCompressionXml(string audioXml)
		{
			if(!string.IsNullOrEmpty(audioXml))
			{
				string encodeBitrate = GetAttribValue(
					audioXml,
					GlobalAudioCompressionPrefix + "publishcompression",
					"option",
					"audio");
				if(string.IsNullOrEmpty(encodeBitrate))
					encodeBitrate = "24";
				return string.Format("<audiosettings>" +
				"<recording bits=\"16\" frequency=\"22050\"/>" +
				"<encoding bitrate=\"{0}\" frequency=\"22050\"/>" +
				"</audiosettings>" , 
					encodeBitrate);
			}
			return "<audiosettings>" +
				"<recording bits=\"16\" frequency=\"22050\"/>" +
				"<encoding bitrate=\"24\" frequency=\"22050\"/>" +
				"</audiosettings>";
		}
		/// <summary>
		/// Reads the jpeg attribute from the same option element and defaults to 80. For example,
		/// jpeg="65" returns 65.
		/// </summary>
		public int JpegQuality
		{
			get
			{
				string quality = "80";
				if(!string.IsNullOrEmpty(AudioSettingsXml))
				{
					quality = GetAttribValue(AudioSettingsXml, GlobalAudioCompressionPrefix + "publishcompression", "option", "jpeg");
					if(string.IsNullOrEmpty(quality))
						quality = "80";
				}
				return int.Parse(quality);
			}
		}
		

		#region XML Helper Functions
		private static bool HasAttributeNode(XmlNode node, string attribname)
		{
			if(node != null && !string.IsNullOrEmpty(attribname))
			{
				for(int i = 0; i < node.Attributes.Count; i++)
				{
					if(node.Attributes[i].Name == attribname)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// First looks for rootnodename as a child of the document element, or accepts the document
		/// element itself when its name matches. It then looks for the subnodename child and
		/// returns that node's attribute. Any load or lookup exception, or a missing node or
		/// attribute, yields an empty string.
		/// </summary>
		private static string GetAttribValue(string xml, string rootnodename, string subnodename, string attribname)
		{
			string value = string.Empty;
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
				XmlNode root = doc.DocumentElement.SelectSingleNode(rootnodename);
				if(root == null && doc.DocumentElement.Name == rootnodename)
					root = doc.DocumentElement;
				if(root != null)
				{
					XmlNode node = root.SelectSingleNode(subnodename);
					if(HasAttributeNode(node, attribname))
						value = node.Attributes[attribname].Value;

					node = null;
					root = null;
				}
			}
			catch{}
			doc = null;
			return value;
		}

		#endregion

		#region Progress Commands

		public void HideProgress()
		{
			ShowProgress(false);
		}
		private float _progress;
		/// <summary>
		/// Values are capped only at the bar's Maximum and then rounded to the nearest integer for
		/// the bar. For example, 42.6 shows as 43.
		/// </summary>
		public float Progress
		{
			get{return _progress;}
			set
			{
				if(_progress != value)
				{
					if(value > progressBar.Maximum)
						value = (float)progressBar.Maximum;
					_progress = value;
					progressBar.Value = (int)Math.Round(_progress);
					Refresh();
				}
			}
		}

		/// <summary>
		/// Clamps to 0..100 and otherwise passes the value through Progress, so it is in bar units.
		/// At 100 the bar is filled and messages are pumped for about one second, so the full bar
		/// stays visible.
		/// </summary>
		public void SetProgressPercent(float pct)
		{
			if(pct < 0)
				pct = 0;
			else if(pct > 100)
				pct = 100;
			if(pct == 100)
			{
				_progress = pct;
				progressBar.Value = progressBar.Maximum;
				progressBar.PerformStep();
				progressBar.Refresh();
				int start = Environment.TickCount;
				while(Environment.TickCount - start < 1000)
					Application.DoEvents();
			}
			else
				Progress = pct;
		
		}

		public void StepProgress(float stepBy)
		{
			Progress += stepBy;
		}
		public void SetProgressText(string text)
		{
			// Newlines become spaces so the label stays on one line under the bar.
			labelProgress.Text = text.Replace(Environment.NewLine, " ");
		}
		/// <summary>
		/// Leaves a 28-pixel margin on each side. For example, a width of 456 gives a 400-wide bar
		/// at left 28; the label sits 8 pixels below the bar.
		/// </summary>
		protected void CenterProgressBar()
		{
			progressBar.Width = Width - 56;
			progressBar.Left = (Width - progressBar.Width) / 2;
			progressBar.Top = (Height - progressBar.Height) / 2;
			labelProgress.Left = progressBar.Left;
			labelProgress.Top = progressBar.Bottom + 8;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new ProgressLabel();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(104, 288);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(232, 23);
			this.progressBar.TabIndex = 0;
			this.progressBar.Visible = false;
			// 
			// labelProgress
			// 
			this.labelProgress.AutoSize = true;
			this.labelProgress.BackColor = System.Drawing.Color.Transparent;
			this.labelProgress.Font = new System.Drawing.Font("Arial Unicode MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProgress.Location = new System.Drawing.Point(160, 312);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new System.Drawing.Size(0, 20);
			this.labelProgress.TabIndex = 1;
			// 
			// BaseTarget
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.CausesValidation = false;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.labelProgress);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "BaseTarget";
			this.Size = new System.Drawing.Size(456, 344);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Paint Handlers
		/// <summary>
		/// Labels registered here are drawn as group headers on every background paint; nothing
		/// removes them.
		/// </summary>
		ArrayList labellist = new ArrayList();
		protected void UnderlineLabel(Label label)
		{
			labellist.Add(label);
		}
		/// <summary>
		/// The first two thirds plus one pixel is filled solid and the rest fades to BackColor. A
		/// lighter gradient is then drawn over the rectangle inset by one pixel. For example, a
		/// width of 300 gives 201 solid pixels and 99 gradient pixels.
		/// </summary>
		protected void DrawLine(Graphics g, Rectangle r)
		{
			Rectangle r1 = r;
			r1.Width = (int)(r.Width * .6666666666666666) + 1;

			using(Brush brush = new SolidBrush(Color.FromArgb(185, 192, 206)))
				g.FillRectangle(brush, r1);
			
			r1 = new Rectangle(r1.Right, r1.Top, r.Width - r1.Width, r1.Height);

			using(LinearBrush brush = new LinearBrush(r1, Color.FromArgb(185, 192, 206),	BackColor, LinearGradientMode.Horizontal))
				g.FillRectangle(brush.Brush, r1);
		
			r.Inflate(-1,-1);
			using(LinearBrush brush = new LinearBrush(r, Color.FromArgb(240, 241, 244), BackColor, LinearGradientMode.Horizontal))
				g.FillRectangle(brush.Brush, r);

		}
		/// <summary>
		/// The header height defaults to 66 and becomes the stock image's height when that image
		/// loads. The header image is drawn 22 pixels from the left and the header text 22 pixels
		/// from the right, both centred vertically in the header.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
			Graphics g = pevent.Graphics;

			if(target == null)
				return;
			int height = 66;
			int width = ClientRectangle.Width;

			Image img = StockResources.GetImage("PublishHeader.png");
			if(img != null)
			{
				height = img.Height;
				g.DrawImage(img, 
					new Rectangle(2,2, width-4, height),
					new Rectangle(0,0, img.Width, height),
					GraphicsUnit.Pixel);

				img.Dispose();
			}

			img = target.HeaderImage;
			if(img != null)
			{
				g.DrawImage(	img, 
					22,
					2 + (height-img.Height)/2, img.Width, img.Height);
			}

			img = target.HeaderText;
			if(img != null)
			{
				g.DrawImage(img, width - img.Width - 22, 2 + (height-img.Height) / 2, img.Width, img.Height);
			}
			foreach(Label label in labellist)
				Zaldaren.Drawing.DrawingHelper.DrawGroupHeader(g, label);

		}
		#endregion
		
		/// <summary>
		/// Keeps the progress bar centred as the control resizes.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			CenterProgressBar();
		}
		
		/// <summary>
		/// Empty hooks for derived targets to save and restore their state.
		/// </summary>
		public virtual void GetState(XmlTextWriter writer)
		{}
		public virtual void SetState(string state)
		{}
	}
}
