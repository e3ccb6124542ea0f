/*
 * Event data pairing a background style with a flag that is true from apply-to-all paths and false
 * from apply-to-selected-slides.
 */
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class BackgroundStyleEventArgs : EventArgs
    {
        public IBackgroundStyle BackgroundStyle { get; }
        public bool ApplyToAll { get; }
        public BackgroundStyleEventArgs(IBackgroundStyle backgroundStyle, bool applyToAll)
        {
            BackgroundStyle = backgroundStyle;
            ApplyToAll = applyToAll;
        }
    }
}
