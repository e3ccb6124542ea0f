/*
 * Wraps a solid fill or solid line model for an appearance and exposes its colour with undo
 * support and a fallback to theme defaults. The Color getter lazily caches a ThemeColor wrapper
 * over Model.Color in the color field. SetColor, Reset, OnModelChanged and the undo action clear
 * that cache, so the next read rebuilds it from the model. EffectType chooses between fill and
 * line in several places: the model CreateModel builds, the default appearance consulted and the
 * appearance type the setter switches. Setting Color goes through RegisterUndo and Change, while
 * SetColor writes the model directly with no undo step; deserialization and flattening use
 * SetColor.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance.Solid;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public sealed class Solid : AppearanceExtenderProvider<SolidModel>, Zaldaren.Design.ISolid, ISolidPrivateData
    {
        /// <summary>
        /// SerializationConstants
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// Keys read from SerializationInfo in LegacySetObjectData.
            /// </summary>
            public const string EffectType = "effecttype";
            public const string Color = "color";
        }

        /// <summary>
        /// Fill or line; it is set by the public constructor or from legacy data, and read by
        /// CreateModel, the Color getter and setter, and GetDefaultAppearance.
        /// </summary>
        [XmlAttribute("type")]
        public EffectType EffectType { get; set; }

        /// <summary>
        /// Cached wrapper over Model.Color, or null when it must be rebuilt; any code that replaces
        /// the model colour sets it back to null.
        /// </summary>
        [XmlElement("color")]
        public ThemeColor? color;

        /// <summary>
        /// Copies a clone of the colour into the model and drops the cache, with no undo step and
        /// no Change call; a null colour or one without a model leaves everything as it was.
        /// </summary>
        private void SetColor(ThemeColor? newColor)
        {
            if (newColor?.Model != null)
            {
                Model.Color.CopyFrom(newColor.Value.Model.Clone<ThemeColorModel>(true));
                color = null;
            }
        }

        /// <summary>
        /// An empty model colour is never returned as empty: the getter computes a default from the
        /// theme instead.
        /// </summary>
        [XmlIgnore]
        public ThemeColor Color
        {
            get
            {
                color ??= new ThemeColor(Model.Color);
                var colorWrapper = color ?? ThemeColor.Empty;

                if (Model.Color.IsEmpty)
                {
                    var tb = GetDefaultAppearance();
                    if (tb != null)
                    {
                        // The default appearance's solid fill or line colour is the base, and any
                        // elements on the empty wrapper are combined into it with ThemeColor's +
                        // operator.
                        ThemeColor result = EffectType == EffectType.Fill ? tb.SolidFill.Color : tb.SolidLine.Color;
                        if (colorWrapper.HasElements)
                        {
                            result += colorWrapper;
                        }
                        return result;
                    }

                    // With no default appearance, both kinds use Text1 at 100000, and lines also
                    // get a Shade of 50000.
                    if (EffectType == Design.EffectType.Line)
                    {
                        var def_color = ThemeColor.FromTheme(ThemeColorType.Text1, 100000);
                        def_color.AddElement(new Drawing.Shade { Value = 50000 });
                        return def_color;
                    }
                    return ThemeColor.FromTheme(ThemeColorType.Text1, 100000);

                }
                return colorWrapper;
            }
            set
            {
                // Compares against the cached wrapper, or a wrapper of the model when none is
                // cached, so setting an equal colour registers no undo step and marks nothing changed.
                if (!object.Equals(color ?? new ThemeColor(Model.Color), value))
                {
                    // RegisterUndo receives the apply action, a getter that clones the current
                    // colour and a clone of the new one, so the model never holds the caller's
                    // colour instance.
                    this.RegisterUndo(
                        x =>
                        {
                            Model.Color.CopyFrom(x);
                            color = null;
                        },
                        () => Model.Color.Clone(true),
                        value.Model.Clone(true));

                    // Only an attached appearance that is not suspended is switched to a solid
                    // fill or solid line and has its scheme override cleared.
                    if (Appearance is { Suspended: false })
                    {
                        if (EffectType == EffectType.Fill)
                        {
                            Appearance.FillType = FillType.SolidColor;
                        }
                        else
                        {
                            Appearance.LineType = LineType.Solid;
                        }
                        Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                    }

                    Change(false);
                }
            }
        }

        /// <summary>
        /// Gives callers access to the explicit ISolidPrivateData setter, which changes the colour
        /// without an undo step.
        /// </summary>
        public ISolidPrivateData PrivateData => this;

        ThemeColor ISolidPrivateData.Color
        {
            set { SetColor(value); }
        }

        protected override SolidModel CreateModel()
        {
            if (EffectType == EffectType.Fill)
            {
                return new SolidFillModel();
            }
            return new SolidLineModel();
        }

        /// <summary>
        /// The base reset runs first, and the colour is then replaced only when it is not already
        /// empty.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (!Model.Color.IsEmpty)
            {
                Model.Color = ThemeColor.Empty.Model;
                color = null;
            }
        }

        private Solid()
        {
        }


        public Solid(EffectType effectType, SolidModel model, IAppearance appearance)
            : base(model, appearance)
        {
            EffectType = effectType;
        }

        public Solid(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// A new model makes the cached wrapper stale, so it is dropped.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            color = null;
        }

        /// <summary>
        /// The copy stores the resolved Color, so an empty model colour becomes the computed
        /// default in the copy rather than staying empty.
        /// </summary>
        protected internal override SolidModel CreateModelForCopy()
        {
            var model = Model.Clone(true) as SolidModel;
            model!.Color = Color.Model.Clone<ThemeColorModel>(true);
            return model;
        }

        /// <summary>
        /// An incoming model with an empty colour takes a clone of this one's colour; a non-empty
        /// colour is kept.
        /// </summary>
        protected override void SetModelForMasterSlide(SolidModel model)
        {
            base.SetModelForMasterSlide(model);
            if (model.Color.IsEmpty)
            {
                model.Color = Model.Color.Clone<ThemeColorModel>(true);
            }
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            EffectType = info.GetValue(SerializationConstants.EffectType, EffectType);

            // Don't assign to Color property because we donot want to create an undo action
            SetColor(((ThemeColor) Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Color, typeof (ThemeColor))));
        }

        /// <summary>
        /// Resolves the current colour, including any computed default, against the drawing theme
        /// with ToColor and stores the result through SetColor, with no undo step; an empty colour
        /// is left alone.
        /// </summary>
        public void FlattenHierarchy(DrawingTheme drawingTheme)
        {
            ThemeColor color = Color;
            if (!color.IsEmpty)
            {
                color = Color;
                SetColor(((ThemeColor) color.ToColor(drawingTheme)));
            }
        }

        private IAppearance GetDefaultAppearance()
        {
            return GetDefaultAppearance(EffectType == EffectType.Fill ? AppearanceDefault.Fill : AppearanceDefault.Line);
        }

        /// <summary>
        /// A null source is ignored; otherwise the source's model is copied through the base
        /// overload.
        /// </summary>
        public void CopyFrom(Solid source)
        {
            if (source == null)
            {
                return;
            }
            CopyFrom(source.Model);
        }
    }
}
