/*
 * A layout slide that counts its users. AddRef and Release each return an int and can name the
 * slide. UseCount reads the count, and ResetUseCounts resets it. The layout carries guids for
 * internal identity, import and copying, as well as a thumbnail drawing theme and a catalog layer.
 * DrawShapes draws its shapes onto a Graphics for a slide and theme, with an optional bitmap and
 * language.
 */
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design;

public interface IBaseLayout : ISlide, ISubSlideProperties
{
    int UseCount { get; }

    Guid InternalGuid { get; set; }

    CatalogViewLayer Layer { get; set; }

    DrawingTheme ThumbnailDrawingTheme { get; set; }

    Guid ImportInternalGuid { get; set; }

    Guid CopyGuid { get; set; }

    Guid CopyVersionGuid { get; set; }

    IHistoryData OwnerList { get; }

    bool HasVisibleShapes { get; }

    bool HasBackgroundShapes { get; }

    bool SupportsLayouts { get; }

    void ResetUseCounts();

    int AddRef(ISlideBase slide = null);

    int Release(ISlideBase slide = null);

    List<IPlayerShape> GetShapesCore(IPlayerService service);

    /// <summary>
    /// The new modifier hides an inherited SelectionChange with the same signature.
    /// </summary>
    new void SelectionChange(params object[] values);

    void DrawShapes(Graphics g, IImageContext context, ISlideBase slide, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null,
        ILanguage language = null);
}
