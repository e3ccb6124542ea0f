using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Forms.FormView
{
    partial class FeedbackForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        Zaldaren.Audio.Design.Dialogs.AudioPod audioControl;
        Zaldaren.Windows.Forms.Ribbon.RibbonContextPopup audioContextMenu;
        Zaldaren.Design.UI.Decision.FormattingControlEx formattingControl;
        FeedbackTextBox richTextBoxCorrect;
        Zaldaren.Windows.Forms.Metro.MetroLabel labelEx2;
        Zaldaren.Windows.Forms.Metro.MetroLabel labelExAudio;
        LabelExFeedback labelCorrect;
        BranchingComboBox comboBoxBranching;

        private IProject project;
        private Guid audioguid = Guid.Empty;
        private string audiotempfile = string.Empty;
        private SoundFile soundFile;
        private IAsset asset;
        private IBranchingData branch;
        private IHyperlinkList hyperlinks;
        private global::System.ComponentModel.IContainer components = null;
        private List<Zaldaren.Design.Triggers.ITriggerBase> triggers;

        #region Windows Form Designer generated code

        internal static void bpe<T>(StripLayout menu, string group="") where T:Zaldaren.Design.Commands.FeedbackFormAudioCommand
        {
            var command = new RibbonMenuItem( Zaldaren.Design.Commands.Command.GetCommand<T>(), group, false);
            menu.Items.Add(command);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedbackForm));
            this.richTextBoxCorrect = new FeedbackTextBox();
            this.formattingControl = new Zaldaren.Design.UI.Decision.FormattingControlEx();
            this.labelCorrect = new FeedbackForm.LabelExFeedback();
            this.comboBoxBranching = new BranchingComboBox();
            this.labelEx2 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelExAudio = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.audioControl = new Zaldaren.Audio.Design.Dialogs.AudioPod();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // richTextBoxCorrect
            // 
            resources.ApplyResources(this.richTextBoxCorrect, "richTextBoxCorrect");
            this.richTextBoxCorrect.AllowScroll = true;
            this.richTextBoxCorrect.Autofit = Zaldaren.Model.Text.TextAutofit.Both;
            this.richTextBoxCorrect.BackColor = System.Drawing.Color.White;
            this.richTextBoxCorrect.DefaultText = "Click to add text";
            this.richTextBoxCorrect.DisplayForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.richTextBoxCorrect.MinimumLayoutBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.richTextBoxCorrect.Name = "richTextBoxCorrect";
            // 
            // formattingControl
            // 
            resources.ApplyResources(this.formattingControl, "formattingControl");
            this.formattingControl.AllowHitTest = true;
            this.formattingControl.BackColor = System.Drawing.Color.Transparent;
            this.formattingControl.ForeColor = System.Drawing.Color.Black;
            this.formattingControl.Name = "formattingControl";
            this.formattingControl.TextEditor = null;
            // 
            // labelCorrect
            // 
            resources.ApplyResources(this.labelCorrect, "labelCorrect");
            this.labelCorrect.Name = "labelCorrect";
            // 
            // comboBoxBranching
            // 
            resources.ApplyResources(this.comboBoxBranching, "comboBoxBranching");
            this.comboBoxBranching.DropDownHeight = 400;
            this.comboBoxBranching.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBranching.Name = "comboBoxBranching";
            this.comboBoxBranching.ShowNoneOption = false;
            // 
            // labelEx2
            // 
            resources.ApplyResources(this.labelEx2, "labelEx2");
            this.labelEx2.Name = "labelEx2";
            // 
            // labelExAudio
            // 
            resources.ApplyResources(this.labelExAudio, "labelExAudio");
            this.labelExAudio.Name = "labelExAudio";
            // 
            // audioControl
            // 
            resources.ApplyResources(this.audioControl, "audioControl");
            this.audioControl.AllowHitTest = true;
            this.audioControl.BackColor = System.Drawing.Color.Transparent;
            this.audioControl.Bitrate = Zaldaren.Audio.Design.EncodingBitrates.Br24Kbps;
            this.audioControl.Channels = Zaldaren.Audio.Design.Channels.Mono;
            this.audioControl.ConfirmOverwrite = false;
            this.audioControl.EditButtonVisible = true;
            this.audioControl.ForeColor = System.Drawing.Color.Black;
            this.audioControl.Frequency = Zaldaren.Audio.Design.Frequencies.Fq44KHz;
            this.audioControl.InitialDir = "";
            this.audioControl.LastDir = "";
            this.audioControl.LibraryButtonVisible = false;
            this.audioControl.Name = "audioControl";
            this.audioControl.NarrationButtonVisible = false;
            this.audioControl.OpenButtonVisible = true;
            this.audioControl.OpenFilter = resources.GetString("audioControl.OpenFilter");
            this.audioControl.OriginalFileName = null;
            this.audioControl.ProgressTintColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.audioControl.SettingsButtonVisible = false;
            this.audioControl.ShowConfirmations = true;
            this.audioControl.ShowConvertProgress = true;
            this.audioControl.ShowMilliSeconds = false;
            this.audioControl.ShowOpenProgress = false;
            this.audioControl.SimpleModeQuality = Zaldaren.Audio.Design.SimpleMode.None;
            this.audioControl.Status = Zaldaren.Audio.Design.AudioStatus.None;
            this.audioControl.TempFolder = null;
            this.audioControl.Uilayout = Zaldaren.Audio.Design.UiLayOut.ButtonsLeft;
            this.audioControl.ValidFileTypes = "*.mp3;*.wav;*.m4a;*.wma;*.aac;*.aiff;*.aif;*.ogg";
            this.audioControl.AudioChanged += new Zaldaren.Audio.Design.Dialogs.AudioNotifyEvent(this.AudioControlAudioChanged);
            this.audioControl.AudioDeleted += new Zaldaren.Audio.Design.Dialogs.AudioNotifyEvent(this.AudioControlAudioDeleted);
            this.audioControl.EditAudioClick += new Zaldaren.Audio.Design.Dialogs.AudioNotifyEvent(this.AudioControlEditAudioClick);
            this.audioControl.OpenClick += new Zaldaren.Audio.Design.Dialogs.AudioNotifyEvent(this.AudioControlOpenClick);
            this.audioControl.buttonToolTips.SetToolTip(this.audioControl.openbutton, "");
            // 
            // FeedbackForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comboBoxBranching);
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.labelExAudio);
            this.Controls.Add(this.richTextBoxCorrect);
            this.Controls.Add(this.labelCorrect);
            this.Controls.Add(this.formattingControl);
            this.Controls.Add(this.audioControl);
            this.Name = "FeedbackForm";
            this.Controls.SetChildIndex(this.audioControl, 0);
            this.Controls.SetChildIndex(this.formattingControl, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelCorrect, 0);
            this.Controls.SetChildIndex(this.richTextBoxCorrect, 0);
            this.Controls.SetChildIndex(this.labelExAudio, 0);
            this.Controls.SetChildIndex(this.labelEx2, 0);
            this.Controls.SetChildIndex(this.comboBoxBranching, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
