/*
 * Adapts a slide list control obtained on demand to ISlideListControlWrapper. The delegate is
 * invoked on every call, so each result reflects whatever control it returns at that moment. A
 * null control gives a null scene or empty arrays.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.UI.Interaction;

namespace ElbeLia.TeamSlides
{
    internal sealed class SlideListControlWrapper : ISlideListControlWrapper
    {
        private readonly Func<ISlideListControl> slideListControlFunc;

        public SlideListControlWrapper(Func<ISlideListControl> slideListControlFunc)
        {
            this.slideListControlFunc = slideListControlFunc;
        }

        public IScene SelectedScene()
        {
            return slideListControlFunc.Invoke()?.SelectedScene();
        }

        public IReadOnlyList<ISlideBase> GetSlides()
        {
            return slideListControlFunc.Invoke()?.GetSlides() ?? new ISlideBase[0];
        }

        public IReadOnlyList<ISlide> SelectedSlides()
        {
            return slideListControlFunc.Invoke()?.SelectedSlides() ?? new ISlide[0];
        }
    }
}
