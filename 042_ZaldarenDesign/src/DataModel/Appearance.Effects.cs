/*
 * Holds the effect-related settings of an appearance: reflection, glow, soft edge, inner stroke,
 * overlay fill type, shadow, 3D format and rotation, and gradient overlay. Most settings come in
 * pairs. An XML-attribute property reads and writes the raw model value with no undo and no Change
 * call, and an effective property resolves Inherit, zero or empty by asking GetDefaultAppearance
 * for the default appearance of a category (Effect, Line or Fill), with a constant as the last
 * fallback. Effective setters hand the change to RegisterUndoAction together with a restore lambda
 * that writes the old value back and calls Change. Color and sub-object wrappers are cached in
 * fields and built lazily over parts of the model.
 */
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.Appearance.Format3D;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// Defines a the design spec of a visual item.
    /// </summary>
    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>,
        IAppearance,
        IAppearancePrivateData where TModel : AppearanceModel, new()
    {
        /// <summary>
        /// Gets a value indicating if the shape has a transparent fill
        /// </summary>
        [XmlIgnore]
        public bool HasTransparentFill
        {
            get
            {
                // True when there is no fill at all, or a solid fill whose color alpha is 0. For
                // example, a solid fill with alpha 0 gives true, while a solid fill with alpha 255
                // or any gradient fill gives false.
                return FillType == FillType.None || (FillType == FillType.Solid && SolidFill.Color.A == 0);
            }
        }

        /// <summary>
        /// Gets a value indicating if the shape has an effect
        /// </summary>
        [XmlIgnore]
        public bool HasEffects => Shadow.Visible ||
            GlowType != GlowType.None ||
            ReflectionType != ReflectionType.None ||
            SoftEdgeType != SoftEdgeType.None;

        /// <summary>
        /// Gets or sets the reflection style as an attribute (non-inherited)
        /// </summary>
        [XmlAttribute("reflectionType")]
        public ReflectionType ReflectionTypeAttribute
        {
            get
            {
                // Returns the stored value as is, including Inherit, so serialization keeps the
                // inheritance marker instead of the resolved style.
                return Model.Reflection.Type;
            }
            set
            {
                // Writes straight to the model without undo or Change, which suits loading from
                // XML.
                Model.Reflection.Type.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the reflection style (inherited)
        /// </summary>
        [XmlIgnore]
        public ReflectionType ReflectionType
        {
            get
            {
                // Inherit is resolved through the Effect default appearance. If there is none, the
                // result is None, so the getter never returns Inherit.
                if (Model.Reflection.Type == ReflectionType.Inherit)
                {
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.ReflectionType ?? ReflectionType.None;
                }
                return Model.Reflection.Type;
            }
            set
            {
                // Compares against the stored value, not the resolved one. If the stored value is
                // Inherit and the default resolves to some style X, explicitly setting X still
                // registers an undo step and turns the inherited value into an explicit one.
                if (Model.Reflection.Type != value)
                {
                    // The restore lambda puts the old stored value back and calls Change. The
                    // second lambda reads the current raw value, which serves as the old value.
                    RegisterUndoAction(oldValue =>
                    {
                        Model.Reflection.Type = oldValue;
                        Change();
                    }, () => Model.Reflection.Type.Value, value, nameof(ReflectionType));
                }
            }
        }

        /// <summary>
        /// Gets the effect style as an attribute
        /// </summary>
        [XmlAttribute("glowType")]
        public GlowType GlowTypeAttribute
        {
            get
            {
                return Model.Glow.Type;
            }
            set
            {
                Model.Glow.Type.Value = value;
            }
        }

        /// <summary>
        /// Gets the effect style
        /// </summary>
        [XmlIgnore]
        public GlowType GlowType
        {
            get
            {
                if (Model.Glow.Type == GlowType.Inherit)
                {
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.GlowType ?? GlowType.None;
                }
                return Model.Glow.Type;
            }
            set
            {
                if (Model.Glow.Type != value)
                {
                    // For Custom, the current stored spread and the cached glow color are kept,
                    // with the color falling back to one built from the model's color.
                    var type = value;
                    int spread = Model.Glow.Spread;
                    ThemeColor? color = glowColor ?? new ThemeColor(Model.Glow.Color);
                    // Any preset other than Custom replaces both spread and color with the
                    // preset's values from GlowAttribute, so choosing a preset discards custom
                    // values.
                    if (type != GlowType.Custom)
                    {
                        GlowAttribute glow = GlowAttribute.GetGlow(type);
                        spread = glow.Spread;
                        ThemeColor themeColor = ThemeColor.FromTheme(glow.ThemeColorType);
                        // The two extra elements are added only when the preset's theme color is
                        // non-empty. They are the same two elements the GlowColor getter adds for
                        // presets.
                        if (!themeColor.IsEmpty)
                        {
                            themeColor.AddElementWithValue("satMod", 175000);
                            themeColor.AddElementWithValue("alpha", 40000);
                        }
                        color = themeColor;
                    }
                    // Type, spread and color are registered as one tuple, so a single undo step
                    // restores all three together.
                    RegisterUndoAction<(GlowType, int, ThemeColorModel)>(oldValue =>
                    {
                        Model.Glow.Type = oldValue.Item1;
                        Model.Glow.Spread = oldValue.Item2;
                        Model.Glow.Color = oldValue.Item3;
                        Change();
                    }, () => (Model.Glow.Type.Value, Model.Glow.Spread.Value, Model.Glow.Color), (type, spread, (ThemeColorModel)(color ?? ThemeColor.Empty)), nameof(GlowType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the effect theme color
        /// </summary>
        [XmlIgnore]
        public ThemeColor GlowColor
        {
            get
            {
                // An empty stored color defers to the Effect default appearance's color when one
                // exists. Otherwise the stored, empty color continues below.
                if (Model.Glow.Color.IsEmpty)
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    if (defaultAppearance != null)
                    {
                        return defaultAppearance.GlowColor;
                    }
                }

                // Caches a wrapper over the model color, and the undo lambda of the setter clears
                // it so that it is rebuilt afterwards.
                if (glowColor == null)
                {
                    glowColor = new ThemeColor(Model.Glow.Color);
                }
                ThemeColor c = glowColor ?? ThemeColor.Empty;
                // Switches on the resolved GlowType, so an inherited preset also takes the preset
                // branch.
                switch (GlowType)
                {
                    case GlowType.Custom:
                    case GlowType.None:
                        // For Custom or None with no color set, the fallback is the Accent5 theme
                        // color.
                        if (c.IsEmpty)
                        {
                            return ThemeColor.FromTheme(ThemeColorType.Accent5);
                        }
                        return c;
                    // For a preset, the stored color is ignored and the color is rebuilt from the
                    // preset's theme color type on every call.
                    default:
                        ThemeColor r = ThemeColor.FromTheme(GlowAttribute.GetGlow(GlowType).ThemeColorType);
                        r.AddElementWithValue("satMod", 175000);
                        r.AddElementWithValue("alpha", 40000);
                        return r;
                }
            }
            set
            {
                // Compares against the cached wrapper, not against the value the getter would
                // return.
                if (glowColor != value)
                {
                    // The restore lambda copies the old model into the existing Glow.Color and
                    // sets glowColor to null, so the next get wraps the restored model again.
                    RegisterUndoAction(oldValue =>
                    {
                        Model.Glow.Color.CopyFrom(oldValue);
                        glowColor = null;
                        Change();
                    }, () => Model.Glow.Color.Clone(true), value.Model.Clone(true), nameof(GlowColor));
                }
            }
        }

        /// <summary>
        /// Sets a <see cref="ThemeColor"/>
        /// </summary>
        private void SetGlowColor(ThemeColor? value)
        {
            // Updates the cache and the model together without undo. A null value leaves both the
            // cache and the model color null.
            glowColor = value;
            Model.Glow.Color = value?.Model.Clone<ThemeColorModel>(true);
        }

        /// <summary>
        /// Gets or sets the effect spread (size) as a attribute.
        /// </summary>
        [XmlAttribute("glowSpread")]
        public int GlowSpreadAttribute
        {
            get
            {
                return Model.Glow.Spread;
            }
            set
            {
                Model.Glow.Spread.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the effect spread (size).
        /// </summary>
        [XmlIgnore]
        public int GlowSpread
        {
            get
            {
                // A stored spread of 0 counts as unset. The Effect default's spread is used first,
                // then the spread of the preset matching the stored glow type, and 0 only when
                // GetGlow returns null.
                if (Model.Glow.Spread == 0)
                {
                    IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    if (defaultAppearance != null)
                    {
                        return defaultAppearance.GlowSpread;
                    }
                    else
                    {
                        var glowAttrib = GlowAttribute.GetGlow(Model.Glow.Type);
                        if (glowAttrib != null)
                        {
                            return glowAttrib.Spread;
                        }
                    }
                }
                return Model.Glow.Spread;
            }
            set
            {
                // The comparison uses the raw stored spread, so setting 0 registers a change that
                // the getter then reads as unset.
                if (Model.Glow.Spread != value)
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.Glow.Spread = oldValue;
                        Change();
                    }, () => Model.Glow.Spread.Value, value, nameof(GlowSpread));
                }
            }
        }

        /// <summary>
        /// Gets the soft edge style as an attribute.
        /// </summary>
        [XmlAttribute("softEdgeType")]
        public SoftEdgeType SoftEdgeTypeAttribute
        {
            get
            {
                return Model.SoftEdge.Type;
            }
            set
            {
                Model.SoftEdge.Type.Value = value;
            }
        }

        /// <summary>
        /// Gets the soft edge style.
        /// </summary>
        [XmlIgnore]
        public SoftEdgeType SoftEdgeType
        {
            get
            {
                // Resolves Inherit the same way as ReflectionType, falling back to None.
                if (Model.SoftEdge.Type == SoftEdgeType.Inherit)
                {
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.SoftEdgeType ?? SoftEdgeType.None;
                }
                return Model.SoftEdge.Type;
            }
            set
            {
                if (Model.SoftEdge.Type != value)
                {
                    // A non-Custom type takes the preset's spread from SoftEdgeAttribute, while
                    // Custom keeps the currently stored spread.
                    SoftEdgeType type = value;
                    float spread = Model.SoftEdge.Spread.Value;
                    if (type != SoftEdgeType.Custom)
                    {
                        spread = SoftEdgeAttribute.GetSoftEdge(type).Spread;
                    }
                    // Type and spread go into one tuple so that undo restores both in one step.
                    RegisterUndoAction<(SoftEdgeType, float)>(oldValue =>
                    {
                        Model.SoftEdge.Type = oldValue.Item1;
                        Model.SoftEdge.Spread = oldValue.Item2;
                        Change();
                    }, () => (Model.SoftEdge.Type.Value, Model.SoftEdge.Spread.Value), (type, spread), nameof(SoftEdgeType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the soft edge spread.
        /// </summary>
        [XmlAttribute("softEdgeSpread")]
        public float SoftEdgeSpread
        {
            get
            {
                // Any stored spread within 1e-05 of zero counts as unset and resolves through the
                // Effect default, else to 0f. For example, a stored 0.000005 reads as the
                // default's spread.
                if (FloatingPointHelper.Equal((float)Model.SoftEdge.Spread, 0d, 1e-05))
                {
                    IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    if (defaultAppearance != null)
                    {
                        return defaultAppearance.SoftEdgeSpread;
                    }
                    return 0f;
                }
                return Model.SoftEdge.Spread;
            }
            set
            {
                // Uses the same 1e-05 tolerance, so a new value that differs from the stored one
                // by less than that registers no undo step.
                if (FloatingPointHelper.NotEqual((float)Model.SoftEdge.Spread, value, 1e-05))
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.SoftEdge.Spread = oldValue;
                        Change();
                    }, () => Model.SoftEdge.Spread.Value, value, nameof(SoftEdgeSpread));
                }
            }
        }

        /// <summary>
        /// Gets the inner stroke state as an attribute.
        /// </summary>
        [XmlAttribute("innerStroke")]
        public BoolState InnerStrokeAttribute
        {
            get
            {
                return Model.InnerStroke.Value;
            }
            set
            {
                Model.InnerStroke.Value = value;
            }
        }
        
        /// <summary>
        /// Gets the inner stroke.
        /// </summary>
        [XmlIgnore]
        public bool InnerStroke
        {
            get
            {
                // Inherit is resolved through the Line default appearance rather than the Effect
                // default, falling back to false when there is none.
                if (Model.InnerStroke.Value == BoolState.Inherit)
                {
                    var defaultLine = GetDefaultAppearance(AppearanceDefault.Line);
                    return defaultLine?.InnerStroke ?? false;
                }
                // Only True yields true. Any other non-Inherit state reads as false.
                return Model.InnerStroke.Value == BoolState.True;
            }
            set
            {
                // The setter maps a bool to True or False only, so Inherit can be restored only
                // through undo or the attribute property.
                BoolState b = (value)?BoolState.True:BoolState.False;
                if (Model.InnerStroke.Value != b)
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.InnerStroke.Value = oldValue;
                        Change();
                    }, () => Model.InnerStroke.Value.Value, (value) ? BoolState.True : BoolState.False, nameof(InnerStroke));
                }
            }
        }

        /// <summary>
        /// Gets the inner stroke color.
        /// </summary>
        [XmlIgnore]
        public ThemeColor InnerStrokeColor
        {
            get
            {
                // An empty stored color resolves through the Effect default, or else to
                // ThemeColor.FromColor(Color.White, 40000).
                if (Model.InnerStroke.Color.IsEmpty)
                {
                    var appearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    return appearance?.InnerStrokeColor ?? ThemeColor.FromColor(Color.White, 40000);
                }
                // Lazily wraps the stored model color, in the same way as glowColor.
                if (innerStrokeColor == null)
                {
                    innerStrokeColor = new ThemeColor(Model.InnerStroke.Color);
                }
                return innerStrokeColor ?? ThemeColor.Empty;
            }
            set
            {
                // Compares against the cached wrapper, and the restore lambda clears that cache so
                // the restored model is wrapped on the next read.
                if (innerStrokeColor != value)
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.InnerStroke.Color.CopyFrom(oldValue);
                        innerStrokeColor = null;
                        Change();
                    }, () => Model.InnerStroke.Color.Clone(true), value.Model.Clone(true), nameof(InnerStrokeColor));
                }
            }
        }

        /// <summary>
        /// Sets a <see cref="ThemeColor"/>
        /// </summary>
        private void SetInnerStrokeColor(ThemeColor? value)
        {
            // Writes the model and the cache together without undo. Null clears both.
            Model.InnerStroke.Color = value?.Model.Clone<ThemeColorModel>(true);
            innerStrokeColor = value;
        }

        /// <summary>
        /// Gets the inner stroke width.
        /// </summary>
        [XmlAttribute("innerw")]
        public int InnerStrokeWidthAttribute
        {
            get
            {
                return Model.InnerStroke.Width;
            }
            set
            {
                Model.InnerStroke.Width.Value = value;
            }
        }

        /// <summary>
        /// Gets the inner stroke width.
        /// </summary>
        [XmlIgnore]
        public int InnerStrokeWidth
        {
            get
            {
                // A stored width of 0 counts as unset and resolves through the Line default, else
                // to 1.
                if (Model.InnerStroke.Width == 0)
                {
                    var defaultLine = GetDefaultAppearance(AppearanceDefault.Line);
                    if (defaultLine != null)
                    {
                        return defaultLine.InnerStrokeWidth;
                    }
                    return 1;
                }
                return Model.InnerStroke.Width;
            }
            set
            {
                // Clamps the value before comparing. For example, 5000 becomes 2112 and -3 becomes
                // 0. A stored 0 then reads back as the default width.
                MathEx.Constrain(ref value, 0, 2112);
                if (Model.InnerStroke.Width != value)
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.InnerStroke.Width = oldValue;
                        Change();
                    }, () => Model.InnerStroke.Width.Value, value, nameof(InnerStrokeWidth));
                }
            }
        }
        
        /// <summary>
        /// Gets the overlay fill type as an attribute.
        /// </summary>
        [XmlAttribute("overlayFillType")]
        public FillType OverlayFillTypeAttribute
        {
            get
            {
                return Model.GradientOverlayFill.OverlayFillType;
            }
            set
            {
                Model.GradientOverlayFill.OverlayFillType.Value = value;
            }
        }

        /// <summary>
        /// Gets the overlay fill type.
        /// </summary>
        [XmlIgnore]
        public FillType OverlayFillType
        {
            get
            {
                // Inherit is resolved through the Fill default appearance, falling back to None.
                if(Model.GradientOverlayFill.OverlayFillType == FillType.Inherit)
                {
                    var appearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    return appearance?.OverlayFillType ?? FillType.None;
                }
                return Model.GradientOverlayFill.OverlayFillType;
            }
            set
            {
                if (Model.GradientOverlayFill.OverlayFillType != value)
                {
                    RegisterUndoAction(oldValue =>
                    {
                        Model.GradientOverlayFill.OverlayFillType = oldValue;
                        Change();
                    }, () => Model.GradientOverlayFill.OverlayFillType.Value, value, nameof(OverlayFillType));
                }
            }
        }

        /// <summary>
        /// Sets the shadow of the item.
        /// </summary>
        private void SetShadow(IShadow value)
        {
            // A concrete Shadow has its model copied directly. Any other IShadow is first written
            // out with CreateXElement under the name "Shadow" and then copied from that element.
            if (value is Shadow s)
            {
                Model.Shadow.CopyFrom(s.Model);
            }
            else
            {
                Model.Shadow.CopyFrom(value.CreateXElement(null, "Shadow"));
            }
            // Tells an already created wrapper that its model changed. When no wrapper exists yet,
            // it is built later over the updated model.
            shadow?.OnModelChanged();
        }

        /// <summary>
        /// Gets or sets the shadow of the item.
        /// </summary>
        [XmlElement("shdw")]
        public Shadow Shadow
        {
            get
            {
                // Lazily creates one wrapper over Model.Shadow and keeps it for later calls.
                return shadow ?? (shadow = new Shadow(Model.Shadow, this));
            }
            private set
            {
                SetShadow(value);
            }
        }

        /// <summary>
        /// Gets a value determining if format 3d has been created
        /// </summary>
        public bool HasFormat3D
        {
            get
            {
                // Checks for the element without creating it. Reading Format3D appends the
                // element, so after that first read this returns true.
                return Model.FindElement<Format3DModel>() != null;
            }
        }
        
        /// <summary>
        /// XmlSerializer calls ShouldSerializeFormat3D, so the format3d element is written only
        /// when the 3D format model exists.
        /// </summary>
        public bool ShouldSerializeFormat3D()
        {
            return HasFormat3D;
        }

        /// <summary>
        /// Gets the 3D formatting of the shape.
        /// </summary>
        IFormat3D IAppearance.Format3D
        {
            get
            {
                return Format3D;
            }
            set
            {
                SetFormat3D(value);
            }
        }

        /// <summary>
        /// Sets the 3D formatting of the item.
        /// </summary>
        private void SetFormat3D(IFormat3D value)
        {
            // Null removes the 3D format element and drops the cached wrapper. Both later branches
            // then do nothing, because the value is null and the wrapper is gone.
            if (value == null)
            {
                Model.FindElement<Format3DModel>()?.Remove();
                format3D = null;
            }
            if (value is Format3D v)
            {
                // Copies into Model.Format3D, so a Format3D value is copied rather than adopted as
                // the cached wrapper.
                Model.Format3D.CopyFrom(v.Model);
            }
            else if (value != null)
            {
                // A non-concrete IFormat3D is written out with CreateXElement under the name
                // "Format3D" and copied from that element.
                Model.Format3D.CopyFrom(value.CreateXElement(null, "Format3D"));
            }

            format3D?.OnModelChanged();
        }

        /// <summary>
        /// Gets the 3D formatting of the shape.
        /// </summary>
        [XmlElement("format3d")]
        public Format3D Format3D
        {
            get
            {
                // When the model has no 3D format element, a new Format3DModel is appended first,
                // so reading this property changes the model.
                return format3D ?? (format3D = new Format3D((Model.Format3D ?? Model.AppendChild(new Format3DModel())), this));
            }
            private set
            {
                SetFormat3D(value);
            }
        }

        /// <summary>
        /// Gets a value determining if rotation 3d has been created
        /// </summary>
        public bool ShouldSerializeRotation3D()
        {
            // Depends only on whether the wrapper has been created, not on the content of the
            // rotation model. Reading Rotation3D once is enough to make it serialize.
            return rotation3D != null;
        }

        /// <summary>
        /// Sets the 3D rotation of the item.
        /// </summary>
        private void SetRotation3D(IRotation3D value)
        {
            // Copies a concrete Rotation3D model directly. Any other IRotation3D goes through
            // CreateXElement under the name "Rotation3D".
            if (value is Rotation3D v)
            {
                Model.Rotation3D.CopyFrom(v.Model);
            }
            else
            {
                Model.Rotation3D.CopyFrom(value.CreateXElement(null, "Rotation3D"));
            }
            rotation3D?.OnModelChanged();
        }

        /// <summary>
        /// Gets the 3D rotation of the shape.
        /// </summary>
        [XmlElement("rot3d")]
        public Rotation3D Rotation3D
        {
            get
            {
                // Lazily wraps Model.Rotation3D, in the same way as the Shadow getter.
                return rotation3D ?? (rotation3D = new Rotation3D(Model.Rotation3D, this));
            }
            private set
            {
                SetRotation3D(value);
            }
        }

        /// <summary>
        /// Exposes GradientOverlayFill through the interface type.
        /// </summary>
        IGradientOverlay IAppearance.GradientOverlayFill => GradientOverlayFill;

        /// <summary>
        /// Sets the gradient overlay of the item.
        /// </summary>
        private void SetGradientOverlayFill(IGradientOverlay value)
        {
            // A concrete GradientOverlay has its model copied directly. Any other IGradientOverlay
            // is written out with CreateXElement under the name "GradientOverlayFill" and then
            // copied.
            if (value is GradientOverlay v)
            {
                Model.GradientOverlayFill.CopyFrom(v.Model);
            }
            else
            {
                Model.GradientOverlayFill.CopyFrom(value.CreateXElement(null, "GradientOverlayFill"));
            }
            // Notifies a cached overlay wrapper, if there is one, so that it picks up the copied
            // model.
            gradientOverlayFill?.OnModelChanged();
        }

    }
}
