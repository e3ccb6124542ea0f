/*
 * Handles how an appearance whose state lives in a TModel is saved, loaded, copied, reset,
 * disposed and captured for history. GetModelObjectData writes the fill and line types next to the
 * model, and SetModelObjectData reads them back. OnDeserialization then links every loaded fill,
 * line, shadow and 3D part back to this appearance. When IsCopyOperation is true, a copy-ready
 * model and the effective fill and line types are written in place of the stored ones. Save and
 * Restore hand off to the slide's own appearance when the callback is a slide holding a different
 * appearance. CopyFrom and ResetPictureFormat register undoable actions, while Reset runs with
 * undo registration turned off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel;

public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance
    where TModel : AppearanceModel, new()
{
    private readonly Dictionary<object, IAppearance> childAppearances = new();

    /// <summary>
    /// ResetDefaults clears this back to Color.Empty.
    /// </summary>
    private Color defaultLinkColor = Color.Empty;

    private RectangleF originalrect = RectangleF.Empty;

    protected Appearance()
    {
    }

    protected Appearance(XElement element, IXContext context)
        : base(element, context)
    {
    }

    protected Appearance(IAppearanceCallback callback)
    {
        Callback = callback;
    }

    protected Appearance(TModel model, IAppearanceCallback callback = null)
        : base(model)
    {
        Callback = callback;
    }

    /// <summary>
    /// Gives false unless the context object implements IStreamingContext. It then gives true if
    /// the consumer is a state shape, or if the callback is not a shape-state appearance.
    /// </summary>
    public bool IsCopyOperation(StreamingContext context)
    {
        if (context.Context is not IStreamingContext)
            return false;

        return (Consumer as IShape)?.IsStateShape == true
               || !Callback.IsShapeStateAppearance;
    }

    protected internal Appearance(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Gives true only when the pen alignment is not Left, so Left acts as the default value that
    /// is not written.
    /// </summary>
    private bool ShouldSerializePenAlignment()
    {
        return Model.PenAlignment != PenAlignment.Left;
    }

    /// <summary>
    /// Builds the element through the overridable CreateXElement, so the picture-asset reference is
    /// still added. It then lets the caller adjust the element; a null action is skipped.
    /// </summary>
    XElement IAppearance.CreateXElement(IXWriter writer, XName name, Action<XElement> createAction)
    {
        XElement element = CreateXElement(writer, name);
        createAction?.Invoke(element);
        return element;
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        // If the model holds a picture-fill element, the asset GUID is registered as a media
        // reference before the base writes the element. The writer must implement IModelWriter, or
        // the cast throws.
        if (Model.FindElement<PictureFill.PictureFillModel>() != null)
            ((IModelWriter)writer).AddMediaReference(this.PictureFill.AssetReferenceAssetGuid);

        return base.CreateXElement(writer, name);
    }

    protected override TModel ModelForContext(StreamingContext context)
    {
        // For a copy, CreateModelForCopy supplies the model to serialize, and the live model is
        // left untouched.
        var isCopyOp = this.IsCopyOperation(context);

        TModel model = base.Model;
        if (isCopyOp)
            model = CreateModelForCopy();

        return model;
    }

    protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetModelObjectData(info, context);

        var isCopyOp = this.IsCopyOperation(context);
        // A copy stores the effective FillType and LineType, while a normal save stores the raw
        // ModelFillType and ModelLineType under the same keys.
        info.AddValue("model-filltype", isCopyOp ? FillType : ModelFillType);
        info.AddValue("model-linetype", isCopyOp ? LineType : ModelLineType);
    }

    protected override void SetModelObjectData(ModelSerializer<TModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
    {
        base.SetModelObjectData(modelSerializer, info, context, isNew);

        // The current values act as fallbacks, so a missing key leaves the fill and line types as
        // they were.
        this.ModelFillType = info.GetValue("model-filltype", ModelFillType);
        this.ModelLineType = info.GetValue("model-linetype", ModelLineType);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);

        // The deserialized sub-objects do not point at their owner yet, so each one that is
        // present gets its Appearance set here.
        if (solidFill != null)
            solidFill.Appearance = this;

        if (gradientFill != null)
            gradientFill.Appearance = this;

        if (pictureFill != null)
            pictureFill.Appearance = this;

        if (patternFill != null)
            patternFill.Appearance = this;

        if (this.solidLine != null)
            this.solidLine.Appearance = this;

        if (this.gradientLine != null)
            this.gradientLine.Appearance = this;

        if (this.lineStyle != null)
            this.lineStyle.Appearance = this;

        if (this.gradientOverlayFill != null)
            this.gradientOverlayFill.Appearance = this;

        if (this.shadow != null)
            this.shadow.Appearance = this;

        if (this.format3D != null)
            this.format3D.Appearance = this;

        if (rotation3D != null)
            rotation3D.Appearance = this;

        // The cached quick style and background style are dropped so that the next access resolves
        // them again against the restored model.
        quickStyle = null;
        backgroundStyle = null;
    }

    public void CopyFrom(IAppearance source)
    {
        // The model path runs only when the feature is on and the source exposes its model.
        // Otherwise the code falls back to a history assignment.
        if (Features.ModelChangeAppearance.IsAvailable() && source is IModelElementProvider provider)
        {
            // A deep clone keeps the later source edits from leaking into this appearance.
            TModel clone = provider.Model.Clone<TModel>(true);

            (FillType FillType, LineType LineType) previous = PrepareSourceAppearanceForCopy(source, clone);
            // The apply lambda serves both directions. The getter captures the current model clone
            // and the previous types as undo state. The tuple passed in is the redo state that
            // gets applied.
            RegisterUndoAction<(TModel model, FillType FillType, LineType LineType)>(
                r => { ModelFillType = r.FillType;
                       ModelLineType = r.LineType;
                       CopyModelFrom(r.model);
                       ChangeAndClearCache(true); },
                () => (Model.Clone<TModel>(true), previous.FillType, previous.LineType), 
                (clone, previous.FillType, previous.LineType),
                nameof(CopyFrom));
        }
        else
        {
            // The fallback copies with undo registration turned off. A null UndoManager gives a
            // null disposable, which using allows.
            using (UndoManager?.DisableUndoRegistration())
                History.History.Assign(source, this);
        }
    }

    public void Reset()
    {
        using (UndoManager?.DisableUndoRegistration())
        {
            // The model's contents are replaced with a freshly created default model, and the
            // model object itself is kept.
            Model.CopyFrom(CreateModel());

            OnModelChanged();
            ClearCache();
            Change(raiseModelChangedEvent: true);
        }

        // After the reset, neither a fill type nor a line type is stored.
        ModelFillType = FillType.None;
        ModelLineType = LineType.None;
    }

    public void ResetPictureFormat()
    {
        // The redo value builds a fresh default model, while the undo getter clones the current
        // model, so undoing this brings back the previous formatting.
        RegisterUndoAction<(TModel model, FillType FillType, LineType LineType)>(
            r => { 
                ModelFillType = r.FillType;
                ModelLineType = r.LineType;
                CopyModelFrom(r.model); 
                ChangeAndClearCache(true); },
            () => (Model.Clone<TModel>(true), ModelFillType, ModelLineType),
            (CreateModel(), FillType.None, LineType.None),
            nameof(ResetPictureFormat));
    }

    protected override TModel ModelFromXElement(XElement element, StreamingContext context)
    {
        // The XML element is wrapped directly as the inner element of a new model.
        var model = new TModel { InnerElement = element };

        // StreamingContextStates.Other is the state Restore passes. On a master slide, values left
        // unset in the loaded model are filled from the current model.
        if (context.State == StreamingContextStates.Other && Callback is IMasterSlide)
        {
            SetModelForMasterSlide(model);
        }

        return model;
    }

    /// <summary>
    /// Each property still at its default or empty state takes the current model's value. Colors
    /// are deep-cloned, so the two models do not share them. For example, an InnerStroke.Width of 0
    /// picks up a current width of 2, while a loaded width of 3 is kept.
    /// </summary>
    private void SetModelForMasterSlide(TModel model)
    {
        if (model.ForeColor.IsEmpty)
            model.ForeColor = Model.ForeColor.Clone<ForeColorModel>(true);

        if (model.ColorSchemeOverride == AppearanceModel.Defaults.ColorSchemeOverride)
            model.ColorSchemeOverride = Model.ColorSchemeOverride.Value;

        if (model.QuickStyleGuid == AppearanceModel.Defaults.QuickStyleGuid)
            model.QuickStyleGuid = Model.QuickStyleGuid.Value;

        if (model.BackgroundStyleGuid == AppearanceModel.Defaults.BackgroundStyleGuid)
            model.BackgroundStyleGuid = Model.BackgroundStyleGuid.Value;

        if (model.GradientOverlayFill.OverlayFillType == FillType.None)
            model.GradientOverlayFill.OverlayFillType = Model.GradientOverlayFill.OverlayFillType.Value;

        if (model.InnerStroke.Value == BoolState.Inherit)
            model.InnerStroke.Value = Model.InnerStroke.Value;

        if (model.InnerStroke.Color.IsEmpty)
            model.InnerStroke.Color = Model.InnerStroke.Color.Clone<ThemeColorModel>(true);

        if (model.InnerStroke.Width == 0)
            model.InnerStroke.Width = Model.InnerStroke.Width.Value;
    }

    /// <summary>
    /// Reads the older key-per-property layout. Each read falls back to the current value, so an
    /// absent key leaves the model unchanged.
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.LegacySetObjectData(info, context);

        Model.Reflection.Type = info.GetValue("reflectiontype", Model.Reflection.Type.Value);
        Model.Glow.Type = info.GetValue("glowtype", Model.Glow.Type.Value);
        SetGlowColor(info.GetValue("glowcolor", glowColor));
        Model.Glow.Spread = info.GetInt32("glowspread", Model.Glow.Spread.Value);
        Model.SoftEdge.Type = info.GetValue("softedgetype", Model.SoftEdge.Type.Value);
        Model.SoftEdge.Spread = info.GetSingle("softedgespread", Model.SoftEdge.Spread.Value);
        Model.PenAlignment = info.TryGetValue("penalignment", Model.PenAlignment.Value);
        Model.HasShine = info.TryGetValue("shine", Model.HasShine.Value);
        Model.DefaultFont.Name = info.TryGetString("defaultfontname", Model.DefaultFont.Name.Value);
        Model.DefaultFont.Size = info.TryGetSingle("defaultfontsize", Model.DefaultFont.Size.Value);

        // The plain color under "defaultforecolor" is preferred. When it is empty, the theme color
        // under "defaultForeColor" is used instead.
        var defaultFontColor = info.TryGetColor("defaultforecolor", Color.Empty);

        if (defaultFontColor.IsEmpty)
            SetDefaultForeColor(info.TryGetValue("defaultForeColor", defaultForeColor.GetValueOrDefault(ThemeColor.Empty)));
        else
            SetDefaultForeColor(ThemeColor.FromColor(defaultFontColor));

        Model.DefaultFont.Style = (FontStyle)info.TryGetInt32("defaultFontStyle", (int)Model.DefaultFont.Style.Value);
        Model.DefaultFont.CapitalizationType = info.TryGetValue("defaultCapType", Model.DefaultFont.CapitalizationType.Value);
        // The text-style reference is rebuilt from the model's style name and becomes null when
        // that name is null or empty.
        SetDefaultTextStyle(string.IsNullOrEmpty(Model.DefaultFont.TextStyle) ? null : new TextStyleRef(Model.DefaultFont.TextStyle));
        SetForeColor(info.TryGetValue("forecolor", foreColor.GetValueOrDefault(ThemeColor.Empty)));
        Model.ColorSchemeOverride = info.TryGetValue("colorschemeoverride", Model.ColorSchemeOverride.Value);
        Model.QuickStyleGuid = info.TryGetValue("quickstyleguid", Model.QuickStyleGuid.Value);
        Model.BackgroundStyleGuid = info.TryGetValue("backgroundstyleguid", Model.BackgroundStyleGuid.Value);

        ModelFillType = info.GetValue("filltype", ModelFillType);
        ModelLineType = info.GetValue("linetype", ModelLineType);
        Model.InnerStroke.Value = info.TryGetValue("innerstroke", Model.InnerStroke.Value);
        SetInnerStrokeColor(info.TryGetValue("innerstrokecolor", innerStrokeColor.GetValueOrDefault(ThemeColor.Empty)));
        Model.InnerStroke.Width = info.TryGetInt32("innerstrokewidth", Model.InnerStroke.Width.Value);

        // Under remoting the margins and sub-objects are not read, so the existing parts stay in
        // place.
        if (context.State != StreamingContextStates.Remoting)
        {
            SetMargins((IMargins)info.TryGetValue("margins", typeof(IMargins)));
            SetSolidFill(info.GetValue("solidfill", (ISolid)null));
            SetGradientFill(info.GetValue("gradientfill", (IGradient)null));
            SetPictureFill(info.GetValue("picturefill", (IPictureFill)null));
            SetPatternFill(info.TryGetValue("patternfill", (IPatternFill)null));
            SetLineStyle(info.GetValue("linestyle", (ILineStyle)null));
            SetSolidLine(info.GetValue("solidline", (ISolid)null));
            SetGradientLine(info.GetValue("gradientline", (IGradient)null));
            SetGradientOverlayFill(info.TryGetValue("gradientoverlayfill", (IGradientOverlay)null));
            SetShadow(info.GetValue("shadow", (IShadow)null));
            SetFormat3D(info.TryGetValue("format3D", (IFormat3D)null));
            SetRotation3D(info.GetValue("rotation3D", (IRotation3D)null));
        }

        // The overlay fill type is read last, after any overlay object set above.
        Model.GradientOverlayFill.OverlayFillType = info.TryGetValue("overlayfilltype", Model.GradientOverlayFill.OverlayFillType.Value);
    }

    /// <summary>
    /// Clone and DeepClone both return a full copy made by ObjectCloner.
    /// </summary>
    public object Clone()
    {
        return DeepClone();
    }

    public IAppearance DeepClone()
    {
        return ObjectCloner.Clone(this);
    }

    /// <summary>
    /// The picture fill, gradient fill, gradient line and gradient overlay are disposed and then
    /// set to null, so a second dispose does nothing for them.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (pictureFill != null)
        {
            pictureFill.Dispose();
            pictureFill = null;
        }

        if (gradientFill != null)
        {
            gradientFill.Dispose();
            gradientFill = null;
        }

        if (gradientLine != null)
        {
            gradientLine.Dispose();
            gradientLine = null;
        }

        if (gradientOverlayFill != null)
        {
            gradientOverlayFill.Dispose();
            gradientOverlayFill = null;
        }
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    public IHistoryState Save()
    {
        // A slide's shared appearance owns the history state, so a different appearance found on
        // the slide saves in place of this one.
        if (Callback is ISlideBase slide && slide.Appearance != null && !slide.Appearance.Equals(this))
        {
            return slide.Appearance.Save();
        }

        // The state is captured through this object's ISerializable data.
        return HistoryState.FromISerializable(this);
    }

    public void Restore(IHistoryState state)
    {
        if (Callback is ISlideBase slide && slide.Appearance != null && !slide.Appearance.Equals(this))
        {
            slide.Appearance.Restore(state);
            return;
        }

        // The fill type before the restore is kept so that a change can be reported afterwards.
        var oldFillType = FillType;

        // The Other state carrying the history state is what makes ModelFromXElement apply the
        // master-slide fallbacks.
        base.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        // The reload is followed by OnDeserialization so the sub-objects are relinked and the
        // style caches cleared.
        this.OnDeserialization(state);

        Change(raiseModelChangedEvent: true);
        FillTypeChanged(oldFillType, this.FillType);
    }

    /// <summary>
    /// Tells asset tracking when a picture fill starts or stops being used. For example, going from
    /// Picture to Solid dispatches only ConsumerRemoved.
    /// </summary>
    private void FillTypeChanged(FillType oldFillType, FillType newFillType)
    {
        if (oldFillType == newFillType)
            return;

        // Nothing is sent unless the model holds a picture fill with a loaded asset.
        if (Model.FindElement<PictureFill.PictureFillModel>() != null && this.PictureFill.Asset != null)
        {
            if (oldFillType == FillType.Picture)
                ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(this.PictureFill.Asset.Guid, this.PictureFill));

            if (newFillType == FillType.Picture)
                ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(this.PictureFill.Asset.Guid, this.PictureFill));
        }
    }

    /// <summary>
    /// Clears the default font, color, capitalization and text style settings.
    /// </summary>
    private void ResetDefaults()
    {
        DefaultCapitalizationType = CapitalizationType.Default;
        DefaultFontName = null;
        DefaultFontStyle = (FontStyle)(-1);
        DefaultForeColor = ThemeColor.Empty;
        defaultLinkColor = Color.Empty;
        SetDefaultTextStyle(null);
    }

    /// <summary>
    /// Behaves exactly like Save, including the hand-off to a slide's appearance.
    /// </summary>
    public IHistoryState CopyData()
    {
        return Save();
    }
}
