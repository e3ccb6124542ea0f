/*
 * Provides a publish target page for this output that defaults to the shared publish format and to
 * no mobile player. Both constructors run the same layout setup, so a new page and one built from
 * an existing target get the same control names.
 */
using static Zaldaren.Windows.Forms.Common;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish
{
    public class SwfTarget : PublishMobileTarget
    {
        private readonly System.ComponentModel.IContainer components = null;

        protected SwfTarget()
        {
            this.InitializeComponent();
        }

        protected override PublishFormat PublishFormatDefault => PublishConstants.DefaultPublishFormat;

        protected override bool UseMobilePlayerDefault => false;

        protected SwfTarget(IPublishTarget target) : base(target)
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the inherited mobile label and link get their accessible
        /// names, then applied in a single pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelMobile.AccessibleName = "labelMobile";
            this.linkLabelLearnMore.AccessibleName = "linkLabelLearnMore";
            this.Name = "SwfTarget";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
