/*
 * Holds one slide layer's display state: its identifier, name, visibility flags, thumbnail
 * factory, presentation mode and type. Every value is set once in the constructor and exposed
 * through get-only properties. Equality and hashing depend on the identifier alone.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.SlideLayers
{
    public sealed class SlideLayer : ISlideLayer
    {
        public SlideLayerType Type { get; }

        public bool BaseLayer { get; }

        public bool HasProperties { get; }

        public bool VisibilityLocked { get; }

        public Guid Identifier { get; }

        public string Name { get; }

        /// <summary>
        /// The factory is called with an int and an Action and may return null, so callers must
        /// handle a missing image.
        /// </summary>
        public Func<int, Action, Image?> ThumbnailFactory { get; }

        public bool Visible { get; }

        public SlideLayerPresentAs PresentAs { get; }

        public SlideLayer(
            Guid identifier,
            string name,
            bool visible,
            bool visibilityLocked,
            Func<int, Action, Image?> thumbnailFactory,
            bool hasProperties,
            bool baseLayer,
            SlideLayerPresentAs presentAs,
            SlideLayerType type )
        {
            Identifier = identifier;
            Name = name;
            Visible = visible;
            VisibilityLocked = visibilityLocked;
            ThumbnailFactory = thumbnailFactory;
            HasProperties = hasProperties;
            BaseLayer = baseLayer;
            PresentAs = presentAs;
            Type = type;
        }

        public override bool Equals( object? obj )
        {
            // A null argument or any other object that is not a SlideLayer compares unequal, even
            // one that implements ISlideLayer.
            if (obj is not SlideLayer otherSlideLayer)
            {
                return false;
            }

            // A layer renamed or hidden between two snapshots still equals its earlier instance.
            return Identifier == otherSlideLayer.Identifier;
        }

        public override int GetHashCode()
        {
            // Uses only Identifier, so two layers that are Equal but differ in name or
            // visibility hash the same, for example as a renamed copy.
            return Identifier.GetHashCode();
        }
    }
}
