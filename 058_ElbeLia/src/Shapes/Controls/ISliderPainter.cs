/*
 * Draws a slider in one style. It supplies default track and thumb heights and a thumb size
 * computed from the slider height and a scale factor. It seeds default appearances and shape
 * states, builds the thumb outline as a path, paints track and thumb onto a paint layer, and adds
 * track and thumb data to vector data. Track and thumb are handled by parallel pairs of methods,
 * each taking its own appearance and integer bounds.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Player;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls;

public interface ISliderPainter
{
    float DefaultTrackHeight { get; }

    float DefaultThumbHeight { get; }

    SizeF GetThumbSize(float sliderHeight, float thumbScale);

    void UpdateStates(IShapeStates states);

    void AddDefaultThumbAppearance(IAppearance appearance);

    void AddDefaultTrackAppearance(IAppearance appearance);

    GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance);

    void PaintTrack(PaintLayerEventArgs e, IAppearance trackAppearance, Rectangle trackBounds);

    void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds);

    void AddTrackVectorData(IPlayerService service,  bwVectorShape vectorShape, bwVectorData vectorData, Rectangle trackBounds, IAppearance trackAppearance);

    void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme);
}
