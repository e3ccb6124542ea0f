/*
 * Finds a shape by Guid among the slides reachable from the current trigger provider, scanning
 * them on every call unless a cache scope is open. BeginCache switches caching on and returns a
 * disposable that switches it off and empties the cache, so lookups between the two share results.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ShapeService : IShapeService
    {
        private readonly ICurrentTriggerProvider currentTriggerProvider;
        private readonly ConcurrentDictionary<Guid, Shape> shapeCache = new ConcurrentDictionary<Guid, Shape>();
        private bool isCachingEnabled;

        public ShapeService(ICurrentTriggerProvider currentTriggerProvider)
        {
            this.currentTriggerProvider = currentTriggerProvider;
        }

        public Shape FindShape(Guid shapeGuid)
        {
            if (!isCachingEnabled)
            {
                return GetShape();
            }

            // Whatever the scan returns is stored for that Guid until the scope ends, including a
            // null for a shape that was not found.
            return shapeCache.GetOrAdd(shapeGuid, guid => GetShape());

            // Gets the shape from the current trigger provider
            Shape GetShape()
            {
                var slides = new System.Collections.Generic.List<SlideBase>();

                // The provider may be a slide itself or a shape whose slide is used; anything else
                // leaves currentSlide null, which the null filter below drops.
                var currentSlide = this.currentTriggerProvider.LegacyProvider as SlideBase ?? (this.currentTriggerProvider.LegacyProvider as Shape)?.Slide;

                slides.Add(currentSlide);
                // For a sub-slide, the root slide and all its sibling sub-slides are searched as
                // well; Distinct removes the current sub-slide, which appears twice.
                if (currentSlide is SubSlide subs)
                {
                    slides.Add(subs.RootSlide);
                    slides.AddRange(subs.RootSlide.SubSlides);
                }

                return slides.Distinct().Where(slideBase => slideBase != null).SelectMany(slide => slide.Shapes)
                    .FirstOrDefault(shape => Equals(shape.Guid, shapeGuid));
            }
        }

        public IDisposable BeginCache()
        {
            this.isCachingEnabled = true;
            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                this.isCachingEnabled = false;
                this.shapeCache.Clear();
            });
        }
    }
}
