/*
 * Event arguments carrying one slide, set at construction and read-only afterwards.
 */
namespace Zaldaren.Design
{
    using System;

    public class SlideEventArgs : EventArgs
    {
        ISlideBase _element;

        public ISlideBase Slide
        {
            get { return _element; }
        }

        public SlideEventArgs(ISlideBase slide)
        {
            _element = slide;   
        }
    }
}
