using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// The resources tab's list (title and resource columns). The tab sets OwnerDraw, so the list
    /// draws its header, items and sub-items itself, the default way, without flicker.
    /// </summary>
    public sealed class ResourcesListView : ListView
    {
        public ResourcesListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }
    }
}
