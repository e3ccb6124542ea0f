/*
 * Provides the base panel for one publish target. It adds a progress bar and a label, and it can
 * also host a properties panel created through an overridable factory. Saving and restoring state
 * go through the base class first and then through the properties panel. While a restore runs, a
 * flag is raised that subclasses can read. A wait cursor can be shown at any time and is removed
 * when progress is hidden or the panel is disposed. The explicit interface members pass straight
 * through to the matching Control members.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Doubles.Xml;

namespace Zaldaren.Windows.Forms.Publishing
{
    [ToolboxItem(false)]
    public class PublishTargetBase : BaseTarget, IPublishTargetBase
    {
        private readonly IContainer components;
        /// <summary>
        /// Created on demand by ShowWaitCursor. It is disposed by ShowProgress(false) or Dispose. A
        /// null value means no wait cursor is active.
        /// </summary>
        private WaitCursor waitCursor;
        /// <summary>
        /// This is true only while SetState runs. Subclasses read it through Updating to tell
        /// values being restored apart from user edits.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Stays null in design mode or when the factory returns null, so every use checks for null
        /// first.
        /// </summary>
        private readonly PublishPropertiesBase properties;

        #region " Constructor "

        /// <summary>
        /// This constructor only lays out the controls and never creates a properties panel.
        /// </summary>
        protected PublishTargetBase()
        {
            InitializeComponent();
        }

        public PublishTargetBase(IPublishTarget target) : base(target)
        {

            InitializeComponent();

            // In design mode, construction stops before the properties panel is created, which
            // leaves properties null.
            if (IDE.DesignMode) return;

            // CreatePropertiesInstance is virtual and is called from this constructor. An override
            // therefore runs before the derived constructor body and cannot rely on that class's
            // fields being set.
            this.properties = CreatePropertiesInstance(target);

            if (this.properties != null)
                Controls.Add(this.properties);

        }

        #endregion

        #region " IDisposable implementation "

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (waitCursor != null) waitCursor.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region " Progress bar handling "

        public void ShowWaitCursor()
        {
            if (waitCursor == null)
                waitCursor = new WaitCursor();
        }

        /// <summary>
        /// Hiding progress also ends any wait cursor from ShowWaitCursor. Showing progress leaves
        /// the cursor as it is.
        /// </summary>
        public override void ShowProgress(bool show)
        {
            base.ShowProgress(show);

            if (show == false && waitCursor != null)
            {
                waitCursor.Dispose();
                // Resetting to null lets a later ShowWaitCursor create a fresh cursor.
                waitCursor = null;
            }
        }

        #endregion

        private void InitializeComponent()
        {

            SuspendLayout();

            progressBar.Location = new System.Drawing.Point(28, 204);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(560, 23);
            labelProgress.Location = new System.Drawing.Point(28, 235);
            labelProgress.Name = "labelProgress";
            Name = "PublishTargetBase";
            Size = new System.Drawing.Size(616, 432);
            ResumeLayout(false);

        }

        private string folder = string.Empty;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Folder { get => folder; set => folder = value; }

        protected virtual bool Updating { get { return updating; } }

        public virtual void Activate() { }

        public virtual void UpdateTitle(string value) { }

        protected virtual PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target)
        {
            return new PublishPropertiesBase(target);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PublishPropertiesBase Properties { get { return this.properties; } }

        /// <summary>
        /// The base state is written first and the properties state after it. SetState passes the
        /// same state string to both.
        /// </summary>
        public override void GetState(IXmlTextWriter writer)
        {
            base.GetState(writer);

            if (this.properties != null)
                this.properties.GetState(writer);
        }

        public override void SetState(string state)
        {
            updating = true;

            try
            {
                base.SetState(state);

                if (this.properties != null)
                    this.properties.SetState(state);
            }
            finally
            {
                // The finally block clears the flag even when the base class or the properties
                // panel throws.
                updating = false;
            }
        }

        public void ResetProgress()
        {

            // Off the UI thread, the method posts itself back to the UI thread and returns at
            // once, so the reset happens later.
            if (InvokeRequired) BeginInvoke(new Action(ResetProgress));

            else progressBar.ResetProgress();
        }

        public virtual void ShowLoading()
        {

        }

        public virtual void HideLoading()
        {

        }

        Form IPublishTargetBase.ParentForm => this.ParentForm;

        string IControl.Name => base.Name;

        string IControl.AccessibleName => AccessibleName;

        bool IControl.Enabled { get => Enabled; set => Enabled = value; }

        bool IControl.Focus() => Focus();

        void IControl.BringToFront() => BringToFront();

        void IControl.SendToBack() => SendToBack();

        object IControl.Invoke(Delegate method) => Invoke(method);

        IAsyncResult IControl.BeginInvoke(Delegate method) => BeginInvoke(method);

        Form IControl.FindForm() => FindForm();
    }
}
