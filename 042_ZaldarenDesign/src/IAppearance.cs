/*
 * Declares the contract for an object's visual formatting: fill, line, glow, soft edge, inner
 * stroke, overlay, shadow, reflection, 3D format and default text settings, plus the theme colour
 * scheme and the quick and background styles. The interfaces it extends bring in asset use, undo
 * and redo, history, binary and XElement serialization, a deserialization callback and disposal.
 * Callback links it to a host that supplies the undo manager, assets, slide and theme colours.
 * Changes are reported through Changing, NotifyAppearanceChanged and the AppearanceChanged event.
 * Drawing goes through the Paint overloads onto GDI+ Graphics, and the Set methods carry the
 * format onto player vector data.
 */
using Zaldaren.Enums;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
namespace Zaldaren.Design;

public interface IAppearance : IAssetUser, IAssetConsumer, IHistoryData, ISerializable, IUndoGroupParticipant, IDisposable,
    IAssignData, IDeserializationCallback, IXElementCreator, IUndoRedoObject
{
    IAssets Assets { get; }

    IMargins Margins { get; set; }

    FillType FillType { get; set; }
    LineType LineType { get; set; }

    ReflectionType ReflectionType { get; set; }
    GlowType GlowType { get; set; }
    ThemeColor GlowColor { get; set; }
    int GlowSpread { get; set; }

    SoftEdgeType SoftEdgeType { get; set; }
    float SoftEdgeSpread { get; set; }

    bool InnerStroke { get; set; }
    ThemeColor InnerStrokeColor { get; set; }
    int InnerStrokeWidth { get; set; }

    FillType OverlayFillType { get; set; }
    bool Shine { get; set; }

    bool UsesDefaults { get; }

    bool Visible { get; }
    bool HasFormat3D { get;}
    bool HasEffects { get; }
    ThemeColor ForeColor { get; set; }
    bool HasForeColor { get; }
    ThemeColor LinkColor { get; }

    string DefaultFontName { get; set; }
    float DefaultFontSize { get; set; }

    ThemeColor DefaultForeColor { get; set; }
    Color DefaultLinkColor { get; set; }
    FontStyle DefaultFontStyle { get; set; }
    ITextStyleRef DefaultTextStyle { get; set; }

    CapitalizationType DefaultCapitalizationType { get; set; }

    Guid QuickStyleGuid { get; }
    IQuickStyle QuickStyle { get; set; }
    IBackgroundStyle BackgroundStyle { get; set; }
    /// <summary>
    /// Get-only here; IBackgroundStyle, which extends IAppearance, redeclares ColorScheme with a
    /// setter and a default of Light.
    /// </summary>
    ThemeColorScheme ColorScheme { get; }
    /// <summary>
    /// With no value stored, the override reads as Default (no override).
    /// </summary>
    [DefaultValue(ThemeColorScheme.Default)]
    public ThemeColorScheme ColorSchemeOverride { get; set; }

    /// <summary>
    /// Has the same type as its owner, so one appearance can hold another.
    /// </summary>
    IAppearance AdornmentAppearance { get; set; }
    ISolid SolidFill { get; }
    IGradient GradientFill { get; set; }
    IPictureFill PictureFill { get; }
    IPatternFill PatternFill { get; }
    ILineStyle LineStyle { get; set; }
    ISolid SolidLine { get; }
    IGradient GradientLine { get; }
    IShadow Shadow { get; }
    /// <summary>
    /// Nullable, so besides on and off it can hold no value at all.
    /// </summary>
    bool? DefaultTextShadow { get; set; }
    IFormat3D Format3D { get; set; }
    IGradientOverlay GradientOverlayFill { get; }

    Guid AssetLibraryAssetGuid { get; }

    IAppearanceCallback Callback { get; set; }

    bool LivePreviewing { get; }

    bool HasTransparentFill { get; }

    float StrokeWidthInPixels { get; }
    PenAlignment PenAlignment { get; set; }
    bool Suspended { get; }
    IAppearancePrivateData PrivateData { get; }

    /// <summary>
    /// Returns a new appearance, while CopyFrom takes a source appearance and returns nothing.
    /// </summary>
    IAppearance DeepClone();

    /// <summary>
    /// IAppearanceCallback has a matching GetDefaultAppearance that also receives the asking
    /// appearance as sender.
    /// </summary>
    IAppearance GetDefaultAppearance(AppearanceDefault prop);
    void AddChildAppearance(object key, IAppearance appearance);

    /// <summary>
    /// The shadow is included unless includeShadow is passed as false.
    /// </summary>
    RectangleF DisplayRectangle(RectangleF clipRect, bool includeShadow = true);

    void Suspend();
    void Resume();

    void BeginUpdate();
    void EndUpdate();

    void BeginLivePreview();
    void EndLivePreview();

    /// <summary>
    /// Gives a concrete Color for the given DrawingTheme, whereas ForeColor holds a ThemeColor.
    /// </summary>
    Color GetForeColorValue(DrawingTheme drawingTheme);

    /// <summary>
    /// Method forms of the DefaultFontSize property; ScaleDefaultFontSize takes a scale factor
    /// instead of a size.
    /// </summary>
    float GetDefaultFontSize();
    void SetDefaultFontSize(float fontSize);

    void ClearCache();


    void Reset();
    void ResetPictureFormat();

    void SetPictureStyle(IPictureStyle pictureStyle);
    void CopyFrom(IAppearance source);



    void Change(bool restore = false);

    void HardcodeThemeColors(DrawingTheme drawingTheme);


    void FlattenHierarchy(DrawingTheme drawingTheme);

    event EventHandler AppearanceChanged;

    /// <summary>
    /// The nine Paint overloads differ in which of path, rotation, state, rotateWithShape and
    /// itemBounds they take. In all of them transform defaults to null, but state defaults to All
    /// only in the first two.
    /// </summary>
    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        AppearanceDrawState state = AppearanceDrawState.All,
        Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        float rotation,
        AppearanceDrawState state = AppearanceDrawState.All,
        Matrix transform = null);


    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        float rotation,
        AppearanceDrawState state,
        RectangleF itemBounds,
        Matrix transform = null);



    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path,
        AppearanceDrawState state, Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        GraphicsPath path, float rotation,
        Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        GraphicsPath path, float rotation,
        AppearanceDrawState state,
        Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        GraphicsPath path, float rotation,
        AppearanceDrawState state,
        bool rotateWithShape,
        Matrix transform = null);

    void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r,
        GraphicsPath path, float rotation,
        AppearanceDrawState state,
        bool rotateWithShape,
        RectangleF itemBounds,
        Matrix transform = null);

    /// <summary>
    /// Unlike Paint, it takes every parameter explicitly, including a GraphicsState, and only
    /// transform is optional.
    /// </summary>
    void PaintFill(PaintLayerEventArgs e, Graphics g, GraphicsPath path,
        RectangleF r,
        AppearanceDrawState state,
        float rotation,
        GraphicsState gstate,
        bool rotateWithShape,
        RectangleF itemBounds,
        Matrix transform = null);

    /// <summary>
    /// rotation defaults to 0 and strokeWidth to 1.
    /// </summary>
    void SetShadow(bwVectorData v, DrawingTheme drawingTheme, RectangleF bounds, float rotation = 0, float strokeWidth = 1);
    /// <summary>
    /// Takes the player service, vector shape and vector data together; forceFill defaults to
    /// false.
    /// </summary>
    void SetAppearance(IPlayerService service, bwVectorShape vectorShape, bwVectorData v, RectangleF r, AppearanceDrawState state,
        RectangleF itemBounds, float rotation, bool forceFill = false);

    void SetReflection(bwVectorData v);

    void Set3DFormat(bwVectorData v, RectangleF bounds);

    bool IsCopyOperation(StreamingContext context);
    bool SupportsEffect(VisualEffect effect);
    /// <summary>
    /// Receives the property being changed with its old and new values, whereas
    /// NotifyAppearanceChanged takes no arguments.
    /// </summary>
    void Changing(AppearanceProp prop, object oldValue, object newValue);
    void NotifyAppearanceChanged();

    /// <summary>
    /// The createAction receives an XElement.
    /// </summary>
    XElement CreateXElement(IXWriter writer, XName name, Action<XElement> createAction);

    void ScaleDefaultFontSize(float scale);
}
