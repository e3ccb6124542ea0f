/*
 * Describes a ribbon gallery cursor image, with its hotspot point and icon container.
 */
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;

namespace ElbeLia;

public interface ICursorImageInfo : ICollectionItem, IRibbonGalleryButtonContent
{
    Point    Hotspot { get; }
    IImageContainer GetIcon();
}
