using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design;

/// <summary>
/// How a shape, slide or style looks: its fill, line, effects and text defaults. Each part that is
/// left at Default reads through to the appearance the callback hands back for it (the quick style,
/// the layout or the master), so only what the user set is stored. Changes go to the callback
/// before (OnAppearanceChanging) and after (OnAppearanceChanged) they are made.
/// </summary>
[Serializable]
public class Appearance : UndoableObject, IAppearance
{
    private IAppearanceCallback? callback;

    private FillType fillType;
    private LineType lineType;
    private FillType overlayFillType;
    private ReflectionType reflectionType;
    private GlowType glowType;
    private ThemeColor glowColor;
    private int glowSpread;
    private SoftEdgeType softEdgeType;
    private float softEdgeSpread;
    private bool innerStroke;
    private ThemeColor innerStrokeColor;
    private int innerStrokeWidth;
    private bool shine;
    private ThemeColor foreColor;
    private string? defaultFontName;
    private float defaultFontSize;
    private ThemeColor defaultForeColor;
    private Color defaultLinkColor;
    private FontStyle defaultFontStyle;
    private ITextStyleRef? defaultTextStyle;
    private CapitalizationType defaultCapitalizationType;
    private Guid quickStyleGuid;
    private IQuickStyle? quickStyle;
    private Guid backgroundStyleGuid;
    private IBackgroundStyle? backgroundStyle;
    private ThemeColorScheme colorSchemeOverride;
    private IAppearance? adornmentAppearance;
    private bool? defaultTextShadow;
    private PenAlignment penAlignment = PenAlignment.Center;
    private Guid assetLibraryAssetGuid;

    private IMargins? margins;
    private Solid? solidFill;
    private Gradient? gradientFill;
    private PictureFill? pictureFill;
    private PatternFill? patternFill;
    private LineStyle? lineStyle;
    private Solid? solidLine;
    private Gradient? gradientLine;
    private GradientOverlay? gradientOverlay;
    private Shadow? shadow;
    private Format3D? format3D;
    private Rotation3D? rotation3D;

    private readonly Dictionary<object, IAppearance> children = new();
    private int suspendCount;
    private int updateCount;
    private bool changedWhileUpdating;
    private bool livePreviewing;

    [field: NonSerialized]
    public event EventHandler? AppearanceChanged;

    #region Constructors

    public Appearance()
    {
    }

    public Appearance(IAppearanceCallback? callback) => this.callback = callback;

    public Appearance(Appearance other, CopyOptions copyOptions)
    {
        callback = other.callback;
        CopyFrom(other);
    }

    public Appearance(XElement xelement, IXContext context) => ReadXElement(xelement, context);

    protected Appearance(SerializationInfo info, StreamingContext context) => SetObjectData(info, context);

    #endregion

    #region Parts

    public IAssets Assets => callback?.Assets;

    public IAppearanceCallback Callback
    {
        get => callback;
        set => callback = value;
    }

    public IMargins Margins
    {
        get => margins ??= new Margins();
        set
        {
            Changing(AppearanceProp.None, margins, value);
            margins = value;
            Change();
        }
    }

    public ISolid SolidFill => solidFill ??= new Solid(this, EffectType.Fill);

    public IGradient GradientFill
    {
        get => gradientFill ??= new Gradient(this, EffectType.Fill);
        set
        {
            Changing(AppearanceProp.None, gradientFill, value);
            gradientFill = Own((Gradient)value);
            Change();
        }
    }

    public IPictureFill PictureFill => pictureFill ??= new PictureFill(this);
    public IPatternFill PatternFill => patternFill ??= new PatternFill(this);

    public ILineStyle LineStyle
    {
        get => lineStyle ??= new LineStyle(this);
        set
        {
            Changing(AppearanceProp.LineWidth, lineStyle, value);
            lineStyle = Own((LineStyle)value);
            Change();
        }
    }

    public ISolid SolidLine => solidLine ??= new Solid(this, EffectType.Line);
    public IGradient GradientLine => gradientLine ??= new Gradient(this, EffectType.Line);
    public IGradientOverlay GradientOverlayFill => gradientOverlay ??= new GradientOverlay(this, EffectType.Fill);
    public IShadow Shadow => shadow ??= new Shadow(this);

    public IFormat3D Format3D
    {
        get => format3D ??= new Format3D(this);
        set
        {
            Changing(AppearanceProp.Format3D, format3D, value);
            format3D = Own((Format3D)value);
            Change();
        }
    }

    public IRotation3D Rotation3D => rotation3D ??= new Rotation3D(this);

    private T? Own<T>(T? part) where T : AppearanceExtenderProvider
    {
        if (part != null)
        {
            part.Appearance = this;
        }
        return part;
    }

    #endregion

    #region Values

    /// <summary>
    /// A value left at Default reads through to the default appearance that the callback gives.
    /// </summary>
    public FillType FillType
    {
        get => fillType == FillType.Default ? GetDefaultAppearance(AppearanceDefault.Fill)?.FillType ?? FillType.None : fillType;
        set => Set(ref fillType, value, AppearanceProp.None);
    }

    public LineType LineType
    {
        get => lineType == LineType.Default ? GetDefaultAppearance(AppearanceDefault.Line)?.LineType ?? LineType.None : lineType;
        set => Set(ref lineType, value, AppearanceProp.LineType);
    }

    public FillType OverlayFillType
    {
        get => overlayFillType == FillType.Default ? GetDefaultAppearance(AppearanceDefault.Fill)?.OverlayFillType ?? FillType.None : overlayFillType;
        set => Set(ref overlayFillType, value, AppearanceProp.None);
    }

