/*
 * Lets the user clear the recently used video list, clear saved video settings, and turn video
 * playback on or off. The constructor receives the MruManager, VideoSettings and Video it acts on.
 * The two clear buttons act at once when clicked, whether or not the dialog is later confirmed,
 * while the playback choice is written back only in the OK click handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Media;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class OptionsDialog : BaseDialogForm
    {

        private System.ComponentModel.IContainer components;
        private ZaldarenButton zaldarenButtonClearMru;
        private ZaldarenButton zaldarenButtonClearSettings;
        private MruManager mruManager;
        private VideoSettings videoSettings;
        private CheckBoxEx checkBoxExEnablePlayback;
        private Video video;

        /// <summary>
        /// Creates a new instance of the options dialog.
        /// </summary>
        public OptionsDialog(MruManager mruManager, VideoSettings videoSettings, Video video)
        {
            InitializeComponent();

            this.mruManager = mruManager;
            this.videoSettings = videoSettings;
            this.video = video;

            // The checkbox is the inverse of ForceDisablePlayback, so a true flag shows it
            // unchecked.
            if (video.ForceDisablePlayback)
                checkBoxExEnablePlayback.Checked = false;
            else
                checkBoxExEnablePlayback.Checked = true;

            informationPanel.Title = "Options";
            informationPanel.Content = "Set video options";

            this.HelpIndex = 7;
        }

        private void zaldarenButtonClearMru_Click(object sender, EventArgs e)
        {
            // Any failure while clearing is swallowed, and the finally block resets the wait
            // cursor either way.
            try
            {
                this.UseWaitCursor = true;
                mruManager.ClearList();
                
            }
            catch { }
            finally
            {
                this.UseWaitCursor = false;
            }
        }

        private void zaldarenButtonClearSettings_Click(object sender, EventArgs e)
        {
            try
            {
                this.UseWaitCursor = true;
                videoSettings.Clear();
            }
            catch { }
            finally
            {
                this.UseWaitCursor = false;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Inverts the checkbox back into the flag; only the OK click writes it.
            video.ForceDisablePlayback = !checkBoxExEnablePlayback.Checked;
        }

        /// <summary>
        /// Disposes all items in the container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.zaldarenButtonClearMru = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.zaldarenButtonClearSettings = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.checkBoxExEnablePlayback = new Zaldaren.Windows.Forms.CheckBoxEx();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 175);
            this.bottomPanel.Size = new System.Drawing.Size(299, 43);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(212, 10);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(131, 10);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // informationPanel
            // 
            this.informationPanel.Size = new System.Drawing.Size(299, 66);
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(117, 24);
            this.learnMoreLabel.Visible = true;
            // 
            // zaldarenButtonClearMru
            // 
            this.zaldarenButtonClearMru.BackColor = System.Drawing.Color.White;
            this.zaldarenButtonClearMru.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.zaldarenButtonClearMru.Location = new System.Drawing.Point(8, 102);
            this.zaldarenButtonClearMru.Name = "zaldarenButtonClearMru";
            this.zaldarenButtonClearMru.Size = new System.Drawing.Size(175, 24);
            this.zaldarenButtonClearMru.TabIndex = 5;
            this.zaldarenButtonClearMru.Text = "Clear recently used videos";
            this.zaldarenButtonClearMru.UseVisualStyleBackColor = true;
            this.zaldarenButtonClearMru.Click += new System.EventHandler(this.zaldarenButtonClearMru_Click);
            // 
            // zaldarenButtonClearSettings
            // 
            this.zaldarenButtonClearSettings.BackColor = System.Drawing.Color.White;
            this.zaldarenButtonClearSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.zaldarenButtonClearSettings.Location = new System.Drawing.Point(8, 136);
            this.zaldarenButtonClearSettings.Name = "zaldarenButtonClearSettings";
            this.zaldarenButtonClearSettings.Size = new System.Drawing.Size(175, 24);
            this.zaldarenButtonClearSettings.TabIndex = 6;
            this.zaldarenButtonClearSettings.Text = "Clear saved video settings";
            this.zaldarenButtonClearSettings.UseVisualStyleBackColor = true;
            this.zaldarenButtonClearSettings.Click += new System.EventHandler(this.zaldarenButtonClearSettings_Click);
            // 
            // checkBoxExEnablePlayback
            // 
            this.checkBoxExEnablePlayback.AutoSize = true;
            this.checkBoxExEnablePlayback.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxExEnablePlayback.Location = new System.Drawing.Point(10, 75);
            this.checkBoxExEnablePlayback.Name = "checkBoxExEnablePlayback";
            this.checkBoxExEnablePlayback.Size = new System.Drawing.Size(132, 17);
            this.checkBoxExEnablePlayback.TabIndex = 7;
            this.checkBoxExEnablePlayback.Text = "Enable video playback";
            this.checkBoxExEnablePlayback.UseVisualStyleBackColor = true;
            // 
            // OptionsDialog
            // 
            this.ClientSize = new System.Drawing.Size(299, 218);
            this.Controls.Add(this.checkBoxExEnablePlayback);
            this.Controls.Add(this.zaldarenButtonClearMru);
            this.Controls.Add(this.zaldarenButtonClearSettings);
            this.Name = "OptionsDialog";
            this.Text = "Options";
            this.Controls.SetChildIndex(this.zaldarenButtonClearSettings, 0);
            this.Controls.SetChildIndex(this.zaldarenButtonClearMru, 0);
            this.Controls.SetChildIndex(this.checkBoxExEnablePlayback, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        

        #endregion

    }
}
