/*
 * Lets the user paste or edit a video embed code and checks it before accepting it. Show sets
 * edit-mode texts when a code is passed in, records an optional container size, and runs the
 * dialog modally. On OK it writes the final code back through the ref parameter and returns the
 * IOnlineVideo; otherwise it returns null. The OK button does not close the dialog by itself. Its
 * click handler resizes the code, builds the video on a background task, and then, back on the UI
 * thread, either reports the problem and refocuses the text or normalises the code and closes with
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    public sealed class VideoEmbedCodeForm : MetroDialog
    {
        /// <summary>
        /// Tells the base dialog which help content to link to.
        /// </summary>
        protected override InProductContentId? InProductContentId
        {
            get { return Zaldaren.InProductContentId.EmbedVideoHelp; }
        }

        /// <summary>
        /// Set by the continuation in buttonInsert_Click; Show returns it only when the dialog ends
        /// with OK.
        /// </summary>
        IOnlineVideo video;

        static string VideoEmbedCodeErrorText
        {
            get { return Resources.VideoEmbedCodeErrorText; }
        }


        /// <summary>
        /// Manages the displaying of the embed code dialog.
        /// </summary>
        /// <param name="owner">The parent window.</param>
        /// <param name="embedCode">The embed code comes out.</param>
        /// <param name="objectContainerSize">This could either be the parent container (such as WebImage) or a boundary box for the object.</param>
        /// <returns>The online video object.</returns>
        public static IOnlineVideo Show(IWin32Window owner, ref string embedCode, Size objectContainerSize)
        {
            // The using block disposes the form after the dialog closes, so EmbedCode and video
            // are read inside it.
            using (VideoEmbedCodeForm form = new VideoEmbedCodeForm())
            {
                // A non-empty incoming code means an existing video is being edited, so the title
                // and OK text change.
                if (!string.IsNullOrEmpty(embedCode))
                {
                    // Edit Mode
                    form.Text = Resources.VideoEmbedCodeUpdateText;
                    form.labelTitle.Text = Resources.VideoEmbedCodeUpdateTitle;
                    form.okButton.Text = Design.Properties.Resources.AndUpdate;
                }

                // object container size can be undefined for videos
                if (!objectContainerSize.IsEmpty)
                {
                    // An empty size leaves ObjectContainerSize null, so the click handler keeps
                    // the code's own dimensions.
                    form.ObjectContainerSize = objectContainerSize;
                }

                // Changing the text runs textBox_TextChanged, which enables OK only for non-empty
                // text.
                form.EmbedCode = embedCode;
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    // return value by ref
                    embedCode = form.EmbedCode;
                    return form.video;
                }
            }
            // Reached when the dialog is cancelled or closed; the caller's embedCode is left as it
            // was.
            return null;
        }

        public Size? ObjectContainerSize { get; private set; }

        public static void ShowRestrictedVideoWarning(string reason = null)
        {
            if (string.IsNullOrEmpty(reason))
            {
                MessageBoxEx.ShowWarning(
                Resources.VideoRestrictedFromPlaying);
            }
            else
            {
               MessageBoxEx.ShowWarning(
               string.Format(Design.Properties.Resources.CantPlayVideoInProjectX, reason));
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // CancelButton is set to null in InitializeComponent, so Escape is handled here.
            // Closing a modal form gives DialogResult.Cancel, and Show then returns null.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Gets the embed code.
        /// </summary>
        /// <value>
        /// The embed code.
        /// </value>
        string EmbedCode
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        VideoEmbedCodeForm()
        {
            InitializeComponent();
            Init();
            textBox.KeyDown += textBox_KeyDown;
        }

        private void Init()
        {
            // With DialogResult None, clicking OK leaves the dialog open while the code is checked
            // asynchronously. Because it is the AcceptButton, Enter runs the same handler.
            okButton.DialogResult = DialogResult.None;
            okButton.Click += buttonInsert_Click;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = okButton;
        }

        private void UpdateControls()
        {
            okButton.Enabled = !(
                string.IsNullOrEmpty(EmbedCode));
        }

        void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects all the text; SuppressKeyPress keeps the key from reaching the text
            // box as input.
            if (!e.Handled && (e.Control && e.KeyCode == Keys.A))
            {
                textBox.SelectAll();
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        void textBox_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        void buttonInsert_Click(object sender, EventArgs e)
        {
            // The wait cursor stays on until the finally block in the continuation.
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            // Reduce the possibility of another click
            okButton.Enabled = false;
            cancelButton.Enabled = false;

            if (ObjectContainerSize.HasValue)
            {
                // The code is rewritten before it is checked, so the visible text stays resized
                // even if the check fails.
                EmbedCode = EmbedCodeSizeHelper.GetEmbedCodeWithFixedSize(EmbedCode, ObjectContainerSize.Value);
            }

            // Create runs on a pool thread. The continuation is scheduled on the current
            // synchronization context so it can safely touch controls and set DialogResult.
            Task.Factory
                .StartNew(() => OnlineVideoFactory.Create(EmbedCode, false))
                .ContinueWith(task1 =>
                {
                    try
                    {
                        // Result rethrows any exception from Create wrapped in an
                        // AggregateException, which the catch below handles.
                        video = task1.Result;
                        if (video == null)
                        {
                            MessageBoxEx.ShowInformation(
                            VideoEmbedCodeErrorText);
                            ReadyTextBoxForUserCorrection();
                        }
                        else if (video.Restricted)
                        {
                            ShowRestrictedVideoWarning(video.RestrictedReason);
                            ReadyTextBoxForUserCorrection();
                        }
                        else
                        {
                            FixEmbedCode();
                            // Setting DialogResult on a modal form closes it, and ShowDialog in
                            // Show then returns OK.
                            DialogResult = DialogResult.OK;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is sent to the error reporter without waiting for it, and
                        // the user sees the same message as for an unrecognised code.
                        Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                        MessageBoxEx.ShowInformation(
                            VideoEmbedCodeErrorText);
                        ReadyTextBoxForUserCorrection();
                    }
                    finally
                    {
                        // Runs in every outcome, so the buttons and cursor are restored even when
                        // validation fails.
                        okButton.Enabled = true;
                        cancelButton.Enabled = true;
                        Application.UseWaitCursor = false;
                        Cursor.Current = Cursors.Default;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void ReadyTextBoxForUserCorrection()
        {
            textBox.Focus();
            textBox.SelectAll();
        }

        void FixEmbedCode()
        {
            // Online sources keep the user's code; any other source type has its code replaced by
            // the video's own EmbedCode.
            if (video.SourceType == VideoSourceType.Online)
            {
                // it's already correct!
                return;
            }

            // remove all other strings and just provide the iframe embed code
            EmbedCode = video.EmbedCode;
        }

        #region Windows Form Designer generated code

        readonly IContainer components = null;

        MetroLabel labelTitle;
        MetroTextBox textBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoEmbedCodeForm));
            this.labelTitle = new MetroLabel();
            this.textBox = new MetroTextBox();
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
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = null;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.labelTitle);
            this.Name = "VideoEmbedCodeForm";
            this.Controls.SetChildIndex(this.labelTitle, 0);
            this.Controls.SetChildIndex(this.textBox, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
