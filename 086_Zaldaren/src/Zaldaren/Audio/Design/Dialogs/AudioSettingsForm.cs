/*
 * Hosts the settings control as a modal dialog built on AudioBaseDialogForm and adds Reset and Set
 * as default buttons to the inherited bottom panel. Clicks on those buttons are only forwarded as
 * the OnReset and OnSetAsDefault events, and whoever subscribes to them does the work.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs;

/// <summary>
///  User dialog to manage recording settings.
/// </summary>
public sealed class AudioSettingsForm : AudioBaseDialogForm
{
 /// <summary>
 ///  Initializes a new instance of the <see cref="AudioSettingsForm"/> class.
 /// </summary>
 public AudioSettingsForm()
 {
  InitializeComponent();
  Icon = ZaldarenApplication.AppIcon;
 }

 /// <summary>
 /// InProduct ContentId.
 /// </summary>
 protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.AudioRecordingForm;

 /// <summary>
 /// Gets or sets the audio recording settings.
 /// </summary>
 public AudioRecordingSettings AudioRecordingSettings { get; set; }

 /// <summary>
 /// Maps straight to the Reset button's Enabled state, so false disables resetting while the dialog
 /// is shown.
 /// </summary>
 public bool CanReset
 {
  get => buttonReset.Enabled;
  set => buttonReset.Enabled = value;
 }

 /// <summary>
 /// Event triggered on SetAsDefault.
 /// </summary>
 public event EventHandler OnSetAsDefault;
 /// <summary>
 /// Event triggered on Reset.
 /// </summary>
 public event EventHandler OnReset;

 protected override void Dispose(
  bool disposing)
 {
  if (disposing)
  {
   components?.Dispose();
  }

  base.Dispose(disposing);
 }

 #region Component Designer generated code

 private IContainer components;
 private MetroButton buttonSaveDefault;
 private MetroButton buttonReset;

 /// <summary>
 /// Passes the button and its event arguments on unchanged; with no subscriber nothing happens.
 /// </summary>
 private void buttonSaveDefault_Click(object sender, EventArgs e)
 {
  OnSetAsDefault?.Invoke(sender, e);
 }

 private void buttonReset_Click(object sender, EventArgs e)
 {
  OnReset?.Invoke(sender, e);
 }

 private void InitializeComponent()
 {
  var resources = new ComponentResourceManager(typeof(AudioSettingsForm));
  buttonSaveDefault = new MetroButton();
  buttonReset = new MetroButton();
  bottomPanel.SuspendLayout();
  SuspendLayout();
  // 
  // bottomPanel
  // 
  bottomPanel.Controls.Add(buttonReset);
  bottomPanel.Controls.Add(buttonSaveDefault);
  resources.ApplyResources(bottomPanel, "bottomPanel");
  bottomPanel.Controls.SetChildIndex(okButton, 0);
  bottomPanel.Controls.SetChildIndex(cancelButton, 0);
  bottomPanel.Controls.SetChildIndex(buttonSaveDefault, 0);
  bottomPanel.Controls.SetChildIndex(buttonReset, 0);
  bottomPanel.Controls.SetChildIndex(learnMoreLabel, 0);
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
  // buttonSaveDefault
  // 
  resources.ApplyResources(buttonSaveDefault, "buttonSaveDefault");
  buttonSaveDefault.Name = "buttonSaveDefault";
  buttonSaveDefault.Click += buttonSaveDefault_Click;
  // 
  // buttonReset
  // 
  resources.ApplyResources(buttonReset, "buttonReset");
  buttonReset.Name = "buttonReset";
  buttonReset.Click += buttonReset_Click;
  // 
  // AudioSettingsForm
  // 
  resources.ApplyResources(this, "$this");
  Name = "AudioSettingsForm";
  bottomPanel.ResumeLayout(false);
  ResumeLayout(false);
 }

 #endregion
}
