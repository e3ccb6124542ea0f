/*
 * Provides a base settings panel for a publish target that can swap its content for a centred
 * progress bar and labels while publishing runs. The progress methods move onto the UI thread and
 * clamp their values. ShowProgress records which child controls were visible, so hiding progress
 * brings back only those. Compression settings are read by parsing the AudioSettingsXml string for
 * an "option" element under the global compression node and converting one attribute, with a
 * default when the string, node or attribute is missing. Validity and publishing flags are pushed
 * to the parent form, and setting Languages calls a virtual hook and then raises an event.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Translation;
using Zaldaren.Doubles.Xml;

namespace Zaldaren.Windows.Forms.Publishing
{
    [ToolboxItem(false)]
    public class BaseTarget : BaseUserControl,
        IBaseTarget
    {
        #region Base Members

        private readonly System.ComponentModel.Container components;

        #region Constants

        /// <summary>
        /// Joined with GlobalAudioCompressionPrefix this gives "global_publishcompression", the
        /// element name GetAttribValue looks for.
        /// </summary>
        protected const string PublishCompressionNodeName = "publishcompression";

        #endregion

        /// <summary>
        /// progressBar and labelProgress are created in InitializeComponent, so they exist in every
        /// instance.
        /// </summary>
        protected MetroProgressBar progressBar;
        protected ProgressLabel labelProgress;
        /// <summary>
        /// Only created when localization is available; otherwise it stays null, which is why every
        /// use is null-checked or null-conditional.
        /// </summary>
        protected ProgressLabel labelProgressLanguage;

        protected BaseTarget()
        {
            // Must run first so progressBar and labelProgress exist before anything below or any
            // resize calls CenterProgressBar.
            InitializeComponent();

            if (!IDE.DesignMode)
            {
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.Dock = IDE.DesignMode ? DockStyle.None : DockStyle.Fill;

                if (Features.Localization.IsAvailable(false))
                {
                    // SupportsCombiningLanguagesIntoSinglePackage is virtual, so a derived
                    // override runs here before the derived constructor body has executed.
                    LanguageOutputType = this.SupportsCombiningLanguagesIntoSinglePackage
                        ? LanguageOutputType.CombinedIntoOneFolder
                        : LanguageOutputType.SeparatedIntoIndividualFolders;

                    labelProgressLanguage = new ProgressLabel() { LabelType = MetroLabelType.SubHeader, Visible = false };
                    base.Controls.Add(labelProgressLanguage);
                }
            }
        }

        /// <summary>
        /// The initializer runs before the constructor body, so the constructor's assignment
        /// replaces this default when localization is available.
        /// </summary>
        public LanguageOutputType LanguageOutputType { get; set; } = LanguageOutputType.CombinedIntoOneFolder;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string AudioSettingsXml { get; set; } = string.Empty;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static string GlobalAudioCompressionPrefix { get { return "global_"; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string LegacyAudioCompressionPrefix { get { return string.Empty; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPublishTarget Target { get; }

        private bool isValid = true;
        private bool publishing = true;

        /// <summary>
        /// Chains to the protected constructor so all control setup is done before Target is
        /// stored; Target stays null when only the protected constructor is used.
        /// </summary>
        public BaseTarget(IPublishTarget target)
            : this()
        {
            this.Target = target;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsValid
        {
            get
            {
                // A target whose feature is disabled always reports invalid, whatever value was
                // last stored.
                if (this.Target != null && !this.Target.FeatureEnabled)
                    return false;
                return isValid;
            }
            set
            {
                isValid = value;
                // The stored flag is forwarded so the parent form's validity follows this panel.
                SetIsValid(base.ParentForm as IPublish, isValid);
            }
        }

        /// <summary>
        /// Runs the panel's validation; false when it cancels.
        /// </summary>
        public bool NotifyValidating()
        {
            // A new CancelEventArgs starts with Cancel false, so the result is true unless a
            // Validating handler cancels.
            var e = new CancelEventArgs();
            OnValidating(e);
            return !e.Cancel;
        }

        private void SetIsValid(IPublish publish, bool isPublishValid)
        {
            // Does nothing without an IPublish parent form; only the panel of the currently
            // selected tab may change the form's validity.
            if (publish != null)
                if (object.ReferenceEquals(publish.SelectedTab.Target.UI, this))
                    publish.IsValid = isPublishValid;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Publishing
        {
            get { return publishing; }
            set
            {
                publishing = value;
                Form frm = base.ParentForm;
                // Unlike SetIsValid, this checks for the concrete Publish form type, so other
                // IPublish forms are not updated.
                if (frm is Publish)
                    ((Publish)frm).Publishing = publishing;
            }
        }

        /// <summary>
        /// Snapshot of the children that were visible when progress was shown; used to bring back
        /// exactly those when it is hidden.
        /// </summary>
        private readonly List<Control> m_alVisibleControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();
        private bool showProgress;
        private float progress;

        public bool IsProgressShown
        {
            get { return showProgress; }
        }

        public virtual void ShowProgress(bool show)
        {
            this.ShowProgressCore(show);
        }

        public void ShowProgressCore(bool show)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so a background caller waits until the UI has switched,
                // unlike the progress setters, which use BeginInvoke.
                Invoke(new ShowProgressDelegate(ShowProgressCore), new object[] { show });
                return;
            }

            // Needed because a second "show" would take its snapshot after every child is already
            // hidden and lose the list to restore.
            if (showProgress == show)
                return;

            this.showProgress = show;

            if (show)
            {
                m_alVisibleControls.Clear();
                // Every child is hidden, including the progress controls themselves; only the ones
                // visible at that moment are recorded.
                foreach (Control c in this.Controls)
                {
                    if (c.Visible)
                        m_alVisibleControls.Add(c);
                    c.Hide();
                }

                // Positioned before showing so the layout uses the panel's current size.
                CenterProgressBar();
                progressBar.Show();
                labelProgress.Show();
                labelProgressLanguage?.Show();
            }
            else
            {
                progressBar.Hide();
                labelProgress.Hide();
                labelProgressLanguage?.Hide();

                // Only the recorded controls return; a child that was hidden before progress was
                // shown stays hidden.
                foreach (Control c in m_alVisibleControls)
                    c.Show();

                this.progressBar.Hide();
                this.labelProgress.Hide();
                labelProgressLanguage?.Hide();
            }
            // Invalidate(true) covers the children too, and Update paints right away instead of
            // waiting for the message loop.
            this.Invalidate(true);
            this.Update();
        }

        /// <summary>
        /// Builds a fixed 16-bit, 44100 Hz settings string in which only the encoding bitrate
        /// varies. For example, AudioSettingsXml "&lt;global_publishcompression&gt;&lt;option
        /// audio=\"64\"/&gt;&lt;/global_publishcompression&gt;" gives bitrate="64"; with no usable
        /// attribute the bitrate is 56.
        /// </summary>
        public string PublishAudioSettingsXml()
        {
            string strDefaultCompressionBitrate = 56.ToString();

            if (!string.IsNullOrEmpty(this.AudioSettingsXml))
            {
                string bitrate = GetAttribValue(this.AudioSettingsXml,
                    GlobalAudioCompressionPrefix + PublishCompressionNodeName, "option",
                    "audio");

                if (string.IsNullOrEmpty(bitrate))
                    bitrate = strDefaultCompressionBitrate;

                return "<audiosettings><recording bits=\"16\" frequency=\"44100\"/><encoding bitrate=\"" + bitrate + "\" frequency=\"44100\"/></audiosettings>";
            }
            return "<audiosettings><recording bits=\"16\" frequency=\"44100\"/><encoding bitrate=\"" + strDefaultCompressionBitrate + "\" frequency=\"44100\"/></audiosettings>";
        }

        public int AudioBitrate
        {
            get
            {
                // XmlConvert.ToInt32 throws FormatException on non-integer attribute text, and
                // GetCompressionSetting does not catch converter errors.
                return this.GetCompressionSetting("audio", 56, XmlConvert.ToInt32);
            }
        }

        public int JpegQuality
        {
            get
            {
                return this.GetCompressionSetting("jpeg", 100, XmlConvert.ToInt32);
            }
        }

        public int VideoQuality
        {
            get
            {
                return this.GetCompressionSetting("video", 5, XmlConvert.ToInt32);
            }
        }

        public bool NormalizeAudio
        {
            get
            {
                // Only the exact text "1" counts as true; "true" or "yes" give false.
                string defaultValue = "0";

                var result = GetCompressionSetting("normalizeAudio", defaultValue, x => x);

                return result == "1";
            }
        }

        public bool ShouldStreamVideo
        {
            get
            {
                // bool.Parse accepts "true" or "false" in any case and throws on other text such
                // as "1".
                return this.GetCompressionSetting("adaptiveVideo", false, bool.Parse);
            }
        }

        public event EventHandler LanguagesChangedEvent;

        public IList<ILanguage> Languages
        {
            get { return languages; }
            // No equality check: every assignment calls the hook and raises the event. The hook
            // runs first, so a derived class has updated before subscribers are notified.
            set
            {
                languages = value;
                LanguagesChanged();
                LanguagesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void LanguagesChanged() { }

        private IList<ILanguage> languages = new List<ILanguage>();

        public virtual bool SupportsCombiningLanguagesIntoSinglePackage =>
            Features.Localization.IsAvailable(false);

        public virtual bool MustPublishPrimaryLanguage => false;

        /// <summary>
        /// Gets its result from the "option" element's attribute and returns defaultValue when the
        /// XML is empty, cannot be parsed, or lacks the node or attribute.
        /// </summary>
        private T GetCompressionSetting<T>(string attributeName, T defaultValue, Func<string, T> attributeConverter)
        {
            if (string.IsNullOrEmpty(AudioSettingsXml))
            {
                return defaultValue;
            }

            string _globalCompression = GlobalAudioCompressionPrefix + PublishCompressionNodeName;

            var attribVal = GetAttribValue(AudioSettingsXml, _globalCompression, "option", attributeName);
            if (string.IsNullOrEmpty(attribVal))
            {
                return defaultValue;
            }

            return attributeConverter(attribVal);
        }

        /// <summary>
        /// True only for a non-null node and a non-empty attribute name that the node actually
        /// carries.
        /// </summary>
        private static bool HasAttributeNode(XmlNode node, string attributeName)
        {
            return (node != null && !string.IsNullOrEmpty(attributeName) && node.Attributes[attributeName] != null);
        }

        /// <summary>
        /// Parses the XML on every call. The root node is first looked for as a child of the
        /// document element, then as the document element itself. For example,
        /// "&lt;settings&gt;&lt;global_publishcompression&gt;&lt;option
        /// jpeg=\"80\"/&gt;&lt;/global_publishcompression&gt;&lt;/settings&gt;" with "jpeg" gives
        /// "80". Any exception, including malformed or empty XML, is swallowed and gives an empty
        /// string.
        /// </summary>
        private static string GetAttribValue(string xml, string rootNodeName, string subNodeName, string attributeName)
        {
            string attribVal = string.Empty;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
                XmlNode publishOptionRootNode = doc.DocumentElement.SelectSingleNode(rootNodeName);
                if (publishOptionRootNode == null &&
                    doc.DocumentElement.Name == rootNodeName)
                {
                    publishOptionRootNode = doc.DocumentElement;
                }

                if (publishOptionRootNode != null)
                {
                    XmlNode subNode = publishOptionRootNode.SelectSingleNode(subNodeName);
                    if (HasAttributeNode(subNode, attributeName))
                    {
                        attribVal = subNode.Attributes[attributeName].Value;
                    }
                    subNode = null;
                    publishOptionRootNode = null;
                }
            }
            catch
            {
            }
            doc = null;
            return attribVal;
        }

        public void HideProgress()
        {
            ShowProgress(false);
        }

        /// <summary>
        /// Changes under 0.001 are ignored, which avoids repainting on tiny steps. Values above
        /// Maximum are capped, and the bar gets the rounded value: 42.6 becomes 43. Refresh
        /// repaints at once.
        /// </summary>
        private float Progress
        {
            get { return progress; }
            set
            {
                if (Math.Abs(progress - value) > 0.001f)
                {
                    if (value > this.progressBar.Maximum)
                        value = this.progressBar.Maximum;

                    progress = value;
                    progressBar.Value = (int)Math.Round(progress);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues the call and returns at once, so a worker thread is not blocked.
        /// Input is clamped first: -5 becomes 0 and 150 becomes 100.
        /// </summary>
        public void SetProgressPercent(float pct)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate () { SetProgressPercent(pct); return; });
                return;
            }

            if (pct < 0)
                pct = 0;
            else if (pct > 100)
                pct = 100;

            // At 100 the bar is set to Maximum directly, and the private progress field is set to
            // match.
            if (pct == 100)
            {
                this.progress = pct;
                this.progressBar.Value = this.progressBar.Maximum;
                this.progressBar.PerformStep();
                this.progressBar.Refresh();
            }
            else
                this.Progress = pct;
        }

        /// <summary>
        /// Goes through the Progress setter, so the small-change threshold and the Maximum cap
        /// apply to the new total as well.
        /// </summary>
        public void StepProgress(float stepBy)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate () { StepProgress(stepBy); return; });
                return;
            }

            this.Progress += stepBy;
        }

        public void SetProgressText(string text)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate () { SetProgressText(text); return; });
                return;
            }

            // Newlines become spaces so the label stays on one line: "Encoding" + NewLine +
            // "video" becomes "Encoding video".
            labelProgress.Text = text.Replace(Environment.NewLine, " ");
        }

        public void SetProgressLanguage(ILanguage language)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate () { SetProgressLanguage(language); return; });
                return;
            }

            // Nothing is shown when localization is unavailable, because labelProgressLanguage is
            // then never created.
            if (labelProgressLanguage == null)
                return;
            // Shows the language's native name above the bar.
            labelProgressLanguage.Text = language.DisplayNativeName;
            labelProgressLanguage.Refresh();
        }

        /// <summary>
        /// The bar fills the width less 56 pixels, leaving 28 on each side. At the default 456x344
        /// size with a 26-pixel bar: width 400, left 28, top 159. The text label starts 8 pixels
        /// below the bar, and the language label ends 8 pixels above it.
        /// </summary>
        protected void CenterProgressBar()
        {
            progressBar.Width = this.Width - 56;
            progressBar.Left = (this.Width - progressBar.Width) / 2;
            progressBar.Top = (this.Height - progressBar.Height) / 2;
            labelProgress.Left = progressBar.Left;
            labelProgress.Top = progressBar.Bottom + 8;
            labelProgress.Width = progressBar.Width;

            if (labelProgressLanguage != null)
            {
                labelProgressLanguage.Left = progressBar.Left;
                labelProgressLanguage.Top = progressBar.Top - labelProgressLanguage.Height - 8;
                labelProgressLanguage.Width = progressBar.Width;
            }
        }

        /// <summary>
        /// Used by ShowProgressCore to call itself back on the UI thread.
        /// </summary>
        private delegate void ShowProgressDelegate(bool show);
        #region IPublishTab

        public virtual void UpdateParts()
        {
        }

        public virtual void DisableUi()
        {
        }

        public virtual void GetState(IXmlTextWriter writer)
        {

        }

        /// <summary>
        /// The state string is not read here; the base version only dispatches an OnSetState
        /// message that carries this panel.
        /// </summary>
        public virtual void SetState(string state)
        {
            ApplicationDispatcher.Messages.Dispatch(new Messages.OnSetState(this));
        }

        #endregion

        #region Legacy Component Designer generated code

        /// <summary>
        /// base.Dispose is always called, whether or not components is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both progress controls start hidden; their designer positions are replaced by
        /// CenterProgressBar on resize and when progress is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new Zaldaren.Windows.Forms.Metro.MetroProgressBar();
            this.labelProgress = new ProgressLabel();
            this.SuspendLayout();
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(104, 288);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(232, 26);
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            //
            // labelProgress
            //
            this.labelProgress.Location = new System.Drawing.Point(160, 312);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(200, 20);
            this.labelProgress.TabIndex = 1;
            this.labelProgress.Visible = false;
            //
            // BaseTarget
            //
            this.AccessibleName = "BaseUserControl";
            this.BackColor = System.Drawing.Color.Transparent;
            this.CausesValidation = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProgress);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BaseTarget";
            this.Size = new System.Drawing.Size(456, 344);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        #region Drawing

        #region DrawLine


        /// <summary>
        /// Fills the left two-thirds plus one pixel with a solid colour, then a gradient from that
        /// colour to BackColor across the rest. A lighter gradient is then drawn over a rectangle
        /// inset by one pixel. For a width of 300, 201 pixels are solid and 99 are gradient.
        /// </summary>
        protected void DrawLine(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            System.Drawing.Rectangle r1 = r;
            r1.Width = (int)(r.Width * 0.666666666666666667) + 1;
            using (System.Drawing.Brush b = new System.Drawing.SolidBrush(Color.FromArgb(185, 192, 206)))
                g.FillRectangle(b, r1);

            r1 = new System.Drawing.Rectangle(r1.Right, r1.Top, r.Width - r1.Width, r1.Height);
            using (var lb = new LinearBrush(r1, Color.FromArgb(185, 192, 206), this.BackColor, LinearGradientMode.Horizontal))
                g.FillRectangle(lb.Brush, r1);

            r.Inflate(-1, -1);
            using (var lb = new LinearBrush(r, Color.FromArgb(240, 241, 244), this.BackColor, LinearGradientMode.Horizontal))
                g.FillRectangle(lb.Brush, r);
        }

        #endregion

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (IDE.DesignMode)
            {
                base.OnPaintBackground(pevent);
                return;
            }

            bool entered = false;
            // At run time the background is painted only if the GDI lock is taken within two
            // seconds; otherwise this paint skips the background.
            using (GdiSafeLock.TryEnter(TimeSpan.FromSeconds(2), out entered))
            {
                if (entered)
                {
                    base.OnPaintBackground(pevent);
                }
            }
        }

        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (!IDE.DesignMode)
            {
                // Keeps the progress layout centred whenever the panel is resized at run time.
                this.CenterProgressBar();
            }
        }

        protected void CenterLabelOnControl(Control label, Control control)
        {
            // Centres the label vertically on the control. For a control at top 10 with height 21
            // and a label of height 14: 7/2 = 3.5 rounds to 4, so top is 14. A ComboBox adds 4
            // more, giving 18.
            label.Top = control.Top + (int)Math.Round((control.Height - label.Height) / 2f);
            if (control is ComboBox)
            {
                label.Top += 4;
            }
        }

        #region IControl Members

        /// <summary>
        /// These explicit IControl members forward to the inherited Control members, so callers
        /// using the interface get the normal control behaviour.
        /// </summary>
        string IControl.Name
        {
            get { return base.Name; }
        }

        string IControl.AccessibleName
        {
            get { return base.AccessibleName; }
        }

        bool IControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IControl.Focus()
        {
            return base.Focus();
        }

        void IControl.BringToFront()
        {
            base.BringToFront();
        }

        void IControl.SendToBack()
        {
            base.SendToBack();
        }

        object IControl.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }

        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return base.BeginInvoke(method);
        }

        Form IControl.FindForm()
        {
            return base.FindForm();
        }

        #endregion

        /// <summary>
        /// OnSetState's constructor is internal, so only this assembly can create the message; it
        /// carries the panel whose state was set.
        /// </summary>
        public static class Messages
        {
            public sealed class OnSetState
            {
                public IBaseTarget Target { get; }

                internal OnSetState(IBaseTarget target)
                {
                    Target = target;
                }
            }
        }
    }
}
