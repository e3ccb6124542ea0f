/*
 * Adapts a SlideBase from the timeline model to the ISlide interface used by the trigger view
 * models. Each property reads through to the wrapped slide when it is called. Properties that
 * return slides, shapes, markers or scenes build new wrappers on every access rather than caching
 * them. For that reason, equality and hashing go by the wrapped SlideBase, so two wrappers made
 * separately for the same slide compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Model.Player;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class SlideWrapper : ISlide
    {
        private readonly SlideBase slideBase;

        public SlideWrapper(SlideBase slideBase)
        {
            this.slideBase = slideBase;
            // FromEventPattern attaches a NameChanged handler for each subscriber and detaches it
            // when that subscription is disposed; the event arguments are dropped, so subscribers
            // only learn that the name changed.
            WhenNameChanged = Observable
                .FromEventPattern(handler => slideBase.NameChanged += handler, handler => slideBase.NameChanged -= handler)
                .Select(pattern => Unit.Default);
        }

        public Guid Guid => slideBase.Guid;
        public string Name => slideBase.Name;
        public IScene Scene => new SceneWrapper(slideBase.RootSlide.Scene);

        public string DisplayName => slideBase.DisplayName;

        /// <summary>
        /// Uses the lowercase resource text for a layer when the wrapped object is a SubSlide, and
        /// the slide text otherwise.
        /// </summary>
        public string SelfReferenceName => slideBase is SubSlide ? Zaldaren.Design.Properties.Resources.ThisLayerLower : Zaldaren.Design.Properties.Resources.ThisSlideLower;

        public IEnumerable<IShape> Shapes
        {
            get
            {
                // To ensure the shapes are wrapped
                return slideBase.Shapes.Select(shape => new ShapeWrapper(shape)).Cast<IShape>().ToList();
            }
        }
        public ISlide RootSlide
        {
            get
            {
                // A slide that is its own root returns this wrapper; any other slide gets a new
                // wrapper around its root.
                if (slideBase.RootSlide != slideBase)
                {
                    return new SlideWrapper(slideBase.RootSlide);
                }
                return this;
            }
        }

        public IEnumerable<ISlide> SubSlides
        {
            get
            {
                // Only a Slide carries sub-slides, so for any other SlideBase this returns an
                // empty list.
                var results = new List<ISlide>();
                var asSlide = slideBase as Slide;
                if (asSlide != null)
                {
                    foreach (var subSlide in asSlide.SubSlides)
                    {
                        results.Add(new SlideWrapper(subSlide));
                    }
                }
                return results;
            }
        }

        public IEnumerable<IMarker> Markers
        {
            get
            {
                // To ensure the markers are wrapped
                return slideBase.Markers.Select(marker => new MarkerWrapper(marker)).Cast<IMarker>().ToList();
            }
        }
        public INavigationConfiguration NavigationConfiguration => slideBase.RootSlide;

        public IObservable<Unit> WhenNameChanged { get; }


        public virtual bool IsLayer => !Equals(slideBase, slideBase.RootSlide);

        protected bool Equals(SlideWrapper other)
        {
            return Equals(slideBase, other.slideBase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check keeps a SlideWrapper from equalling an instance of a derived
            // wrapper type, which may override IsLayer.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((SlideWrapper)obj);
        }

        public override int GetHashCode()
        {
            return slideBase?.GetHashCode() ?? 0;
        }
    }
}