    public ReflectionType ReflectionType
    {
        get => reflectionType == ReflectionType.Default ? GetDefaultAppearance(AppearanceDefault.Effect)?.ReflectionType ?? ReflectionType.None : reflectionType;
        set => Set(ref reflectionType, value, AppearanceProp.Effect);
    }

    public GlowType GlowType
    {
        get => glowType == GlowType.Default ? GetDefaultAppearance(AppearanceDefault.Effect)?.GlowType ?? GlowType.None : glowType;
        set => Set(ref glowType, value, AppearanceProp.Effect);
    }

    public ThemeColor GlowColor
    {
        get => glowColor.IsEmpty ? GetDefaultAppearance(AppearanceDefault.Effect)?.GlowColor ?? glowColor : glowColor;
        set => Set(ref glowColor, value, AppearanceProp.Effect);
    }

    public int GlowSpread { get => glowSpread; set => Set(ref glowSpread, value, AppearanceProp.Effect); }

    public SoftEdgeType SoftEdgeType
    {
        get => softEdgeType == SoftEdgeType.Default ? GetDefaultAppearance(AppearanceDefault.Effect)?.SoftEdgeType ?? SoftEdgeType.None : softEdgeType;
        set => Set(ref softEdgeType, value, AppearanceProp.Effect);
    }

    public float SoftEdgeSpread { get => softEdgeSpread; set => Set(ref softEdgeSpread, value, AppearanceProp.Effect); }
    public bool InnerStroke { get => innerStroke; set => Set(ref innerStroke, value, AppearanceProp.Effect); }
    public ThemeColor InnerStrokeColor { get => innerStrokeColor; set => Set(ref innerStrokeColor, value, AppearanceProp.Effect); }
    public int InnerStrokeWidth { get => innerStrokeWidth; set => Set(ref innerStrokeWidth, value, AppearanceProp.Effect); }
    public bool Shine { get => shine; set => Set(ref shine, value, AppearanceProp.Effect); }

    public ThemeColor ForeColor
    {
        get => foreColor.IsEmpty ? GetDefaultAppearance(AppearanceDefault.Font)?.ForeColor ?? foreColor : foreColor;
        set => Set(ref foreColor, value, AppearanceProp.Font);
    }

    public bool HasForeColor => !foreColor.IsEmpty;

    public ThemeColor LinkColor => ThemeColor.FromColor(DefaultLinkColor);

    public string DefaultFontName
    {
        get => defaultFontName ?? GetDefaultAppearance(AppearanceDefault.Font)?.DefaultFontName;
        set => Set(ref defaultFontName, value, AppearanceProp.Font);
    }

    public float DefaultFontSize
    {
        get => defaultFontSize > 0 ? defaultFontSize : GetDefaultAppearance(AppearanceDefault.Font)?.DefaultFontSize ?? 0;
        set => Set(ref defaultFontSize, value, AppearanceProp.Font);
    }

    public ThemeColor DefaultForeColor
    {
        get => defaultForeColor.IsEmpty ? GetDefaultAppearance(AppearanceDefault.Font)?.DefaultForeColor ?? defaultForeColor : defaultForeColor;
        set => Set(ref defaultForeColor, value, AppearanceProp.Font);
    }

    public Color DefaultLinkColor
    {
        get => defaultLinkColor.IsEmpty ? GetDefaultAppearance(AppearanceDefault.Font)?.DefaultLinkColor ?? defaultLinkColor : defaultLinkColor;
        set => Set(ref defaultLinkColor, value, AppearanceProp.Font);
    }

    public FontStyle DefaultFontStyle { get => defaultFontStyle; set => Set(ref defaultFontStyle, value, AppearanceProp.Font); }

    public ITextStyleRef DefaultTextStyle
    {
        get => defaultTextStyle ?? GetDefaultAppearance(AppearanceDefault.Font)?.DefaultTextStyle;
        set => Set(ref defaultTextStyle, value, AppearanceProp.Font);
    }

    public CapitalizationType DefaultCapitalizationType
    {
        get => defaultCapitalizationType;
        set => Set(ref defaultCapitalizationType, value, AppearanceProp.Font);
    }

    public bool? DefaultTextShadow { get => defaultTextShadow; set => Set(ref defaultTextShadow, value, AppearanceProp.Font); }

    public Guid QuickStyleGuid => quickStyle?.Guid ?? quickStyleGuid;

    public IQuickStyle QuickStyle
    {
        get => quickStyle;
        set
        {
            Changing(AppearanceProp.QuickStyle, quickStyle, value);
            quickStyle = value;
            quickStyleGuid = value?.Guid ?? Guid.Empty;
            Change();
        }
    }

    public IBackgroundStyle BackgroundStyle
    {
        get => backgroundStyle;
        set
        {
            Changing(AppearanceProp.None, backgroundStyle, value);
            backgroundStyle = value;
            backgroundStyleGuid = value?.Guid ?? Guid.Empty;
            Change();
        }
    }

    /// <summary>
    /// The override wins; with none set, the callback's scheme (the slide's) is used.
    /// </summary>
    public ThemeColorScheme ColorScheme =>
        colorSchemeOverride != ThemeColorScheme.Default ? colorSchemeOverride : callback?.ColorScheme ?? ThemeColorScheme.Default;

    public ThemeColorScheme ColorSchemeOverride
    {
        get => colorSchemeOverride;
        set => Set(ref colorSchemeOverride, value, AppearanceProp.None);
    }

    public IAppearance AdornmentAppearance
    {
        get => adornmentAppearance;
        set => adornmentAppearance = value;
    }

    public Guid AssetLibraryAssetGuid => assetLibraryAssetGuid;

