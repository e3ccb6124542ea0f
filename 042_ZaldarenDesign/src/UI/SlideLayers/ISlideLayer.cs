using Zaldaren.Enums;
using System;
using System.Drawing;

namespace Zaldaren.Design.UI.SlideLayers
{
    /// <summary>
    /// One row in the slide layers list.
    /// </summary>
    public interface ISlideLayer
    {
        string Name { get; }
        bool Visible { get; }
        /// <summary>
        /// Indicates if this item is a base layer type or not
        /// </summary>
        bool BaseLayer { get; }

        /// <summary>
        /// Delegate to create a thumbnail image for this item.
        /// Returns a Func that takes the DPI as input and returns an Image
        /// Parent dpi, because children can override it and have different dpi values than their parents.
        /// </summary>
        Func<int, Action, Image> ThumbnailFactory { get; }

        /// <summary>
        /// Id of the item in the context the item was created from
        /// </summary>
        Guid Identifier { get; }

        /// <summary>
        /// Whether the layer has properties that can be edited.
        /// </summary>
        bool HasProperties { get; }
        /// <summary>
        /// When locked, the layer's visibility does not change.
        /// </summary>
        bool VisibilityLocked { get; }
        SlideLayerPresentAs PresentAs { get; }
        SlideLayerType Type { get; }
    }
}
