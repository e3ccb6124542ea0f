using System;

namespace Zaldaren.Design.Controls
{
    /// <summary>
    /// The slide of the tab page that became selected (null for a page without a slide, such as the
    /// story view's).
    /// </summary>
    public class SlidePageEventArgs : EventArgs
    {
        public SlidePageEventArgs(ISlidePage slide)
        {
            Slide = slide;
        }

        public ISlidePage Slide { get; }
    }
}
