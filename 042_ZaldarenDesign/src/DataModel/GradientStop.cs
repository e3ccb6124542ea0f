/*
 * Wraps a GradientStopModel as a history-tracked collection item that exposes a position clamped
 * to 0–100 and a theme color. The color is cached in the color field: SetColor writes both the
 * cache and a cloned model color, while OnModelChanged and the color undo callback clear the cache
 * so GetColor rebuilds it from the model. Position and Color setters register undo actions and
 * then notify the owning stop collection through Change so the gradient can refresh. For
 * serialization, ModelForContext hands out a cloned model when the appearance reports a copy
 * operation, and LegacySetObjectData reads position and color entries by name.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.History;
using Zaldaren.Design.Properties;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// @internal This may be removed or changed in future versions.  Do not rely on this APIs.
    /// </summary>
    [Serializable]
    public sealed class GradientStop : HistoryCollectionItem<GradientStopModel>, IModelCompositeElementProvider, IGradientStop, IComparable
    {
        #region Serialization Overrides
        private static class SerializationConstants
        {
            public const string Position = "position";
            public const string Color = "color";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientStop"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        internal GradientStop(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// Orders stops by Position, then by Index as a tiebreak; for example, two stops at
        /// position 50 with indexes 1 and 3 compare as -1. A non-GradientStop argument, or equal
        /// position and index, yields 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is GradientStop stop)
            {
                if(Position < stop.Position)
                    return -1;
                if (Position > stop.Position)
                    return 1;
                if (Index < stop.Index)
                    return -1;
                if (Index > stop.Index)
                    return 1;
            }

            return 0;
        }
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry is consumed by the first name that matches; any entry that is neither
            // position nor color falls through to the base handler.
            if (entry.TryGetInt32(SerializationConstants.Position, c, out int pos))
            {
                Position = (int)pos;
                return true;
            }

            if (entry.TryGetValue(SerializationConstants.Color, out object clr))
            {
                // Goes through SetColor so the cached field and the model color are set together.
                SetColor((ThemeColor)clr);
                return true;
            }

            return base.LegacySetObjectData(entry, c, context);
        }
        protected override GradientStopModel ModelForContext(StreamingContext context)
        {
            // The default is whether the context carries an IStreamingContext, but when the stop
            // belongs to a gradient with an appearance, the appearance's own IsCopyOperation
            // decides instead.
            var isCopying = context.Context is IStreamingContext;
            if (Gradient?.Appearance != null)
            {
                isCopying = Gradient.Appearance.IsCopyOperation(context);
            }
            var model = Model;
            if (isCopying)
            {
               model = CreateModelForCopy();
            }
            return model;
        }
        private GradientStopModel CreateModelForCopy()
        {
            var model = Model.Clone(true) as GradientStopModel;
            // Position and color are reapplied from this stop's properties on top of the clone;
            // Color reads through GetColor, so the cached value is what gets written.
            model.Position = Position;
            model.Color = Color;
            return model;
        }
        /// <summary>
        /// Cached color; null means the next read rebuilds it from Model.Color.
        /// </summary>
        public ThemeColor? color;
        private void SetColor(ThemeColor? newColor)
        {
            color = newColor;
            // The model stores a clone of the color's model rather than the same instance; a null
            // color sets Model.Color to null.
            Model.Color = newColor?.Model.Clone<ThemeColorModel>(true);
        }
        private ThemeColor GetColor()
        {
            // Builds the ThemeColor from the model on the first read after the cache was cleared,
            // and stores it for later reads.
            return color ?? (color = new ThemeColor(Model.Color)).Value;
        }
        #endregion

        [XmlIgnore]
        public IGradient Gradient => (Owner as IGradientStops)?.Gradient;

        [XmlAttribute("pos")]
        public int Position
        {
            get => Model.Position;
            set
            {
                // Out-of-range values are clamped before the comparison, e.g. 130 becomes 100 and
                // -5 becomes 0.
                MathEx.Constrain(ref value, 0, 100);
                if (Model.Position != value)
                {
                    // Undo is registered only for a real change; the restore callback also calls
                    // Change so the gradient refreshes after an undo.
                    this.RegisterUndo(
                    oldValue => { Model.Position = oldValue; Change(); },
                    () => Model.Position.Value,
                    value);
                }
            }
        }

        [XmlElement("clr")]
        public ThemeColor Color
        {
            get { return GetColor(); }
            set
            {
                if (Color != value)
                {
                    // BEG: Undo
                    this.RegisterUndo(
                        oldValue =>
                        {
                            // Undo copies the old color into the existing model color object and
                            // clears the cache so the next read reflects it.
                            Model.Color.CopyFrom(oldValue);
                            color = null;
                        },
                        () => Model.Color.Clone(true),
                        value.Model.Clone(true));
                    // END
                    if (Owner is IGradientStops gs)
                    {
                        if (gs.Gradient?.Appearance != null)
                        {
                            // Editing a stop color resets the appearance's color scheme override
                            // to None.
                            gs.Gradient.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                        }
                    }
                    Change();
                }
            }
        }

        /// <summary>
        /// Chooses the line-style label when the effect type is non-default, otherwise fill
        /// effects; Gradient must be non-null here.
        /// </summary>
        public override string UndoActionName => Gradient.EffectType != default(GradientEffectType) ? Resources.LineStyle : Resources.FillEffects;


        public override void OnModelChanged()
        {
            base.OnModelChanged();
            // Clears the cache so Color reflects the updated model.
            color = null;
        }

        ModelCompositeElement IModelCompositeElementProvider.Model => Model;

        public GradientStop(GradientStopModel model) : base(model)
        {
        }

        public GradientStop(int position, ThemeColor color)
        {
            // Written straight to the model, so this constructor neither clamps the position nor
            // registers undo.
            Model.Position = position;
            SetColor(color);
        }

        public GradientStop(IGradientStop baseStop) : this(baseStop.Position, baseStop.Color)
        {
        }

        public override string ToString()
        {
            // Shows a one-based number, e.g. Index 0 is displayed as stop 1.
            return string.Format(Resources.GradientStopX, Index + 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is GradientStop stop)
            {
                // Equality ignores Index, unlike CompareTo, so two stops at different indexes with
                // the same position and color are equal.
                return Position == stop.Position && Color.Equals(stop.Color);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ (GetColor().GetHashCode());
        }

        private void Change()
        {
            (Owner as IGradientStops)?.Change();
        }

        public void FlattenHierarchy(DrawingTheme drawingTheme)
        {
            // Resolves the theme color against the drawing theme and stores the result through
            // SetColor, which bypasses undo and Change.
            SetColor((ThemeColor)Color.ToColor(drawingTheme));
        }


    }
}
