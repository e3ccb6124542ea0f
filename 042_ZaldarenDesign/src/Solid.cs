/*
 * Holds the color of a solid fill or solid line on an appearance, with EffectType choosing which
 * of the two it describes. An unset color is resolved on read from the appearance defaults or, if
 * there are none, from a dark theme color. Setting Color records undo, switches the appearance to
 * a solid fill or line, resets its color scheme override and raises a change, while the
 * private-data setter, Reset and the deserialization paths write the field directly. Binary
 * serialization stores the resolved color during copy operations and the raw field otherwise, and
 * the XML form holds only the color.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    [Serializable]
    sealed class Solid : AppearanceExtenderProvider, ISolid, IXElementCreator, ISolidPrivateData
    {
        [XmlAttribute("effectType")]
        public EffectType EffectType
        {
            get;
            set;
        }

        public void FlattenHierarchy(DrawingTheme drawingTheme, bool keepInherited)
        {
            // With keepInherited only an explicitly set field is resolved; otherwise any color
            // that resolves to something non-empty, defaults included, is baked into the field
            // against the theme, bypassing undo and change notification.
            if (keepInherited ? !color.IsEmpty : Color != ThemeColor.Empty)
            {
                color = Color.ToColor(drawingTheme);
            }
        }

        private IAppearance GetDefaultAppearance()
        {
            // Any effect type other than Fill takes the line default.
            var appearanceDefault = EffectType == EffectType.Fill ? AppearanceDefault.Fill : AppearanceDefault.Line;
            return GetDefaultAppearance(appearanceDefault);
        }

        [XmlElement("color")]
        public ThemeColor color = ThemeColor.Empty;

        [XmlIgnore]
        public ThemeColor Color
        {
            get
            {
                // we have a legitimate 'empty' or 'default' color; this is not the default color
                if (color.IsEmpty)
                {
                    var appearanceDefault = GetDefaultAppearance();
                    if (appearanceDefault != null)
                    {
                        // use theme color as default and combine with private color
                        var c = EffectType == EffectType.Fill ? appearanceDefault.SolidFill.Color : appearanceDefault.SolidLine.Color; // this other guy might have a color also
                        // An empty color can still carry elements; these are combined onto the
                        // default color with the + operator instead of being lost.
                        if (color.HasElements)
                        {
                            c = c + color;
                        }
                        return c;
                    }
                    else
                    {
                        // more constructed calling, come up with a winner here
                        if (EffectType == EffectType.Line)
                        {
                            // lines look like a half shaded black line
                            var lineshade = ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
                            lineshade.AddElementWithValue("shade", 50000);
                            return lineshade;
                        }
                        else
                        {
                            return ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
                        }
                    }
                }
                return color;
            }
            set
            {
                // Assigning an equal value records no undo and raises no change.
                if (color != value)
                {
                    // The undo action goes back through this setter, so undoing raises a change
                    // but skips the appearance update below while the undo manager is undoing or
                    // redoing.
                    RegisterUndo(undoValue => Color = undoValue, color);
                    color = value;

                    // update appearance based on color
                    if (Appearance != null && !Appearance.Suspended && (UndoManager == null || !UndoManager.IsUndoingOrRedoing))
                    {
                        if (EffectType == EffectType.Fill)
                        {
                            Appearance.FillType = FillType.Solid;
                        }
                        else
                        {
                            Appearance.LineType = LineType.Solid;
                        }

                        // reset any color scheme to the default
                        Appearance.ColorSchemeOverride = ThemeColorScheme.Default;
                    }
                    Change(false);
                }
            }
        }

        /// <summary>
        /// Returning this gives callers the explicit ISolidPrivateData.Color setter, which writes
        /// the field without undo or change events.
        /// </summary>
        ISolidPrivateData ISolid.PrivateData => this;

        ThemeColor ISolidPrivateData.Color
        {
            set
            {
                // this is to not call the setter above to raise any undo register
                color = value;
            }
        }

        public Solid(IAppearance appearance, EffectType effectType)
            : base(appearance)
        {
            EffectType = effectType;
            // Reset clears the color to ThemeColor.Empty, so a new solid starts out inheriting its
            // default.
            Reset();
        }

        public Solid()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"></param>
        public Solid(Solid other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            EffectType = other.EffectType;
            // A flattening copy takes the resolved color, defaults included, and a plain copy
            // keeps the raw, possibly empty field. Both go through the Color setter, so the
            // assignment can record undo and update the appearance.
            Color = copyOptions.HasFlag(CopyOptions.Flatten)
                ? ObjectCloner.CloneMember(other.Color, copyOptions)
                : ObjectCloner.CloneMember(other.color, copyOptions);
        }

        public Solid(XElement xelement, IXContext context, EffectType effectType)
            : base(xelement, context)
        {
            // The XML holds only the color, so the caller must supply the effect type.
            EffectType = effectType;
        }

        #region ISerializable methods

        /// <summary>
        /// The members stay at their defaults until SetObjectData fills them.
        /// </summary>
        internal Solid(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            var isCopying = Appearance != null && Appearance.IsCopyOperation(context);
            info.AddValue("effecttype", EffectType);
            // During a copy the resolved color is stored, so a copy that loses its appearance
            // still shows the same color.
            info.AddValue("color", isCopying ? Color : color);
        }

        // And this should be called after all the XObject instances have been deserialized
        // to get rid of a possible NullReferenceException here.
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            EffectType = info.GetValue("effecttype", EffectType);
            var tempColor = (ThemeColor)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "color", typeof(ThemeColor));
            if (context.State == StreamingContextStates.Other)
            {
                // possible master slide appearance override context
                // in this I want the appearance's private copy
                var appearance = Appearance;
                // Under a master slide callback, an empty incoming color keeps the color already
                // held instead of clearing it.
                if (appearance?.Callback is IMasterSlide && tempColor == ThemeColor.Empty)
                {
                    tempColor = color;
                }
            }
            // Assigned directly, so deserialization records no undo and raises no change.
            this.color = tempColor;
        }

        #endregion ISerializable methods

        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            // Only the color is written, as a "clr" child. ReadXElement reads the same child back.
            return new XElement(name,
                color.CreateXElement(writer, "clr")
            );
        }

        internal override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            this.color = new ThemeColor(xelement.Element("clr"), context);
        }

        public override void Reset()
        {
            base.Reset();
            // Nothing is recorded when the color is already empty. The undo action restores the
            // field and raises a change without going through the Color setter, so the appearance
            // is not altered on undo.
            if (color != ThemeColor.Empty)
            {
                RegisterUndo(undoValue =>
                {
                    color = undoValue;
                    Change(false);
                }, color, "Reset");
                color = ThemeColor.Empty;
            }
        }
    }
}
