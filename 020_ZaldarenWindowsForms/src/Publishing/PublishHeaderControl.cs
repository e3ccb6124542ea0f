using System;
using System.Drawing;
using System.Windows.Controls;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// A banner the publish dialog shows above its targets (accessibility issues, translation
    /// offers): whether and how tall it shows, its background, and the dialog's events it follows.
    /// A header asks the dialog to close, hide or show it again through CloseRequested, HideRequested
    /// and ShowRequested.
    /// </summary>
    public abstract class PublishHeaderControl : UserControl
    {
        public event EventHandler CloseRequested;

        public event EventHandler HideRequested;

        public event EventHandler ShowRequested;

        public abstract bool ShouldShow { get; }

        public abstract int DesiredHeight { get; }

        public abstract Color BackgroundColor { get; }

        public virtual bool ShouldHideForTarget(IPublishTarget target) => false;

        public virtual void NotifyTargetChanged(IPublishTarget target)
        {
        }

        public virtual void NotifyPublishingChanged(bool isPublishing)
        {
        }

        public virtual void NotifyPublishClosed()
        {
        }

        protected void NotifyCloseRequested() => CloseRequested?.Invoke(this, EventArgs.Empty);

        protected void NotifyHideRequested() => HideRequested?.Invoke(this, EventArgs.Empty);

        protected void NotifyShowRequested() => ShowRequested?.Invoke(this, EventArgs.Empty);
    }
}
