/*
 * Carries the PictureRecolor chosen in the recolor popup to PictureRecolorSelected subscribers.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class PictureRecolorEventArgs
        : EventArgs
    {
        public PictureRecolor Recolor { get; }

        public PictureRecolorEventArgs(PictureRecolor recolor)
        {
            this.Recolor = recolor;
        }
    }
}
