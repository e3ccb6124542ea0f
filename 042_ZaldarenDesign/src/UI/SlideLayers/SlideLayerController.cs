/*
 * Keeps one slide-layer manager for the currently selected slide. On each selection change in the
 * slide selection service, it disposes the old manager, builds a new one through the injected
 * factory and then raises its own SelectionChanged. Selected stays null until the first change.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.UI.SlideLayers
{
    public sealed class SlideLayerController : ISlideLayerController
    {
        private ISlideLayerManager? currentSlideLayerManager;
        public event EventHandler? SelectionChanged;

        public ISlideLayerManager? Selected => currentSlideLayerManager;

        public SlideLayerController( ISlideSelectionService slideSelectionService, Func<ITimeManagerController, ISlideLayerManager> slideLayerManagerFactory )
        {
            slideSelectionService.SelectionChanged += (sender, args) =>
            {
                currentSlideLayerManager?.Dispose();
                // A selection that is not an ITimeManagerController makes the cast yield null, and
                // that null is what the factory receives.
                currentSlideLayerManager = slideLayerManagerFactory( slideSelectionService.Selected as ITimeManagerController );
                OnSelectionChanged();
            };
        }

        public void Select( ISlideLayerManager? selected )
        {
            throw new NotSupportedException();
        }

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke( this, EventArgs.Empty );
        }
    }
}
