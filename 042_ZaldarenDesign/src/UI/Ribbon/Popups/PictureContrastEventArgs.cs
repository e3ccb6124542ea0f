/*
 * Carries the PictureContrast chosen in the contrast popup to PictureContrastSelected subscribers.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class PictureContrastEventArgs
        : EventArgs
    {
        public PictureContrast Contrast { get; }

        public PictureContrastEventArgs(PictureContrast contrast)
        {
            this.Contrast = contrast;
        }
    }
}
