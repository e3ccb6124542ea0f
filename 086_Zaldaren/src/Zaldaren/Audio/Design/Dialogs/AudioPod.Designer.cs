using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Audio;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs;

public partial class AudioPod
{
	private MediaMetroButton recordbutton;

	private MediaMetroButton playbutton;

	private MediaMetroButton stopbutton;

	private MediaMetroButton deletebutton;

	private MediaMetroButton narrationbutton;

	private MediaMetroButton editbutton;

	public MediaMetroButton openbutton;

	private MediaMetroButton librarybutton;

	private MediaMetroButton settingsbutton;

	public SmoothProgressBar smoothProgressBar;

	private MediaMetroButton stopRecordingButton;

	private MediaMetroButton pausebutton;

	private void InitializeComponent()
	{
		this.smoothProgressBar = new Zaldaren.Windows.Forms.SmoothProgressBar();
		this.recordbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.playbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.stopbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.deletebutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.narrationbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.librarybutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.settingsbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.openbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.editbutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.pausebutton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		this.stopRecordingButton = new Zaldaren.Windows.Forms.Metro.MediaMetroButton();
		base.SuspendLayout();
		this.smoothProgressBar.ColorBackGround = Color.White;
		this.smoothProgressBar.ColorBarBorder = Color.FromArgb(196, 196, 196);
		this.smoothProgressBar.ColorBarCenter = Color.FromArgb(227, 227, 227);
		this.smoothProgressBar.ColorText = Color.Black;
		this.smoothProgressBar.GradientStyle = Zaldaren.Windows.Forms.GradientMode.Horizontal;
		this.smoothProgressBar.Location = new Point(113, 40);
		this.smoothProgressBar.Maximum = 100;
		this.smoothProgressBar.Minimum = 0;
		this.smoothProgressBar.Name = "smoothProgressBar";
		this.smoothProgressBar.Position = 0;
		this.smoothProgressBar.Size = new Size(144, 30);
		this.smoothProgressBar.SteepDistance = 0;
		this.smoothProgressBar.Style = ProgressBarStyle.Continuous;
		this.smoothProgressBar.TabIndex = 8;
		this.smoothProgressBar.TextLeft = "";
		this.smoothProgressBar.TextRight = "";
		this.recordbutton.Cursor = Cursors.Hand;
		this.recordbutton.Location = new Point(8, 3);
		this.recordbutton.Name = "recordbutton";
		this.recordbutton.TabIndex = 0;
		this.recordbutton.Click += new System.EventHandler(RecordbuttonClick);
		this.playbutton.Cursor = Cursors.Hand;
		this.playbutton.Location = new Point(72, 3);
		this.playbutton.Name = "playbutton";
		this.playbutton.TabIndex = 2;
		this.playbutton.Click += new System.EventHandler(PlaypausebuttonClick);
		this.stopbutton.Cursor = Cursors.Hand;
		this.stopbutton.Location = new Point(40, 3);
		this.stopbutton.Name = "stopbutton";
		this.stopbutton.TabIndex = 1;
		this.stopbutton.Click += new System.EventHandler(StopbuttonClick);
		this.deletebutton.Cursor = Cursors.Hand;
		this.deletebutton.Location = new Point(72, 35);
		this.deletebutton.Name = "deletebutton";
		this.deletebutton.TabIndex = 3;
		this.deletebutton.Click += new System.EventHandler(DeletebuttonClick);
		this.narrationbutton.Cursor = Cursors.Hand;
		this.narrationbutton.Location = new Point(136, 3);
		this.narrationbutton.Name = "narrationbutton";
		this.narrationbutton.TabIndex = 5;
		this.narrationbutton.Click += new System.EventHandler(NarrationbuttonClick);
		this.librarybutton.Cursor = Cursors.Hand;
		this.librarybutton.Location = new Point(318, 3);
		this.librarybutton.Name = "librarybutton";
		this.librarybutton.TabIndex = 9;
		this.librarybutton.Click += new System.EventHandler(LibrarybuttonClick);
		this.settingsbutton.Cursor = Cursors.Hand;
		this.settingsbutton.Location = new Point(350, 3);
		this.settingsbutton.Name = "settingsbutton";
		this.settingsbutton.TabIndex = 10;
		this.settingsbutton.Click += new System.EventHandler(SettingsbuttonClick);
		this.openbutton.Cursor = Cursors.Hand;
		this.openbutton.Location = new Point(168, 3);
		this.openbutton.Name = "openbutton";
		this.openbutton.TabIndex = 6;
		this.openbutton.Click += new System.EventHandler(OpenbuttonClick);
		this.editbutton.Cursor = Cursors.Hand;
		this.editbutton.Location = new Point(104, 3);
		this.editbutton.Name = "editbutton";
		this.editbutton.TabIndex = 4;
		this.editbutton.Click += new System.EventHandler(EditbuttonClick);
		this.pausebutton.Cursor = Cursors.Hand;
		this.pausebutton.Location = new Point(40, 35);
		this.pausebutton.Name = "pausebutton";
		this.pausebutton.TabIndex = 2;
		this.pausebutton.Visible = false;
		this.pausebutton.Click += new System.EventHandler(PlaypausebuttonClick);
		this.stopRecordingButton.Cursor = Cursors.Hand;
		this.stopRecordingButton.Location = new Point(8, 3);
		this.stopRecordingButton.Name = "stopRecordingButton";
		this.stopRecordingButton.TabIndex = 0;
		this.stopRecordingButton.Click += new System.EventHandler(this.stopRecordingButton_Click);
		base.AccessibleName = "BaseUserControl";
		this.BackColor = Color.Transparent;
		base.Controls.Add(this.stopRecordingButton);
		base.Controls.Add(this.pausebutton);
		base.Controls.Add(this.editbutton);
		base.Controls.Add(this.openbutton);
		base.Controls.Add(this.settingsbutton);
		base.Controls.Add(this.librarybutton);
		base.Controls.Add(this.narrationbutton);
		base.Controls.Add(this.deletebutton);
		base.Controls.Add(this.stopbutton);
		base.Controls.Add(this.playbutton);
		base.Controls.Add(this.recordbutton);
		base.Controls.Add(this.smoothProgressBar);
		base.Name = "AudioPod";
		base.Size = new Size(465, 76);
		base.Resize += new System.EventHandler(AudioControlResize);
		base.ResumeLayout(false);
	}
}
