/*
 * Declares a picture shape that uses assets and can be initialized from one, with crop, zoom,
 * brightness, contrast, recolor and blend settings. Its members cover editing state, producing
 * images for a given paint state and scale, and export to player stage objects as image data,
 * vector data or a metafile. Initialization comes through a family of overloads that target either
 * a placeholder or a slide and take a file name, an image or an image container.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Enums;
using Zaldaren.Model;
using Path=System.IO.Path;
using System;
using Zaldaren.Player;

namespace Zaldaren.Design.Shapes;

public interface IPictureShape : IShape, IAssetUser, IShapeInitializesFromAsset
{
    bool CanZoom { get; }
    BlendOperation BlendOperation { get; set; }
    bool Cropping { get; set; }
    bool Cropped { get; set; }
    bool IsCropping { get; }
    bool Zoom { get; set; }
    /// <summary>
    /// Nullable, so a picture can carry no crop value, apart from the Cropped flag and
    /// CropRectangle.
    /// </summary>
    PictureCrop? PictureCrop { get; set; }
    float BrightnessLevel { get; set; }
    float ContrastLevel { get; set; }
    RectangleF CropRectangle { get; set; }
    ThemeColor RecolorVariation { get; set; }
    PictureBrightness Brightness { get; set; }
    PictureContrast Contrast { get; set; }
    PictureRecolor Recolor { get; set; }
    ThemeColor BlendColor { get; set; }
    BlendMode BlendMode { get; set; }
    bool OptimizeAsset { get; }
    bool DrawAsShape { get; }
    RectangleF ImageBounds { get; }

    /// <summary>
    /// Exposes the shape's private data through its picture-specific interface, which also carries
    /// LastLocation and the last crop rectangle.
    /// </summary>
    IPictureShapePrivateData PrivatePictureShapeData { get; }
    RectangleF LastLocation { get; }
    bool HasTransparency { get; }
    void SetImage(Image value);
    bool Publish3X(Image image);
    IImageContainer GetFullImage();
    CachedBitmapPrimitive GetBitmapPrimitive();
    /// <summary>
    /// Takes the image size by reference, so the call can change the caller's size variable as well
    /// as returning the image data.
    /// </summary>
    Zaldaren.Bridgewater.Player.Objects.Data.bwImageData GetImageData(VectorDataArgs e, ref Size imageSize, SizeF targetSize);
    Size GetMaxImageSize(Image image, SizeF targetSize);
    int GetJpegQuality(IPlayerService playerService);
    void AddVectorData(VectorDataArgs e);
    IImageContainer GetImage();
    IImageContainer GetImage(Zaldaren.Drawing.Imaging.PaintState paintState, float scale);
    void SaveCrop();
    void Reset(bool resetSize);
    /// <summary>
    /// Placeholder overloads take a file name or an image container; slide overloads take a file
    /// name or an image, with an optional initial size or download Uri; customName defaults to null
    /// in every overload.
    /// </summary>
    void Initialize(IPlaceholder placeHolder, string fileName, string customName = null);
    void Initialize(ISlideBase slide, string fileName, string customName = null);
    void Initialize(ISlideBase slide, Image image, string customName = null);
    void Initialize(ISlideBase slide, Image image, Size? initialSize, string customName = null);
    void Initialize(IPlaceholder placeHolder, IImageContainer imageContainer, string customName = null);
    void Initialize(ISlideBase slide, Image image, Uri downloadUri, string customName = null);
    void Initialize(ISlideBase slide, Image image, Uri downloadUri, Size? initialSize, string customName = null);
    /// <summary>
    /// Returns a RectangleF, while ExportMetafile returns nothing; both take the target slide, the
    /// player service, the shape state, a file name, a stage object and a link id.
    /// </summary>
    RectangleF Export(bwSlideBase slide, IPlayerService service, IShapeStateInfo state, string fileName, bwStageObject stageObj, string linkId);
    void ExportMetafile(bwSlideBase slide, IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text,
                        string linkId, string fileName, bwStageObject stageObj);
}
