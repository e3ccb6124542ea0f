/*
 * Shows an information message on a panel that fills the form and paints the system information
 * icon beside the ErrorMessage text, above the inherited bottom panel. The inherited OK button is
 * hidden, and the cancel button is relabeled with the OK caption.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Audio.Design.Dialogs;

/// <summary>
/// HelpMessageBox.
/// </summary>
public sealed class HelpMessageBox : BaseDialogForm
{
 #region Constructor

 /// <summary>
 /// Initializes a new instance of the <see cref="HelpMessageBox"/> class.
 /// </summary>
 public HelpMessageBox()
 {
  // Create the panel.
  panel = new PanelEx();

  // Hide Ok button.
  okButton.Visible = false;
  cancelButton.Text = Properties.Resources.OkButtonText;
  cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

  // Set defaults.
  Size = new Size(350, 120);
  ShowHelpLink = true;
  Text = Properties.Resources.Information;
  FormBorderStyle = FormBorderStyle.FixedSingle;
  HelpLinkText = Properties.Resources.LearnMoreSupportedAudio;

  // ToBitmap creates a bitmap owned by this form, which Dispose releases.
  infoimage = SystemIcons.Information.ToBitmap();

  // Prepare the panel.
  panel.Dock = DockStyle.Fill;
  panel.BackColor = Color.Transparent;
  panel.Paint += panel_Paint;

  // Add panel.
  Controls.Add(panel);
 }

 #endregion

 #region Private fields

 private Bitmap infoimage;
 readonly private PanelEx panel;

 #endregion

 #region panel_Paint routine

 /// <summary>
 /// The text area is the panel minus the bottom panel's height, shrunk by 5 pixels at top and
 /// bottom. The icon is drawn at x = 15 and centred vertically, and the text starts 20 pixels past
 /// the icon width, so a 32-pixel icon puts the text at x = 52.
 /// </summary>
 private void panel_Paint(object sender, PaintEventArgs e)
 {
  RectangleF rect = panel.ClientRectangle;
  rect.Height -= bottomPanel.Height;
  rect.Inflate(0, -5);

  if (infoimage != null)
  {
   e.Graphics.DrawImage(infoimage, 15, rect.Top + (rect.Height - infoimage.Height) / 2);
   rect.X += infoimage.Width + 20;
   rect.Width -= infoimage.Width + 20;
  }

  using var sfmt = new StringFormat();
  sfmt.LineAlignment = StringAlignment.Center;
  sfmt.Alignment = StringAlignment.Near;
  gdi32.DrawText(e.Graphics, ErrorMessage, Font, Color.Black, Rectangle.Round(rect), sfmt);
 }

 #endregion

 #region Dispose routine

 /// <summary>
 /// The bitmap is released only on explicit disposal, after the base form has been disposed.
 /// </summary>
 protected override void Dispose(bool disposing)
 {
  base.Dispose(disposing);

  if (disposing && infoimage != null)
  {
   infoimage.Dispose();
   infoimage = null;
  }
 }

 #endregion

 #region Public properties

 /// <summary>
 /// Gets or sets the error message.
 /// </summary>
 public string ErrorMessage { get; set; }

 #endregion
 #region Component Designer generated code

 private void InitializeComponent()
 {
  var resources = new ComponentResourceManager(typeof(HelpMessageBox));
  bottomPanel.SuspendLayout();
  SuspendLayout();
  // 
  // bottomPanel
  // 
  resources.ApplyResources(bottomPanel, "bottomPanel");
  // 
  // cancelButton
  // 
  resources.ApplyResources(cancelButton, "cancelButton");
  // 
  // okButton
  // 
  resources.ApplyResources(okButton, "okButton");
  // 
  // learnMoreLabel
  // 
  resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
  // 
  // HelpMessageBox
  // 
  resources.ApplyResources(this, "$this");
  Name = "HelpMessageBox";
  bottomPanel.ResumeLayout(false);
  ResumeLayout(false);
 }

 #endregion
}