    public PenAlignment PenAlignment
    {
        get => callback?.PenAlignment ?? penAlignment;
        set => penAlignment = value;
    }

    #endregion

    #region Derived flags

    public bool UsesDefaults =>
        fillType == FillType.Default && lineType == LineType.Default && reflectionType == ReflectionType.Default &&
        glowType == GlowType.Default && softEdgeType == SoftEdgeType.Default && quickStyle == null;

    public bool Visible => FillType != FillType.None || LineType != LineType.None || HasEffects;

    public bool HasFormat3D => format3D != null && (Format3D.BevelTop != BevelType.None || Format3D.BevelBottom != BevelType.None || Format3D.Depth > 0);

    public bool HasEffects =>
        Shadow.Visible || ReflectionType is not (ReflectionType.None or ReflectionType.Default) ||
        GlowType is not (GlowType.None or GlowType.Default) || SoftEdgeType is not (SoftEdgeType.None or SoftEdgeType.Default);

    public bool HasTransparentFill =>
        FillType == FillType.None || (FillType == FillType.Solid && SolidFill.Color.Color.A < 255);

    public bool LivePreviewing => livePreviewing;

    public bool Suspended => suspendCount > 0;

    /// <summary>
    /// Width of the outline in pixels, 0 without a line.
    /// </summary>
    public float StrokeWidthInPixels => LineType is LineType.None ? 0 : LineWidthInPixels;

    protected virtual float LineWidthInPixels => LineStyle.LineWidth * LineStyle.LineWidthScale;

    public IAppearancePrivateData PrivateData => new AppearancePrivateData(this);

    #endregion

    #region Change notification

