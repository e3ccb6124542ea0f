/*
 * A merge-shapes ribbon menu item that shows a live preview while it is hot and hides the preview
 * when it stops being hot.
 */
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class MergeShapesMenuItem : RibbonMenuItem
    {
        public MergeShapesMenuItem(ICommand command) : base(command, string.Empty, true)
        {
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            base.OnHotChanged(changeType);
            if (base.Hot)
            {
                // Passes whether the hot state came from the mouse entering.
                Zaldaren.Design.UI.Ribbon.LivePreview.ShowLivePreview(this, changeType == HotStateChangeType.MouseEnter);
            }
            else
            {
                Zaldaren.Design.UI.Ribbon.LivePreview.HideLivePreview(this);
            }
        }
    }
}
