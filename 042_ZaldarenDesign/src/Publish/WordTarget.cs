/*
 * Defines the Word-document publish target as a PublishTarget panel that sets its own name, title
 * text and control layout. It reports "word_" as its legacy audio prefix and does not support
 * combining languages into a single package. Both constructors are protected, so instances come
 * from derived types.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Doubles.Xml;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class WordTarget : PublishTarget
    {
        public const string WordDocumentFileExtensionX = ".docx";
        readonly IContainer components;

        protected WordTarget()
        {
            InitializeComponent();
        }

        protected WordTarget(IPublishTarget target)
            : base(target)
        {
            InitializeComponent();
            this.Name = this.AccessibleName = "WordTarget";
            this.labelLocation.Text = Resources.PublishWordTargetTitle;
            UpdateLanguagesUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adjusts only controls inherited from PublishTarget: accessible names for the metadata
        /// and description controls, and fixed positions and sizes for the property and progress
        /// controls.
        /// </summary>
        void InitializeComponent()
        {
            SuspendLayout();
            // 
            // buttonMetadata
            // 
            this.buttonMetadata.AccessibleName = "buttonMetadata";
            // 
            // labelDescription
            // 
            this.labelDescription.AccessibleName = "labelDescription";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.AccessibleName = "textBoxDescription";
            // 
            // labelProperties
            // 
            this.labelProperties.Location = new Point(30, 198);
            // 
            // panelProperties
            // 
            this.panelProperties.Location = new Point(30, 220);
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(30, 200);
            this.progressBar.Size = new Size(568, 23);
            this.progressBar.TabIndex = 4;
            // 
            // labelProgress
            // 
            this.labelProgress.Location = new Point(30, 255);
            this.labelProgress.Size = new Size(568, 20);
            // 
            // WordTarget
            // 
            this.BackColor = Color.Transparent;
            this.Name = "WordTarget";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// GetState and SetState only forward to the base class, so this target writes and reads
        /// nothing beyond what PublishTarget handles.
        /// </summary>
        public override void GetState(IXmlTextWriter writer)
        {
            base.GetState(writer);
        }

        public override void SetState(string state)
        {
            base.SetState(state);
        }

        public override string LegacyAudioCompressionPrefix
        {
            get { return "word_"; }
        }

        public override bool SupportsCombiningLanguagesIntoSinglePackage
        {
            get { return false; }
        }
    }
}
