using System;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// The picture style picked in the picture style gallery.
    /// </summary>
    public sealed class PictureStyleSelectedEventArgs : EventArgs
    {
        public PictureStyleSelectedEventArgs(IPictureStyle pictureStyle)
        {
            PictureStyle = pictureStyle;
        }

        public IPictureStyle PictureStyle { get; }
    }
}
