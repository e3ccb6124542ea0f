/*
 * Models a dial control made of a pointer, drawn with the shape's main appearance, and a face,
 * drawn with a separate face appearance; a DialStyle picks the painter for both. The face
 * appearance is created lazily or rebuilt after copying, XML reading or binary deserialization. It
 * is bound to a FaceAppearanceCallback that forwards to this shape and is registered as a child
 * appearance under the DialFace key. Style and face lookups go through the editing context state
 * and the default shape of the shape's states, so an edit made on one state shape lands on the
 * shape that owns the value. Setting the style drops cached painters and passes the new style to
 * related dial shapes. Publishing wraps the dial in a state group before its stage objects are
 * built.
 */
using Bridgewater = Zaldaren.Bridgewater;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Dalretro.Audio;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
namespace ElbeLia.Shapes.Controls.Dials
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Zaldaren.Design;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Controls.Dials;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using Zaldaren.Model;
    using Zaldaren.Resources;
    using Zaldaren.Runtime.Serialization;
    using ElbeLia.Properties;
    using Zaldaren.Timeline.Model;
    using Bridgewater.Player.Accessibility;
    using Bridgewater.Player.Objects;
    using Bridgewater.Player.Objects.StageObjects;
    using static Player;

    /// <summary>
    /// Represents a dial shape.
    /// </summary>
    [Serializable]
    public sealed partial class DialShape : DrawingShape, IDialShape
    {
        /// <summary>
        /// Gets the name of the XML element that this object will be serialized to.
        /// This value must match the element name in the XML.
        /// </summary>
        public const string LocalName = "dial";

        /// <summary>
        /// The same key stores the style in the XML attribute and in the SerializationInfo entry;
        /// the face uses a different name in each format: faceAppearance in binary data, and a bg
        /// element inside face in XML.
        /// </summary>
        private const string StyleAttributeName = "style";
        private const string FaceElementName = "face";
        private const string FaceAppearanceInfoName = "faceAppearance";
        private const string FaceAppearanceElementName = "bg";
        /// <summary>
        /// Prefix for the face's default-appearance keys and the name of the child appearance on
        /// InternalAppearance; default keys add the style's integer value to it.
        /// </summary>
        public const string DialFaceKeyName = "DialFace";
        public const string DialPointerKeyName = "DialPointer";
        /// <summary>
        /// Cached painter for the resolved style; ResetDialPainter clears it so that the next
        /// StylePainter read builds one for the current Style.
        /// </summary>
        private IDialPainter dialPainter;
        private IAppearance faceAppearance;
        /// <summary>
        /// Reentrancy flag for InheritedStyle: while it is set, a nested read on this shape skips
        /// the context lookup and returns DefaultStyle.
        /// </summary>
        private bool inheritedstylecheck;
        /// <summary>
        /// The stored style; DialStyle.Default means the value is resolved through InheritedStyle
        /// when read.
        /// </summary>
        private DialStyle style;

        /// <summary>
        /// Gets the local name of the XML element.
        /// </summary>
        protected override XName XName => LocalName;

        /// <summary>
        /// Comes from the painter for the resolved style, so the default size follows Style.
        /// </summary>
        public override Size DefaultSize => StylePainter.DefaultSize;

        public override bool ShowUICues => true;

        public override bool CanGroup => false;

        public override bool CanChangeShapeType => false;

        public override bool CanInlineEdit => false;

        public override bool CanFormatText => false;

        public override bool SupportsEmphasisAnimation => false;

        public override bool ImmediateEdit => false;

        /// <summary>
        /// Gets the face appearance.
        /// </summary>
        public IAppearance InternalFaceAppearance
        {
            // Returns the field as it is, without the lazy creation or state redirection that
            // FaceAppearance does, so it can be null.
            get { return faceAppearance; }
        }

        /// <summary>
        /// Gets the appearance.
        /// </summary>
        public IAppearance FaceAppearance
        {
            get
            {
                // When this shape is the editing context state, it owns the face and creates it on
                // first access.
                if (EditingContextState == this) return faceAppearance ?? (faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(this)));
                // State shapes, and projects that support multi-appearance shapes, use the face of
                // the shape on the editing context state and create it on that shape if needed.
                if (IsStateShape || Project.Supports(ProjectFeature.MultiAppearanceShapes))
                {
                    var dialShape = EditingContextState?.ShapeOnState as DialShape;
                    if (dialShape != null) return dialShape.faceAppearance ?? (dialShape.faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(dialShape)));
                }
                // Otherwise a shape with states reads the face of its default state's dial shape,
                // so the states share that one face.
                if (HasStates && States.Default.DefaultShape != null)
                {
                    var dialShape = States.Default.DefaultShape as DialShape;
                    if (dialShape != null) return dialShape.faceAppearance ?? (dialShape.faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(dialShape)));
                }

                // Fallback: this shape's own face, created lazily with a callback bound to this
                // shape.
                return faceAppearance ?? (faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(this)));
            }
        }

        /// <summary>
        /// Gets the painter for the current dial style.
        /// </summary>
        public IDialPainter StylePainter
        {
            // During live preview a new painter is built on every read, because a previewed quick
            // style changes Style; otherwise the cached painter is reused.
            get { return LivePreviewing ? DialPainterFactory.Create(Style) : dialPainter ?? (dialPainter = DialPainterFactory.Create(Style)); }
        }

        internal DialStyle DefaultStyle => DialStyle.Style1;

        private DialStyle InheritedStyle
        {
            get
            {
                // The flag is set before the context lookup, so a lookup that comes back to this
                // shape cannot recurse.
                if (!inheritedstylecheck)
                {
                    inheritedstylecheck = true;
                    try
                    {
                        // When the default context dial is a different shape, its Style is
                        // inherited; if reading it comes back to this shape's Style, the set flag
                        // makes that nested read return DefaultStyle and the cycle ends.
                        DialShape dialContextShape = DefaultContextShape<DialShape>();
                        if (dialContextShape != null && dialContextShape != this)
                            return dialContextShape.Style;
                    }
                    finally
                    {
                        // Cleared in finally so that later reads resolve again even if the lookup
                        // throws.
                        inheritedstylecheck = false;
                    }
                }
                // Reached when the guard is set, when no context dial exists, or when the context
                // dial is this shape.
                return DefaultStyle;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the face of the dial is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if face of the dial is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsFaceSelected
        {
            get
            {
                // Face selection is kept on the timeline layer; without a DialShapeLayer the face
                // reads as not selected, and setting it does nothing.
                var dialShapeLayer = Layer as DialShapeLayer;
                return dialShapeLayer != null && dialShapeLayer.IsFaceSelected;
            }
            set
            {
                var dialShapeLayer = Layer as DialShapeLayer;
                if (dialShapeLayer != null)
                    dialShapeLayer.IsFaceSelected = value;
            }
        }

        /// <summary>
        /// Gets or sets the dial style.
        /// </summary>
        /// <value>The dial style.</value>
        public DialStyle Style
        {
            get
            {
                var dialStyle = style;
                // An unset style resolves to the context shape's style or, failing that, to
                // Style1.
                if (dialStyle == DialStyle.Default) dialStyle = InheritedStyle;

                // A live preview of a face quick style comes first and derives the style from the
                // stored style plus the previewed face style; a pointer quick style preview maps
                // straight to a style.
                if (FaceAppearance.LivePreviewing && FaceAppearance.QuickStyle != null)
                    return DialPainterFactory.GetDialStyleFromDialFaceQuickStyle(dialStyle, FaceAppearance.QuickStyle);
                if (LivePreviewing && Appearance.QuickStyle != null)
                    return DialPainterFactory.GetDialStyleFromQuickStyle(Appearance.QuickStyle);

                return dialStyle;
            }
            set
            {
                // Comparing against the resolved Style skips sets that change nothing; assigning
                // Default while the field is already Default is ignored as well.
                if (Style == value || (value == DialStyle.Default && style == DialStyle.Default))
                    return;

                DialShape dialContextShape = EditingContextShape<DialShape>();
                // Only the editing context shape stores the value, and a value equal to the
                // inherited style is stored as Default so it keeps following the context shape.
                // Any other shape resets its own field to Default and forwards the value to the
                // context shape.
                if (dialContextShape == this)
                {
                    style = value == InheritedStyle ? DialStyle.Default : value;
                }
                else
                {
                    style = DialStyle.Default;
                    dialContextShape.Style = value;
                }
                // Passes the new style to related state and default dial shapes, and each of them
                // drops its cached painter.
                InvalidateStates(value);
            }
        }

        /// <summary>
        /// The pointer quick style type depends on the resolved style, so it changes with Style.
        /// </summary>
        public override QuickStyleType QuickStyleType => DialPainterFactory.GetPointerQuickStyleTypeForStyle(Style);

        public override string DefaultText => DefaultName;

        protected override Autofit LegacyDefaultAutofit => Autofit.None;

        protected override Autofit DefaultAutofit => Autofit.Resize;

        public override bool IsAutofitUpgradable => true;

        public override bool CanFlip => false;

        /// <summary>
        /// Checks automatically only when the shape has a state named Selected.
        /// </summary>
        public override bool AutoCheck => States.Contains("Selected");

        public override bool CanHyperlink => false;

        protected override string DefaultName => CaptureResources.Resources.Dial;
        public override string PluralTriggerDescription => CaptureResources.Resources.TheDials;

        protected override string DefaultTypeName => DefaultName;

        protected override StockImages TimeLayerIconType => StockImages.DialShape16x16;

        protected override Type LayerType => typeof(DialShapeLayer);

        public override bool LockAspectRatio => true;

        public override Type RendererType => typeof(DialShapeRenderer);

        public override eAccType DefaultAccType => eAccType.radio;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialShape"/> class.
        /// </summary>
        public DialShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialShape"/> class which matches the specified shape.
        /// </summary>
        /// <param name="other">The other shape.</param>
        /// <param name="copyOptions">The copy options.</param>
        public DialShape(DialShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Copy constructor: copies the raw style, which may be Default, and clones the face; a
            // cloned face is rebound to a callback on this copy so it no longer reports to the
            // source shape.
            style = other.style;
            faceAppearance = ObjectCloner.CloneMember(other.faceAppearance, copyOptions);
            if (faceAppearance == null)
                faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(this));
            else
                faceAppearance.Callback = new FaceAppearanceCallback(this);
            // Registers the face as the DialFace child of the main appearance, then drops any
            // cached painter so the copied style is painted.
            InternalAppearance.AddChildAppearance(DialFaceKeyName, faceAppearance);
            ResetDialPainter();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialShape"/> class.
        /// </summary>
        /// <param name="xelement">The XML.</param>
        /// <param name="context">A context object that provides context during deserialization.</param>
        public DialShape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialShape"/> class from serialized data.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The caller-provided streaming context.</param>
        private DialShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Dispose of managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Base resources are released first, then the face; the field is set to null, so a
            // later FaceAppearance read would create a new face.
            base.DisposeManagedResources();
            if (faceAppearance != null)
            {
                faceAppearance.Dispose();
                faceAppearance = null;
            }
        }

        /// <summary>
        /// Initializes the shape on the specified slide.
        /// </summary>
        /// <param name="slide">The slide.</param>
        public override void Initialize(ISlideBase slide)
        {
            // The face is created before base initialization, so face lookups made while defaults
            // are applied find an instance; it is registered as the DialFace child only after
            // SetDefaultShapeAppearance.
            faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(this));
            base.Initialize(slide);
            name = DefaultName;
            SetDefaultShapeAppearance();
            InternalAppearance.AddChildAppearance(DialFaceKeyName, faceAppearance);
            InitializeDefaultDialData();
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores the raw style, so Default stays Default and inheritance survives a round
            // trip.
            info.AddValue(StyleAttributeName, style);
            info.AddValue(FaceAppearanceInfoName, faceAppearance);
        }

        /// <summary>
        /// Sets the object state with the specified information.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The context for the deserialization.</param>
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // Entries that are missing leave the current values in place; the cached painter is
            // dropped because the style may have changed.
            style = info.TryGetValue(StyleAttributeName, style);
            faceAppearance = info.TryGetValue(FaceAppearanceInfoName, faceAppearance);
            ResetDialPainter();
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xel = base.CreateXElement(writer);

            // Writes the raw style attribute and a face element with the face in a bg child; if
            // the face cannot produce XML, the face element is written empty.
            xel.Add(EnumValue.ToXAttribute(StyleAttributeName, style),
                 new XElement(FaceElementName,
                    (faceAppearance as IXElementCreator)?.CreateXElement(writer, FaceAppearanceElementName)));

            return xel;
        }

        #region Reading

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The face is read from face/bg and left null when that element is absent;
            // FaceAppearance and OnDeserialization create a face when the field is null.
            style = xelement.Attribute<DialStyle>(StyleAttributeName);
            XElement faceElement = xelement.Element(FaceElementName);
            faceAppearance = faceElement.HasElement(FaceAppearanceElementName) ?
                AppearanceCreator.Create(faceElement.Element(FaceAppearanceElementName), context) :
                null;
        }
        #endregion // Reading

        /// <summary>
        /// Returns true at once if the name matches this dial's own name, ignoring case under the
        /// current culture. Otherwise it searches the slides of every scene, and their sub-slides,
        /// for a dial with that name. On a match it stores the first slide or sub-slide found in
        /// slideWithDial and returns false; for example, renaming to dial while a different dial
        /// named Dial sits on a layer gives false and that layer. If nothing matches, slideWithDial
        /// is left unchanged.
        /// </summary>
        public bool IsNameUnique(string newName, ref ISlideBase slideWithDial)
        {
            if (string.Compare(newName, Name, StringComparison.CurrentCultureIgnoreCase) == 0) return true;
            foreach (IScene scene in Project.GetAllScenes())
            {
                foreach (ISlide slide in scene.Slides)
                {
                    if (slide.Shapes.Any(shape => shape is DialShape && string.Compare(shape.Name, newName, StringComparison.CurrentCultureIgnoreCase) == 0))
                    {
                        slideWithDial = slide;
                        return false;
                    }

                    if (slide.HasSubSlides)
                    {
                        foreach (ISubSlide subSlide in slide.SubSlides.Where(layer => layer.Shapes.Any(shape => shape is DialShape && string.Compare(shape.Name, newName, StringComparison.CurrentCultureIgnoreCase) == 0)))
                        {
                            slideWithDial = subSlide;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public void ResetDialPainter()
        {
            // Only clears the cache; the next StylePainter read builds a painter for whatever
            // Style is at that time.
            dialPainter = null;
        }

        public void ResetStyle(DialShape dialShape, DialStyle dialStyle)
        {
            // Records an undo history entry for the style change before restyling the target dial,
            // which can be a different shape from this one.
            this.AddHistory(Zaldaren.Design.Properties.Resources.Style);
            dialShape.ResetDialPainter();
            dialShape.Style = dialStyle;
        }

        /// <summary>
        /// If this shape sits on a shape state slide, the owning shape is restyled and invalidated
        /// in turn. Then the default dial shape of each state is restyled. Every shape touched is
        /// marked visually dirty, which clears its state thumbnails.
        /// </summary>
        public void InvalidateStates(DialStyle dialStyle)
        {
            var shapeState = Slide as IShapeState;
            if (shapeState != null && shapeState.Shape != null)
            {
                var dialShape = shapeState.Shape as DialShape;
                if (dialShape != null)
                {
                    ResetStyle(dialShape,dialStyle);
                    dialShape.InvalidateStates(dialStyle);
                    dialShape.MakeDirty(true);
                }
            }

            if (HasStates)
            {
                foreach (IShapeState state in States)
                {
                    var dialShape = state.DefaultShape as DialShape;
                    if (dialShape == null)
                        continue;
                    
                    ResetStyle(dialShape, dialStyle);
                    dialShape.MakeDirty(true);
                }
            }
        }

        public void SetFaceQuickStyle(IQuickStyle quickStyle)
        {   
            // The face quick style is set first; mapping it together with the current style then
            // gives the new style, which the setter passes on to related shapes.
            FaceAppearance.QuickStyle = quickStyle;
            Style = DialPainterFactory.GetDialStyleFromDialFaceQuickStyle(Style, quickStyle);
        }

        public void SetPointerQuickStyle(IQuickStyle quickStyle)
        {
            // A pointer quick style maps to a style by itself, without the current style.
            Appearance.QuickStyle = quickStyle;
            Style = DialPainterFactory.GetDialStyleFromQuickStyle(quickStyle);
        }
        
        /// <summary>
        /// Returns a value indicating whether a shape supports the specified effect.
        /// </summary>
        /// <param name="effect">The effect to test.</param>
        /// <returns>True if a shape supports the effect.</returns>
        public override bool SupportsEffect(VisualEffect effect)
        {
            // Perspective shadows are refused for dials; the face callback forwards SupportsEffect
            // here, so the face refuses them too.
            switch (effect)
            {
                case VisualEffect.PerspectiveShadow:
                    return false;
            }
            return base.SupportsEffect(effect);
        }

        /// <summary>
        /// Returns an appearance for the specified paint state.
        /// </summary>
        /// <param name="pstate">The paint state.</param>
        /// <returns>An appearance for the paint state.</returns>
        public override IAppearance GetAppearanceFromPaintState(PaintState pstate)
        {
            return DialPaintAppearanceService.GetAppearanceForPaintState(pstate, this);
        }

        /// <summary>
        /// Get a list containing all keys used for default shape appearances.
        /// </summary>
        /// <returns>A new list contain all the keys.</returns>
        /// <remarks>
        ///   If the return value is null or empty, this shape will not inherit any appearances.
        /// </remarks>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            // Both keys carry the resolved style's integer value, so each style has its own
            // pointer and face defaults; a style whose value is 2, for example, gives DialPointer2
            // and DialFace2.
            return new List<object> { DialPointerKeyName + ((int)Style).ToString(CultureInfo.InvariantCulture), DialFaceKeyName + ((int)Style).ToString(CultureInfo.InvariantCulture) };
        }

        public override IAppearance GetDefaultShapeAppearance(object key)
        {
            // Face keys resolve, in order, to the face of the owner's default state dial when this
            // is a state shape, then to the face of this shape's default state dial, then to this
            // shape's own face. Pointer keys and all others go to the base.
            if (key.ToString().StartsWith(DialFaceKeyName, StringComparison.Ordinal))
            {
                if (IsStateShape)
                {
                    var shapeState = Slide as IShapeState;
                    if (shapeState != null)
                    {
                        var dialShape = shapeState.Shape.States.Default.DefaultShape as DialShape;
                        if (dialShape != null)
                            return dialShape.faceAppearance;
                    }
                }
                if (HasStates)
                {
                    var dialShape = States.Default.DefaultShape as DialShape;
                    if (dialShape != null)
                        return dialShape.faceAppearance;
                }
                return FaceAppearance;
            }
            return base.GetDefaultShapeAppearance(key);
        }

        public override void OnBeginLivePreview()
        {
            base.OnBeginLivePreview();
            // The face preview starts after the base preview and ends before it, so it nests
            // inside the shape's preview.
            FaceAppearance.BeginLivePreview();
        }

        public override void OnEndLivePreview()
        {
            FaceAppearance.EndLivePreview();
            base.OnEndLivePreview();
        }

        public override IShapeRenderer GetRendererFromShapeState(IShapeStateInfo shapeState, PaintState paintState)
        {
            var dial = shapeState.ShapeOnState as DialShape;
            if (dial != null)
            {
                return dial.GetRendererFromPaintState(paintState);
            }
            return base.GetRendererFromShapeState(shapeState, paintState);
        }

        public override void SetDefaultShapeAppearance()
        {
            // Does nothing if the states have no default. Otherwise the Hover state is found
            // case-insensitively or added, reset, and given a faint gradient overlay with alpha
            // 0.05 and the default color scheme; its dial face is reset as well.
            QuickStyles.Load();

            var states = States;
            if (states.Default == null) return;
            var state = states.FirstOrDefault(s => s.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase)) ?? states.Add("Hover");
            state.Appearance.Reset();
            state.Appearance.GradientOverlayFill.Alpha = 0.05f;
            state.Appearance.ColorSchemeOverride = ThemeColorScheme.Default;

            var stateShape = state.ShapeOnState as DialShape;
            if (stateShape != null)
                stateShape.FaceAppearance.Reset();

            base.SetDefaultShapeAppearance();
            // After the base applies its defaults, editing goes back to the default state.
            EditingContextState = states.Default as IShapeStateInfo;
        }

        public override void MakeDirty(bool visualChange)
        {
            // A visual change clears the cached state thumbnails before the base marks the shape
            // dirty.
            if (visualChange)
                ClearStateThumbnails();
            base.MakeDirty(visualChange);
        }

        protected override ShapeAltTextBuilder GetAltTextBuilder()
        {
            return new DialShapeAltTextBuilder(this, Project.Variables);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // After deserialization the face is created if it is missing, or rebound to this shape
            // if it has no callback. It is then registered as the DialFace child and the painter
            // cache is cleared.
            if (faceAppearance == null)
                faceAppearance = AppearanceCreator.Create(new FaceAppearanceCallback(this));
            else if (faceAppearance.Callback == null)
                faceAppearance.Callback = new FaceAppearanceCallback(this);
            InternalAppearance.AddChildAppearance(DialFaceKeyName, faceAppearance);
            ResetDialPainter();
        }

        public override bool SupportsEvent(string eventId)
        {
            if (string.Compare(eventId, "OnDialTurns", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            return base.SupportsEvent(eventId);
        }

        public override IAppearance GetAppearance(AppearanceReason reason)
        {
            // Formatting targets the face while the face is selected on the layer; in every other
            // case the base appearance is used.
            if (reason == AppearanceReason.Formatting && IsFaceSelected)
                return FaceAppearance;
            return base.GetAppearance(reason);
        }

        protected override bool ShouldExportText()
        {
            return false;
        }

        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            // Builds an appearance without a callback, seeded with the painter's default pointer
            // or face settings, then sets a quick style for Style1 and Style2. Other styles keep
            // only the painter defaults, and a key that matches neither prefix returns a bare
            // appearance.
            var appearance = AppearanceCreator.Create(null);
            var keyString = key.ToString();
            var quickStyles = QuickStyles.Load();
            if (keyString.StartsWith(DialPointerKeyName, StringComparison.Ordinal))
            {
                StylePainter.AddDefaultPointerAppearance(appearance);
                switch (Style)
                {
                    case DialStyle.Style1:
                        appearance.QuickStyle = quickStyles[DialPointerQuickStyleBuilder.DialStyle1Custom1];
                        break;
                    case DialStyle.Style2:
                        appearance.QuickStyle = quickStyles[DialPointerQuickStyleBuilder.DialStyle2Custom1];
                        break;
                }
            }
            else if (keyString.StartsWith(DialFaceKeyName, StringComparison.Ordinal))
            {
                StylePainter.AddDefaultFaceAppearance(appearance);
                switch (Style)
                {
                    case DialStyle.Style1:
                        appearance.QuickStyle = quickStyles[DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1];
                        break;
                    case DialStyle.Style2:
                        appearance.QuickStyle = quickStyles[DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1];
                        break;
                }
            }
            return appearance;
        }

        /// <summary>
        /// Resolves face keys the same way as GetDefaultShapeAppearance and sends every other key
        /// to the base.
        /// </summary>
        protected override IAppearance GetAppearanceFromKey(object key)
        {
            if (key.ToString().StartsWith(DialFaceKeyName, StringComparison.Ordinal))
            {
                if (IsStateShape)
                {
                    var shapeState = Slide as IShapeState;
                    if (shapeState != null)
                    {
                        var dialShape = shapeState.Shape.States.Default.DefaultShape as DialShape;
                        if (dialShape != null)
                            return dialShape.faceAppearance;
                    }
                }
                if (HasStates)
                {
                    var dialShape = States.Default.DefaultShape as DialShape;
                    if (dialShape != null)
                        return dialShape.faceAppearance;
                }
                return FaceAppearance;
            }
            return base.GetAppearanceFromKey(key);
        }

        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            // Always false for dials
            return false;
        }

        protected override bwStageObject CreateParentStageObject(IPlayerService service,
            bwStageObject dialShapeStageObject, bwSlideBase slide)
        {
            // Makes sure the dial sits inside a state group, creating one when the base parent is
            // not a group. The publisher then builds the dial's stage objects into that group,
            // which is returned as the parent.
            var parentStageObject = base.CreateParentStageObject(service, dialShapeStageObject, slide);
            var psubj = parentStageObject as bwStateGroup;

            if (psubj == null)
                psubj = CreateStateGroup(parentStageObject);

            var publisher = new DialShapePublisher(this, new ShapeStateAdornmentsFactoryWrapper(), new DialFaceStateAppearanceBuilder(), new DialFaceBevelBuilder(new ThemeColorLookup()));
            publisher.BuildDialShapeStageObject(psubj, dialShapeStageObject, service);

            return psubj;
        }

        protected override void CreateStageObjectDataInstance(IPlayerService service, StageObjectWrapper stageObjWrapper,
            bwSlideBase slide)
        {
            // When the wrapper holds a state group, the data instance is attached to the group's
            // first object rather than the group, so the group must hold at least one object here.
            var stateSubj = stageObjWrapper.StageObject as bwStateGroup;
            if (stateSubj != null)
            {
                stageObjWrapper = new StageObjectWrapper {StageObject = stateSubj.Objects.Objects[0]};
            }
            base.CreateStageObjectDataInstance(service, stageObjWrapper, slide);
        }

        public override void AssignAccessibility(bwIAccessibility accObj)
        {
            base.AssignAccessibility(accObj);
            // After the base assigns accessibility, onrelease is set as the default accessible
            // action.
            accObj.AssignDefaultAction("onrelease");
        }

        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            // Asset replacement also reaches the face appearance when it uses assets.
            base.ReplaceAsset(replacementAssetInfo);
            (FaceAppearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);
        }

        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Asset usage counting also includes the face appearance when it uses assets.
            base.AddAssetReference(calculator);
            (FaceAppearance as IAssetUser)?.AddAssetReference(calculator);
        }

        private void InitializeDefaultDialData()
        {
            // New dials start as built-in dials.
            DialData.DialType = DialType.BuiltInDial;
        }
    }
}