    private void Set<T>(ref T field, T value, AppearanceProp prop)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return;
        }

        Changing(prop, field, value);
        field = value;
        Change();
    }

    public void Changing(AppearanceProp prop, object oldValue, object newValue)
    {
        if (Suspended)
        {
            return;
        }

        if (CanRegisterUndo && callback?.UndoManager is { IsUndoingOrRedoing: false })
        {
            RegisterUndo(UndoActionName);
        }

        callback?.OnAppearanceChanging(new AppearanceChangeEventArgs(prop, oldValue, newValue));
    }

    public void Change(bool restore = false)
    {
        ClearCache();
        if (Suspended)
        {
            return;
        }

        if (updateCount > 0)
        {
            changedWhileUpdating = true;
            return;
        }

        callback?.OnAppearanceChanged(new AppearanceChangeEventArgs(AppearanceProp.None, null, null, restore));
        NotifyAppearanceChanged();
    }

    public void NotifyAppearanceChanged() => AppearanceChanged?.Invoke(this, EventArgs.Empty);

    public void Suspend() => suspendCount++;

    public void Resume()
    {
        if (suspendCount > 0)
        {
            suspendCount--;
        }
    }

    public void BeginUpdate() => updateCount++;

    public void EndUpdate()
    {
        if (updateCount > 0 && --updateCount == 0 && changedWhileUpdating)
        {
            changedWhileUpdating = false;
            Change();
        }
    }

    public void BeginLivePreview()
    {
        livePreviewing = true;
        Suspend();
    }

    public void EndLivePreview()
    {
        Resume();
        livePreviewing = false;
        Change();
    }

    public virtual void ClearCache()
    {
    }

    #endregion

    #region Undo

    public override string UndoActionName => callback is IUndoRedoObject undo ? undo.UndoActionName : base.UndoActionName;

    /// <summary>
    /// Records the present state; undoing it records the state it replaces, so redo goes back.
    /// </summary>
    public void RegisterUndo(string actionName) =>
        callback?.UndoManager?.RegisterUndo<IHistoryState>(this, RestoreForUndo, Save(), actionName ?? UndoActionName);

    private void RestoreForUndo(IHistoryState state)
    {
        RegisterUndo(UndoActionName);
        Restore(state);
    }

    public IHistoryState Save() => HistoryState.FromISerializable(this, true);

    public void Restore(IHistoryState state)
    {
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        OnDeserialization(state);
        Change(restore: true);
    }

    public IHistoryState CopyData() => Save();

    public void AssignData(IHistoryState state) => Restore(state);

    #endregion

    #region Defaults and hierarchy

    public IAppearance GetDefaultAppearance(AppearanceDefault prop)
    {
        var result = callback?.GetDefaultAppearance(this, prop);
        if (result == null && quickStyle != null && !ReferenceEquals(quickStyle, this) && prop != AppearanceDefault.BackgroundStyle)
        {
            result = quickStyle;
        }
        if (result == null && prop == AppearanceDefault.BackgroundStyle)
        {
            result = backgroundStyle;
        }
        return ReferenceEquals(result, this) ? null : result;
    }

    public void AddChildAppearance(object key, IAppearance appearance) => children[key] = appearance;

    public Color GetForeColorValue(DrawingTheme drawingTheme) => ForeColor.ToColor(drawingTheme, ColorSchemeOverride == ThemeColorScheme.Default ? (ThemeColorScheme?)null : ColorSchemeOverride);

    public float GetDefaultFontSize() => DefaultFontSize;

    public void SetDefaultFontSize(float fontSize) => DefaultFontSize = fontSize;

    public void ScaleDefaultFontSize(float scale)
    {
        if (defaultFontSize > 0)
        {
            defaultFontSize *= scale;
        }
        foreach (var child in children.Values)
        {
            child.ScaleDefaultFontSize(scale);
        }
    }

    /// <summary>
    /// Writes the inherited values into this appearance so it no longer depends on its defaults.
    /// </summary>
    public void FlattenHierarchy(DrawingTheme drawingTheme)
    {
        Suspend();
        try
        {
            fillType = FillType;
            lineType = LineType;
            overlayFillType = OverlayFillType;
            reflectionType = ReflectionType;
            glowType = GlowType;
            glowColor = GlowColor;
            softEdgeType = SoftEdgeType;
            foreColor = ForeColor;
            defaultFontName = DefaultFontName;
            defaultFontSize = DefaultFontSize;
            defaultForeColor = DefaultForeColor;
            defaultLinkColor = DefaultLinkColor;
            defaultTextStyle = DefaultTextStyle;
            quickStyle = null;
            quickStyleGuid = Guid.Empty;
            if (drawingTheme != null)
            {
                HardcodeThemeColors(drawingTheme);
            }
        }
        finally
        {
            Resume();
        }
    }

    /// <summary>
    /// Replaces the theme references of the colours with the colours the theme gives them.
    /// </summary>
    public void HardcodeThemeColors(DrawingTheme drawingTheme)
    {
        ThemeColorScheme? scheme = colorSchemeOverride == ThemeColorScheme.Default ? null : colorSchemeOverride;
        ThemeColor Hard(ThemeColor c) => c.IsEmpty ? c : ThemeColor.FromColor(c.ToColor(drawingTheme, scheme));

        glowColor = Hard(glowColor);
        innerStrokeColor = Hard(innerStrokeColor);
        foreColor = Hard(foreColor);
        defaultForeColor = Hard(defaultForeColor);
        if (solidFill != null)
        {
            solidFill.Color = Hard(solidFill.Color);
        }
        if (solidLine != null)
        {
            solidLine.Color = Hard(solidLine.Color);
        }
        if (patternFill != null)
        {
            patternFill.ForeColor = Hard(patternFill.ForeColor);
            patternFill.BackColor = Hard(patternFill.BackColor);
        }
    }

    public void Reset()
    {
        fillType = FillType.Default;
        lineType = LineType.Default;
        overlayFillType = FillType.Default;
        reflectionType = ReflectionType.Default;
        glowType = GlowType.Default;
        glowColor = ThemeColor.Empty;
        glowSpread = 0;
        softEdgeType = SoftEdgeType.Default;
        softEdgeSpread = 0;
        innerStroke = false;
        innerStrokeColor = ThemeColor.Empty;
        innerStrokeWidth = 0;
        shine = false;
        foreColor = ThemeColor.Empty;
        solidFill?.Reset();
        gradientFill?.Reset();
        pictureFill?.Reset();
        patternFill?.Reset();
        lineStyle?.Reset();
        solidLine?.Reset();
        gradientLine?.Reset();
        gradientOverlay?.Reset();
        shadow?.Reset();
        format3D?.Reset();
        rotation3D?.Reset();
        Change();
    }

    public void ResetPictureFormat()
    {
        PictureFill.Reset();
        Change();
    }

    public void SetPictureStyle(IPictureStyle pictureStyle)
    {
        BeginUpdate();
        try
        {
            if (pictureStyle == null)
            {
                LineType = LineType.Default;
                shadow?.Reset();
                format3D?.Reset();
                rotation3D?.Reset();
                ReflectionType = ReflectionType.Default;
                GlowType = GlowType.Default;
                SoftEdgeType = SoftEdgeType.Default;
            }
            else
            {
                LineType = pictureStyle.LineType;
                SolidLine.Color = pictureStyle.SolidLine.Color;
                LineStyle.LineWidth = pictureStyle.LineStyle.LineWidth;
                ReflectionType = pictureStyle.ReflectionType;
                GlowType = pictureStyle.GlowType;
                SoftEdgeType = pictureStyle.SoftEdgeType;
                CopyPart(pictureStyle.Shadow, ref shadow);
                CopyPart(pictureStyle.Format3D, ref format3D);
            }
        }
        finally
        {
            EndUpdate();
        }
    }

    #endregion

    #region Copy

    public IAppearance DeepClone() => ObjectCloner.Clone<IAppearance>(this, CopyOptions.DeepCopy);

    public void CopyFrom(IAppearance source)
    {
        if (source == null || ReferenceEquals(source, this))
        {
            return;
        }

        Suspend();
        try
        {
            var other = source as Appearance;
            fillType = other?.fillType ?? source.FillType;
            lineType = other?.lineType ?? source.LineType;
            overlayFillType = other?.overlayFillType ?? source.OverlayFillType;
            reflectionType = other?.reflectionType ?? source.ReflectionType;
            glowType = other?.glowType ?? source.GlowType;
            glowColor = other?.glowColor ?? source.GlowColor;
            glowSpread = source.GlowSpread;
            softEdgeType = other?.softEdgeType ?? source.SoftEdgeType;
            softEdgeSpread = source.SoftEdgeSpread;
            innerStroke = source.InnerStroke;
            innerStrokeColor = source.InnerStrokeColor;
            innerStrokeWidth = source.InnerStrokeWidth;
            shine = source.Shine;
            foreColor = other?.foreColor ?? source.ForeColor;
            defaultFontName = other != null ? other.defaultFontName : source.DefaultFontName;
            defaultFontSize = other?.defaultFontSize ?? source.DefaultFontSize;
            defaultForeColor = other?.defaultForeColor ?? source.DefaultForeColor;
            defaultLinkColor = other?.defaultLinkColor ?? source.DefaultLinkColor;
            defaultFontStyle = source.DefaultFontStyle;
            defaultTextStyle = other != null ? other.defaultTextStyle : source.DefaultTextStyle;
            defaultCapitalizationType = source.DefaultCapitalizationType;
            defaultTextShadow = source.DefaultTextShadow;
            quickStyle = source.QuickStyle;
            quickStyleGuid = source.QuickStyleGuid;
            backgroundStyle = source.BackgroundStyle;
            colorSchemeOverride = source.ColorSchemeOverride;
            penAlignment = other?.penAlignment ?? source.PenAlignment;
            assetLibraryAssetGuid = source.AssetLibraryAssetGuid;
            margins = source.Margins == null ? null : new Margins(source.Margins);

            CopyPart(source.SolidFill, ref solidFill);
            CopyPart(source.GradientFill, ref gradientFill);
            CopyPart(source.PatternFill, ref patternFill);
            CopyPart(source.LineStyle, ref lineStyle);
            CopyPart(source.SolidLine, ref solidLine);
            CopyPart(source.GradientLine, ref gradientLine);
            CopyPart(source.GradientOverlayFill, ref gradientOverlay);
            CopyPart(source.Shadow, ref shadow);
            CopyPart(source.Format3D, ref format3D);
            if (source.PrivateData?.Rotation3D is Rotation3D r)
            {
                CopyPart(r, ref rotation3D);
            }
            if (source.PictureFill != null)
            {
                pictureFill = new PictureFill(this);
                pictureFill.CopyFrom(source.PictureFill);
            }
        }
        finally
        {
            Resume();
        }
        Change();
    }

    private void CopyPart<TPart>(object? part, ref TPart? field) where TPart : AppearanceExtenderProvider
    {
        if (part is TPart typed)
        {
            field = Own(ObjectCloner.Clone<TPart>(typed, CopyOptions.None));
        }
    }

    public bool IsCopyOperation(StreamingContext context) => context.State == StreamingContextStates.Clone;

    public virtual bool SupportsEffect(VisualEffect effect) => callback?.SupportsEffect(effect) ?? true;

    #endregion

    #region Assets

    public string ConsumerName => (callback as IAssetConsumer)?.ConsumerName ?? string.Empty;
    public IAssetConsumerSlide ConsumerSlide => (callback as IAssetConsumer)?.ConsumerSlide;
    public IndexPath IndexPath => (callback as IAssetConsumer)?.IndexPath ?? IndexPath.Empty;
    public bool IsContainedWithinScene(object scene) => (callback as IAssetConsumer)?.IsContainedWithinScene(scene) ?? false;
    public bool IsContainedWithinSlide(object slide) => (callback as IAssetConsumer)?.IsContainedWithinSlide(slide) ?? false;
    public void Navigate() => (callback as IAssetConsumer)?.Navigate();

    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        if (pictureFill != null && pictureFill.AssetGuid != Guid.Empty)
        {
            calculator.AddReference(this, pictureFill.AssetGuid);
        }
    }

    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        if (pictureFill != null && replacementAssetInfo.OldAsset != null && pictureFill.AssetGuid == replacementAssetInfo.OldAsset.Guid)
        {
            pictureFill.Asset = replacementAssetInfo.NewAsset;
        }
    }

    #endregion

    #region Paint

    public RectangleF DisplayRectangle(RectangleF clipRect, bool includeShadow = true)
    {
        var r = clipRect;
        if (LineType != LineType.None)
        {
            float half = StrokeWidthInPixels / 2;
            r.Inflate(half, half);
        }
        if (includeShadow && Shadow.Visible)
        {
            var offset = Shadow.Distance + Shadow.Blur;
            r.Inflate(offset, offset);
        }
        return r;
    }

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, AppearanceDrawState state = AppearanceDrawState.All, Matrix transform = null) =>
        Paint(e, graphics, r, null, 0, state, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, float rotation, AppearanceDrawState state = AppearanceDrawState.All, Matrix transform = null) =>
        Paint(e, graphics, r, null, rotation, state, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, float rotation, AppearanceDrawState state, RectangleF itemBounds, Matrix transform = null) =>
        Paint(e, graphics, r, null, rotation, state, true, itemBounds, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, Matrix transform = null) =>
        Paint(e, graphics, r, path, 0, AppearanceDrawState.All, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, AppearanceDrawState state, Matrix transform = null) =>
        Paint(e, graphics, r, path, 0, state, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation, Matrix transform = null) =>
        Paint(e, graphics, r, path, rotation, AppearanceDrawState.All, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation, AppearanceDrawState state, Matrix transform = null) =>
        Paint(e, graphics, r, path, rotation, state, true, r, transform);

    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation, AppearanceDrawState state, bool rotateWithShape, Matrix transform = null) =>
        Paint(e, graphics, r, path, rotation, state, rotateWithShape, r, transform);

    /// <summary>
    /// Fills and then outlines the path (the rectangle when there is no path) with the resolved fill
    /// and line.
    /// </summary>
    public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation, AppearanceDrawState state, bool rotateWithShape, RectangleF itemBounds, Matrix transform = null)
    {
        using var ownPath = path == null ? new GraphicsPath() : null;
        if (ownPath != null)
        {
            ownPath.AddRectangle(r);
            path = ownPath;
        }

        var gstate = graphics.Save();
        try
        {
            if (transform != null)
            {
                graphics.MultiplyTransform(transform);
            }

            if ((state & AppearanceDrawState.Fill) != 0)
            {
                PaintFill(e, graphics, path, r, state, rotation, gstate, rotateWithShape, itemBounds, null);
            }

            if ((state & AppearanceDrawState.Line) != 0 && LineType != LineType.None)
            {
                var color = LineType == LineType.Gradient ? Color.Black : SolidLine.Color.Color;
                using var pen = new Pen(color, Math.Max(StrokeWidthInPixels, 1f)) { Alignment = PenAlignment };
                graphics.DrawPath(pen, path);
            }
        }
        finally
        {
            graphics.Restore(gstate);
        }
    }

    public void PaintFill(PaintLayerEventArgs e, Graphics g, GraphicsPath path, RectangleF r, AppearanceDrawState state, float rotation, GraphicsState gstate, bool rotateWithShape, RectangleF itemBounds, Matrix transform = null)
    {
        if (transform != null)
        {
            g.MultiplyTransform(transform);
        }

        Brush? brush = null;
        try
        {
            switch (FillType)
            {
                case FillType.Solid:
                    brush = new SolidBrush(SolidFill.Color.Color);
                    break;
                case FillType.Pattern:
                    brush = new HatchBrush(HatchStyleOf(PatternFill.PatternType), PatternFill.ForeColor.Color, PatternFill.BackColor.Color);
                    break;
                case FillType.Picture:
                    using (var image = PictureFill.GetImage())
                    {
                        if (image?.Image != null)
                        {
                            var clip = g.Clip;
                            g.SetClip(path, CombineMode.Intersect);
                            if (PictureFill.Tile)
                            {
                                using var tb = new TextureBrush(image.Image, PictureFill.MirrorType);
                                g.FillPath(tb, path);
                            }
                            else
                            {
                                g.DrawImage(image.Image, r);
                            }
                            g.Clip = clip;
                        }
                    }
                    return;
                case FillType.Gradient:
                    brush = new LinearGradientBrush(RectangleF.Inflate(r, 1, 1), Color.White, Color.Black, rotateWithShape ? rotation : 0f);
                    break;
            }

            if (brush != null)
            {
                g.FillPath(brush, path);
            }
        }
        finally
        {
            brush?.Dispose();
        }
    }

    internal static HatchStyle HatchStyleOf(PatternType patternType)
    {
        // The pattern types follow the hatch styles in order after Default.
        int index = (int)patternType - 1;
        return index >= 0 && index <= (int)HatchStyle.Max ? (HatchStyle)index : HatchStyle.Percent50;
    }

    public void SetShadow(bwVectorData v, DrawingTheme drawingTheme, RectangleF bounds, float rotation = 0, float strokeWidth = 1)
    {
        if (Shadow.Visible)
        {
            var r = DisplayRectangle(bounds, true);
            v.Left = Math.Min(v.Left, (int)Math.Floor(r.Left));
            v.Top = Math.Min(v.Top, (int)Math.Floor(r.Top));
            v.Right = Math.Max(v.Right, (int)Math.Ceiling(r.Right));
            v.Bottom = Math.Max(v.Bottom, (int)Math.Ceiling(r.Bottom));
        }
    }

    public void SetAppearance(IPlayerService service, bwVectorShape vectorShape, bwVectorData v, RectangleF r, AppearanceDrawState state,
        RectangleF itemBounds, float rotation, bool forceFill = false)
    {
        var bounds = DisplayRectangle(r, false);
        v.Left = (int)Math.Floor(bounds.Left);
        v.Top = (int)Math.Floor(bounds.Top);
        v.Right = (int)Math.Ceiling(bounds.Right);
        v.Bottom = (int)Math.Ceiling(bounds.Bottom);
        v.MaxLineWidth = (int)Math.Ceiling(StrokeWidthInPixels);
    }

    public void SetReflection(bwVectorData v)
    {
        if (ReflectionType is not (ReflectionType.None or ReflectionType.Default))
        {
            // The reflection lies below the shape, as tall as the shape.
            v.Bottom += v.Bottom - v.Top;
        }
    }

    public void Set3DFormat(bwVectorData v, RectangleF bounds)
    {
        if (HasFormat3D)
        {
            var depth = (int)Math.Ceiling(Format3D.Depth);
            v.Right = Math.Max(v.Right, (int)Math.Ceiling(bounds.Right) + depth);
            v.Bottom = Math.Max(v.Bottom, (int)Math.Ceiling(bounds.Bottom) + depth);
        }
    }

    #endregion

    #region Serialization

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        bool copy = IsCopyOperation(context);
        info.AddValue("filltype", copy ? FillType : fillType);
        info.AddValue("linetype", copy ? LineType : lineType);
        info.AddValue("overlayfilltype", overlayFillType);
        info.AddValue("reflectiontype", reflectionType);
        info.AddValue("glowtype", glowType);
        info.AddValue("glowcolor", glowColor);
        info.AddValue("glowspread", glowSpread);
        info.AddValue("softedgetype", softEdgeType);
        info.AddValue("softedgespread", softEdgeSpread);
        info.AddValue("innerstroke", innerStroke);
        info.AddValue("innerstrokecolor", innerStrokeColor);
        info.AddValue("innerstrokewidth", innerStrokeWidth);
        info.AddValue("shine", shine);
        info.AddValue("forecolor", foreColor);
        info.AddValue("colorschemeoverride", colorSchemeOverride);
        info.AddValue("quickstyleguid", QuickStyleGuid);
        info.AddValue("backgroundstyleguid", backgroundStyle?.Guid ?? backgroundStyleGuid);
        info.AddValue("defaultfontname", defaultFontName);
        info.AddValue("defaultfontsize", defaultFontSize);
        info.AddValue("defaultForeColor", defaultForeColor);
        info.AddValue("defaultFontStyle", defaultFontStyle);
        info.AddValue("defaultCapType", defaultCapitalizationType);
        info.AddValue("penalignment", penAlignment);
        info.AddValue("margins", margins, typeof(IMargins));
        info.AddValue("solidfill", solidFill);
        info.AddValue("gradientfill", gradientFill);
        info.AddValue("picturefill", pictureFill);
        info.AddValue("patternfill", patternFill);
        info.AddValue("solidline", solidLine);
        info.AddValue("gradientline", gradientLine);
        info.AddValue("linestyle", lineStyle);
        info.AddValue("gradientoverlayfill", gradientOverlay);
        info.AddValue("shadow", shadow);
        info.AddValue("format3D", format3D);
        info.AddValue("rotation3D", rotation3D);
    }

    protected virtual void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        fillType = info.GetValue("filltype", fillType);
        lineType = info.GetValue("linetype", lineType);
        overlayFillType = info.GetValue("overlayfilltype", overlayFillType);
        reflectionType = info.GetValue("reflectiontype", reflectionType);
        glowType = info.GetValue("glowtype", glowType);
        glowColor = info.GetValue("glowcolor", glowColor);
        glowSpread = info.GetInt32("glowspread", glowSpread);
        softEdgeType = info.GetValue("softedgetype", softEdgeType);
        softEdgeSpread = info.GetSingle("softedgespread", softEdgeSpread);
        innerStroke = info.GetBoolean("innerstroke", innerStroke);
        innerStrokeColor = info.GetValue("innerstrokecolor", innerStrokeColor);
        innerStrokeWidth = info.GetInt32("innerstrokewidth", innerStrokeWidth);
        shine = info.GetBoolean("shine", shine);
        foreColor = info.GetValue("forecolor", foreColor);
        colorSchemeOverride = info.GetValue("colorschemeoverride", colorSchemeOverride);
        quickStyleGuid = info.GetValue("quickstyleguid", quickStyleGuid);
        backgroundStyleGuid = info.GetValue("backgroundstyleguid", backgroundStyleGuid);
        defaultFontName = info.GetString("defaultfontname", defaultFontName);
        defaultFontSize = info.GetSingle("defaultfontsize", defaultFontSize);
        defaultForeColor = info.GetValue("defaultForeColor", defaultForeColor);
        defaultFontStyle = info.GetValue("defaultFontStyle", defaultFontStyle);
        defaultCapitalizationType = info.GetValue("defaultCapType", defaultCapitalizationType);
        penAlignment = info.GetValue("penalignment", penAlignment);
        margins = info.GetValue<IMargins>("margins", margins);
        solidFill = Own(info.GetValue("solidfill", solidFill));
        gradientFill = Own(info.GetValue("gradientfill", gradientFill));
        pictureFill = Own(info.GetValue("picturefill", pictureFill));
        patternFill = Own(info.GetValue("patternfill", patternFill));
        solidLine = Own(info.GetValue("solidline", solidLine));
        gradientLine = Own(info.GetValue("gradientline", gradientLine));
        lineStyle = Own(info.GetValue("linestyle", lineStyle));
        gradientOverlay = Own(info.GetValue("gradientoverlayfill", gradientOverlay));
        shadow = Own(info.GetValue("shadow", shadow));
        format3D = Own(info.GetValue("format3D", format3D));
        rotation3D = Own(info.GetValue("rotation3D", rotation3D));
    }

    public virtual void OnDeserialization(object sender)
    {
        solidFill?.OnDeserialization(sender);
        gradientFill?.OnDeserialization(sender);
        pictureFill?.OnDeserialization(sender);
        patternFill?.OnDeserialization(sender);
        solidLine?.OnDeserialization(sender);
        gradientLine?.OnDeserialization(sender);
        lineStyle?.OnDeserialization(sender);
        gradientOverlay?.OnDeserialization(sender);
        shadow?.OnDeserialization(sender);
        format3D?.OnDeserialization(sender);
        rotation3D?.OnDeserialization(sender);
    }

    public XElement CreateXElement(IXWriter writer, XName? name = null) => CreateXElement(writer, name ?? "appearance", null);

    /// <summary>
    /// Writes the stored values and the parts that exist; createAction may add to the element
    /// before it is returned.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name, Action<XElement> createAction)
    {
        var element = new XElement(name,
            new XAttribute("fillType", fillType),
            new XAttribute("lineType", lineType),
            new XAttribute("overlayFillType", overlayFillType),
            new XAttribute("reflectionType", reflectionType),
            new XAttribute("glowType", glowType),
            new XAttribute("glowSpread", glowSpread),
            new XAttribute("softEdgeType", softEdgeType),
            new XAttribute("softEdgeSpread", softEdgeSpread),
            new XAttribute("innerStroke", innerStroke),
            new XAttribute("innerStrokeWidth", innerStrokeWidth),
            new XAttribute("shine", shine),
            new XAttribute("colorSchemeOverride", colorSchemeOverride),
            new XAttribute("quickStyle", QuickStyleGuid),
            new XAttribute("backgroundStyle", backgroundStyle?.Guid ?? backgroundStyleGuid),
            new XAttribute("defaultFontSize", defaultFontSize),
            new XAttribute("defaultFontStyle", defaultFontStyle),
            new XAttribute("defaultCapType", defaultCapitalizationType),
            new XAttribute("penAlignment", penAlignment));
        if (defaultFontName != null)
        {
            element.Add(new XAttribute("defaultFontName", defaultFontName));
        }
        if (!defaultLinkColor.IsEmpty)
        {
            element.Add(new XAttribute("defaultLinkColor", defaultLinkColor.ToArgb()));
        }
        if (defaultTextShadow.HasValue)
        {
            element.Add(new XAttribute("defaultTextShadow", defaultTextShadow.Value));
        }
        element.Add(
            glowColor.CreateXElement(writer, "glowColor"),
            innerStrokeColor.CreateXElement(writer, "innerStrokeColor"),
            foreColor.CreateXElement(writer, "foreColor"),
            defaultForeColor.CreateXElement(writer, "defaultForeColor"),
            margins?.CreateXElement(writer, "margins"),
            solidFill?.CreateXElement(writer, "solidFill"),
            gradientFill?.CreateXElement(writer, "gradFill"),
            pictureFill?.CreateXElement(writer, "picFill"),
            patternFill?.CreateXElement(writer, "patFill"),
            solidLine?.CreateXElement(writer, "solidLine"),
            gradientLine?.CreateXElement(writer, "gradLine"),
            lineStyle?.CreateXElement(writer, "lineStyle"),
            gradientOverlay?.CreateXElement(writer, "gradOverlay"),
            shadow?.CreateXElement(writer, "shadow"),
            format3D?.CreateXElement(writer, "format3D"),
            rotation3D?.CreateXElement(writer, "rotation3D"));
        createAction?.Invoke(element);
        return element;
    }

    protected virtual void ReadXElement(XElement xelement, IXContext context)
    {
        fillType = xelement.Attribute<FillType>("fillType");
        lineType = xelement.Attribute<LineType>("lineType");
        overlayFillType = xelement.Attribute<FillType>("overlayFillType");
        reflectionType = xelement.Attribute<ReflectionType>("reflectionType");
        glowType = xelement.Attribute<GlowType>("glowType");
        glowSpread = (int?)xelement.Attribute("glowSpread") ?? 0;
        softEdgeType = xelement.Attribute<SoftEdgeType>("softEdgeType");
        softEdgeSpread = (float?)xelement.Attribute("softEdgeSpread") ?? 0;
        innerStroke = (bool?)xelement.Attribute("innerStroke") ?? false;
        innerStrokeWidth = (int?)xelement.Attribute("innerStrokeWidth") ?? 0;
        shine = (bool?)xelement.Attribute("shine") ?? false;
        colorSchemeOverride = xelement.Attribute<ThemeColorScheme>("colorSchemeOverride");
        quickStyleGuid = (Guid?)xelement.Attribute("quickStyle") ?? Guid.Empty;
        backgroundStyleGuid = (Guid?)xelement.Attribute("backgroundStyle") ?? Guid.Empty;
        defaultFontName = (string?)xelement.Attribute("defaultFontName");
        defaultFontSize = (float?)xelement.Attribute("defaultFontSize") ?? 0;
        defaultFontStyle = xelement.Attribute<FontStyle>("defaultFontStyle");
        defaultCapitalizationType = xelement.Attribute<CapitalizationType>("defaultCapType");
        penAlignment = xelement.Attribute<PenAlignment>("penAlignment");
        defaultLinkColor = xelement.Attribute("defaultLinkColor") is { } lc ? Color.FromArgb((int)lc) : Color.Empty;
        defaultTextShadow = (bool?)xelement.Attribute("defaultTextShadow");

        ThemeColor ReadColor(string localName) =>
            xelement.Element(localName) is { } e ? new ThemeColor(e, context) : ThemeColor.Empty;

        glowColor = ReadColor("glowColor");
        innerStrokeColor = ReadColor("innerStrokeColor");
        foreColor = ReadColor("foreColor");
        defaultForeColor = ReadColor("defaultForeColor");

        T? Read<T>(string localName, Func<XElement, T> create) where T : AppearanceExtenderProvider =>
            xelement.Element(localName) is { } e ? Own(create(e)) : null;

        margins = xelement.Element("margins") is { } m ? new Margins(m, context) : null;
        solidFill = Read("solidFill", e => new Solid(e, context, EffectType.Fill));
        gradientFill = Read("gradFill", e => new Gradient(e, context, EffectType.Fill));
        pictureFill = Read("picFill", e => new PictureFill(e, context));
        patternFill = Read("patFill", e => new PatternFill(e, context));
        solidLine = Read("solidLine", e => new Solid(e, context, EffectType.Line));
        gradientLine = Read("gradLine", e => new Gradient(e, context, EffectType.Line));
        lineStyle = Read("lineStyle", e => new LineStyle(e, context));
        gradientOverlay = Read("gradOverlay", e => new GradientOverlay(e, context, EffectType.Fill));
        shadow = Read("shadow", e => new Shadow(e, context));
        format3D = Read("format3D", e => new Format3D(e, context));
        rotation3D = Read("rotation3D", e => new Rotation3D(e, context));
    }

    #endregion

    public void Dispose()
    {
        AppearanceChanged = null;
        shadow?.Dispose();
        children.Clear();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The stored values and parts of an appearance, without reading through to its defaults.
    /// </summary>
    private sealed class AppearancePrivateData : IAppearancePrivateData
    {
        private readonly Appearance owner;

        public AppearancePrivateData(Appearance owner) => this.owner = owner;

        public FillType FillType { get => owner.fillType; set => owner.fillType = value; }
        public LineType LineType { get => owner.lineType; set => owner.lineType = value; }
        public FillType OverlayFillType { set => owner.overlayFillType = value; }
        public ThemeColor ForeColor { set => owner.foreColor = value; }
        public string DefaultFontName { get => owner.defaultFontName; set => owner.defaultFontName = value; }
        public GlowType GlowType { set => owner.glowType = value; }
        public IMargins Margins => owner.margins;
        public ISolid SolidFill => owner.solidFill;
        public IGradient GradientFill => owner.gradientFill;
        public IPictureFill PictureFill => owner.pictureFill;
        public IPatternFill PatternFill => owner.patternFill;
        public ILineStyle LineStyle => owner.lineStyle;
        public ISolid SolidLine => owner.solidLine;
        public IGradient GradientLine => owner.gradientLine;
        public IGradientOverlay GradientOverlay => owner.gradientOverlay;
        public IShadow Shadow => owner.shadow;
        public IFormat3D Format3D => owner.format3D;
        public IRotation3D Rotation3D => owner.rotation3D;
    }
}
