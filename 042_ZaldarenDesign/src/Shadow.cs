/*
 * Holds a shape's shadow settings: preset, preset mode, color, size, blur, angle and distance.
 * Each getter returns its field unless the field holds a sentinel (None, ThemeColor.Empty or
 * float.MinValue); then it falls back to the Effect default appearance, and then to a built-in
 * constant. Each public setter clamps and compares the value, then passes a tuple to a private
 * Set...Values method. That method registers itself for undo with the old tuple, writes the fields
 * and calls Change. Setting one value marks the preset Custom, while choosing a named preset
 * copies every value from its ShadowPresetAttribute description. Persistence through XElement,
 * ISerializable and IXmlSerializable writes the raw fields, sentinels included, unless a copy asks
 * for resolved values.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;

namespace Zaldaren.Design
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable]
    sealed class Shadow : AppearanceExtenderProvider, IShadow, IXmlSerializable, IDisposable
    {
        /// <summary>
        /// Alpha of the black color that Color returns when neither the field nor a default
        /// appearance supplies one.
        /// </summary>
        const int DefaultAlpha = 153;
        /// <summary>
        /// Last-resort values for the Angle, Blur and Distance getters when there is no default
        /// appearance.
        /// </summary>
        const float DefaultAngle = 90f, DefaultBlur = 4f, DefaultDistance = 4f;
        /// <summary>
        /// Keeps the last named preset that was applied; editing single values leaves it alone and
        /// changes only preset to Custom.
        /// </summary>
        private ShadowPreset presetmode;
        private ShadowPreset preset;

        public ShadowPreset PresetMode
        {
            // None is the "unset" sentinel: it falls back to the default appearance's mode, or to
            // NoShadow when there is no default.
            get { return this.presetmode == ShadowPreset.None ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.PresetMode ?? ShadowPreset.NoShadow : this.presetmode; }
        }

        public ShadowPresetGroup PresetGroup
        {
            // A preset with no attribute description counts as Outer.
            get { return ShadowPresetAttribute.GetShadowPreset(this.PresetMode)?.Group ?? ShadowPresetGroup.Outer; }
        }

        public bool Inner
        {
            get { return this.PresetGroup == ShadowPresetGroup.Inner; }
        }

        public bool Perspective
        {
            get { return this.PresetGroup == ShadowPresetGroup.Perspective; }
        }

        public bool Outer
        {
            // Unlike Inner and Perspective, Outer also requires the shadow to be visible, so
            // NoShadow is never reported as outer.
            get { return this.Visible && !this.Inner && !this.Perspective; }
        }

        /// <summary>
        /// Replaces the stored theme color with a concrete color. When keepInherited is true, it
        /// converts only a color set on this object, so an unset color keeps inheriting. Otherwise
        /// it converts the effective Color, including an inherited default, which then becomes this
        /// object's own value.
        /// </summary>
        public void FlattenHierarchy(DrawingTheme drawingTheme, bool keepInherited)
        {
            if (keepInherited ? !this.color.IsEmpty : this.Color != ThemeColor.Empty)
                this.color = this.Color.ToColor(drawingTheme);
        }

        /// <summary>
        /// Gets or sets the predefined shadow type.
        /// </summary>
        public ShadowPreset Preset
        {
            // None falls back to the default appearance's preset, or to NoShadow.
            get { return this.preset == ShadowPreset.None ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Preset ?? ShadowPreset.NoShadow : this.preset; }
            set
            {
                if (this.preset != value)
                {
                    // Starting from the current values means Custom and None change only the
                    // preset fields and keep everything else.
                    ShadowPreset presetmode = this.presetmode;
                    ThemeColor color = this.color;
                    float size = this.size, blur = this.blur, angle = this.angle, distance = this.distance;
                    switch (value)
                    {
                        case ShadowPreset.Custom:
                        case ShadowPreset.None:
                            break;
                        default:
                            var desc = ShadowPresetAttribute.GetShadowPreset(value);
                            presetmode = value;
                            // Turns the description's transparency percent into the alpha of
                            // black. For example, 60 gives 255 - round(153) = 102, and 0 gives a
                            // fully opaque 255.
                            color = ThemeColor.FromColor(System.Drawing.Color.FromArgb(255 - (int)Math.Round(255 * (desc.Transparency/100f)), System.Drawing.Color.Black));
                            size = desc.Size;
                            blur = desc.Blur;
                            angle = desc.Angle;
                            distance = desc.Distance;
                            break;
                    }
                    // All seven values are written in one call, so one undo step restores them
                    // together.
                    this.SetShadowValues((value, presetmode, color, size, blur, angle, distance));
                }
            }
        }

        void SetShadowValues((ShadowPreset preset, ShadowPreset presetmode, ThemeColor color, float size, float blur, float angle, float distance) values)
        {
            // The method registers itself with the previous tuple, so undo replays the old values
            // through this same path and calls Change again.
            this.RegisterUndo(this.SetShadowValues, (this.preset, this.presetmode, this.color, this.size, this.blur, this.angle, this.distance));
            this.preset = values.preset;
            this.presetmode = values.presetmode;
            this.color = values.color;
            this.size = values.size;
            this.blur = values.blur;
            this.angle = values.angle;
            this.distance = values.distance;
            this.Change();
        }

        public bool Visible
        {
            // Custom counts as visible, and so does an unset preset whose default is anything
            // other than NoShadow.
            get { return this.Preset != ShadowPreset.NoShadow; }
            set
            {
                // Turning the shadow on picks Custom, which keeps the current values; turning it
                // off picks NoShadow through the named-preset branch.
                if (this.Visible != value) this.Preset = value ? ShadowPreset.Custom : ShadowPreset.NoShadow;
            }
        }

        /// <summary>
        /// Gets the alignment of the shadow.
        /// </summary>
        public ShadowAnchor Anchor
        {
            get
            {
                // The sentinel, Custom and NoShadow modes have no anchor of their own, so they use
                // BottomRight.
                switch (this.PresetMode)
                {
                    case ShadowPreset.None:
                    case ShadowPreset.Custom:
                    case ShadowPreset.NoShadow:
                        return ShadowAnchor.BottomRight;
                }

                // Any other mode must have a preset description, because it is dereferenced with
                // no null check.
                return ShadowPresetAttribute.GetShadowPreset(this.PresetMode).Anchor;
            }

        }

        /// <summary>
        /// Gets or sets the color of the shadow.
        /// </summary>
        public ThemeColor Color
        {
            // The fallback order is the field, then the default appearance's shadow color, then
            // black with DefaultAlpha.
            get { return this.color.IsEmpty ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Color ?? ThemeColor.FromColor(System.Drawing.Color.FromArgb(Shadow.DefaultAlpha, System.Drawing.Color.Black)) : this.color; }
            set
            {
                if (this.color != value)
                {
                    // Changing the color alone marks the preset Custom, while presetmode keeps the
                    // last named preset.
                    this.SetColorValues((ShadowPreset.Custom, value));
                }
            }
        }

        void SetColorValues((ShadowPreset preset, ThemeColor value) values)
        {
            this.RegisterUndo(this.SetColorValues, (this.preset, this.color));
            this.preset = values.preset;
            this.color = values.value;
            this.Change();
        }

        public override void Reset()
        {
            base.Reset();
            // Puts every sentinel back, so each getter falls back to the defaults again; this
            // happens as one undoable step.
            this.SetDefaultValues((ThemeColor.Empty, ShadowPreset.None, ShadowPreset.None, float.MinValue, float.MinValue, float.MinValue, float.MinValue));
        }

        /// <summary>
        /// The tuple starts with color, which is a different order from SetShadowValues, so undo
        /// registration must keep this signature's order.
        /// </summary>
        void SetDefaultValues((ThemeColor color, ShadowPreset preset, ShadowPreset presetmode, float size, float blur, float angle, float distance) values)
        {
            this.RegisterUndo(this.SetDefaultValues, (this.color, this.preset, this.presetmode, this.size, this.blur, this.angle, this.distance));
            this.color = values.color;
            this.preset = values.preset;
            this.presetmode = values.presetmode;
            this.size = values.size;
            this.blur = values.blur;
            this.angle = values.angle;
            this.distance = values.distance;
            this.Change();
        }

        private ThemeColor color = ThemeColor.Empty;

        /// <summary>
        /// float.MinValue marks size, blur, angle and distance as unset, so the getters fall back
        /// to their defaults.
        /// </summary>
        private float size = float.MinValue;

        private float blur = float.MinValue;

        private float angle = float.MinValue;

        private float distance = float.MinValue;

        /// <summary>
        /// Gets and sets the size of the shadow in percents.
        /// Valid range: 1..200. Default value: 100.
        /// </summary>
        public float Size
        {
            // When there is no default appearance, an unset size falls back to 100 percent.
            get { return this.size == float.MinValue ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Size ?? 100f : this.size; }
            set
            {
                // Clamping happens before the comparison, so 250 becomes 200 and registers no
                // change if the size is already 200. An unset field differs from any clamped
                // value, so the first assignment always registers.
                MathEx.Constrain(ref value, 1, 200);
                if (!FloatingPointHelper.Equal(this.size, value))
                {
                    this.SetSizeValues((ShadowPreset.Custom, value));
                }
            }
        }

        void SetSizeValues((ShadowPreset preset, float value) values)
        {
            this.RegisterUndo(this.SetSizeValues, (this.preset, this.size));
            this.preset = values.preset;
            this.size = values.value;
            this.Change();
        }

        /// <summary>
        /// Gets and sets the size of the blur area of the bound box in points
        /// Valid range: 0..100. Default value: 4. 
        /// </summary>
        public float Blur
        {
            // An unset blur falls back to the default appearance's blur, then to DefaultBlur.
            get { return this.blur == float.MinValue ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Blur ?? Shadow.DefaultBlur : this.blur; }
            set
            {
                // Values outside 0..100 are clamped; for example, -5 becomes 0 before it is
                // compared with the field.
                MathEx.Constrain(ref value, 0, 100);
                if (!FloatingPointHelper.Equal(this.blur, value))
                {
                    this.SetBlurValues((ShadowPreset.Custom, value));
                }
            }
        }

        void SetBlurValues((ShadowPreset preset, float value) values)
        {
            this.RegisterUndo(this.SetBlurValues, (this.preset, this.blur));
            this.preset = values.preset;
            this.blur = values.value;
            this.Change();
        }

        /// <summary>
        /// Gets and sets the direction of shadow from 0 to 359.9 degrees. Default: 90 degrees.
        /// </summary>
        public float Angle
        {
            // Unlike the other getters, the sentinel check here goes through
            // FloatingPointHelper.Equal.
            get { return FloatingPointHelper.Equal(this.angle, float.MinValue) ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Angle ?? Shadow.DefaultAngle : this.angle; }
            set
            {
                // 360 clamps to 359.9, not to 0.
                MathEx.Constrain(ref value, 0, 359.9f);
                if (!FloatingPointHelper.Equal(this.angle, value))
                {
                    this.SetAngleValues((ShadowPreset.Custom, value));
                }
            }
        }

        void SetAngleValues((ShadowPreset preset, float value) values)
        {
            this.RegisterUndo(this.SetAngleValues, (this.preset, this.angle));
            // Reports the old and new angle under AppearanceProp.Shadow before the field changes;
            // the size, blur and color paths make no such call.
            Changing(AppearanceProp.Shadow, this.angle, values.value);
            this.preset = values.preset;
            this.angle = values.value;
            this.Change();
        }

        /// <summary>
        /// Gets and sets the distance between the object and the shadow.
        /// Valid range: 0..200. Default value: 4.
        /// </summary>
        public float Distance
        {
            get { return this.distance == float.MinValue ? this.GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Distance ?? Shadow.DefaultDistance : this.distance; }
            set
            {
                // Clamped to 0..200; for example, 300 becomes 200.
                MathEx.Constrain(ref value, 0, 200);
                if (!FloatingPointHelper.Equal(this.distance, value))
                {
                    this.SetDistanceValues((ShadowPreset.Custom, value));
                }
            }
        }

        void SetDistanceValues((ShadowPreset preset, float value) values)
        {
            this.RegisterUndo(this.SetDistanceValues, (this.preset, this.distance));
            // Reports the old and new distance before the field changes, in the same way as the
            // angle.
            Changing(AppearanceProp.Shadow, this.distance, values.value);
            this.preset = values.preset;
            this.distance = values.value;
            this.Change();
        }

        public override string UndoActionName
        {
            // Resource string used as the name of the undo entries that these setters register.
            get { return Properties.Resources.Shadow; }
        }

        public Shadow(IAppearance appearance) : base(appearance)
        {
        }

        public Shadow()
        {
        }

        /// <summary>
        /// With UsePropertyHelpers, the copy takes the resolved values, so it no longer depends on
        /// the source's default appearance. Otherwise it copies the raw fields, sentinels included,
        /// and keeps inheriting.
        /// </summary>
        public Shadow(Shadow other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            bool propHelpers = copyOptions.HasFlag(CopyOptions.UsePropertyHelpers);

            this.preset = propHelpers ? other.Preset : other.preset;
            this.presetmode = propHelpers ? other.PresetMode : other.presetmode;
            this.color = propHelpers ? other.Color.CloneMember(copyOptions) : other.color.CloneMember(copyOptions);
            this.size = propHelpers ? other.Size : other.size;
            this.blur = propHelpers ? other.Blur : other.blur;
            this.angle = propHelpers ? other.Angle : other.angle;
            this.distance = propHelpers ? other.Distance : other.distance;
        }

        public Shadow(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            // Writes the raw fields, so an unset size is stored as float.MinValue and ReadXElement
            // brings the unset state back.
            return new XElement(name,
                   new XAttribute("sz", this.size),
                   new XAttribute("blur", this.blur),
                   new XAttribute("angle", this.angle),
                   new XAttribute("dist", this.distance),
                   new XElement("preset",
                          EnumValue.ToXAttribute("val", this.preset),
                          EnumValue.ToXAttribute("mode", this.presetmode)),
                          this.color.CreateXElement(writer, "clr")
                           );
        }

        /// <summary>
        /// Reverses CreateXElement. The explicit float casts on XAttribute need "sz", "blur",
        /// "angle" and "dist" to be present, and the "preset" child must exist.
        /// </summary>
        internal override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            size = (float)xelement.Attribute("sz");
            blur = (float)xelement.Attribute("blur");
            angle = (float)xelement.Attribute("angle");
            distance = (float)xelement.Attribute("dist");
            color = new ThemeColor(xelement.Element("clr"), context);

            var preset = xelement.Element("preset");
            this.preset = preset.Attribute<ShadowPreset>("val");
            this.presetmode = preset.Attribute<ShadowPreset>("mode");
        }

        #region ISerializable

        internal Shadow(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Resolved values are written only while the appearance reports a copy operation;
            // otherwise the sentinels are written as they are.
            bool propHelpers = this.Appearance != null && this.Appearance.IsCopyOperation(context);
            info.AddValue("preset", propHelpers? this.Preset : this.preset);
            info.AddValue("presetmode", propHelpers ? this.PresetMode : this.presetmode);
            info.AddValue("color", propHelpers ? this.Color : this.color);
            info.AddValue("size", propHelpers ? this.Size : this.size);
            info.AddValue("blur", propHelpers ? this.Blur : this.blur);
            info.AddValue("angle", propHelpers ? this.Angle : this.angle);
            info.AddValue("distance", propHelpers ? this.Distance : this.distance);
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);

            // Each value falls back to the current field when its entry is missing from the
            // stream.
            ShadowPreset preset = info.TryGetValue("preset", this.preset);
            ShadowPreset presetmode = info.TryGetValue("presetmode", this.presetmode);
            ThemeColor color = info.GetValue("color", this.color);
            float size = info.GetSingle("size", this.size), blur = info.GetSingle("blur", this.blur);
            float angle = info.GetSingle("angle", this.angle), distance = info.GetSingle("distance", this.distance);
            // For Other-state streams into a master slide's appearance, incoming sentinels do not
            // overwrite the values already held. For example, a stored size of float.MinValue
            // keeps the current size.
            if (context.State == StreamingContextStates.Other && this.Appearance != null && this.Appearance.Callback is IMasterSlide)
            {
                if (color == ThemeColor.Empty)
                    color = this.color;
                if (preset == ShadowPreset.None)
                    preset = this.preset;
                if (presetmode == ShadowPreset.None)
                    presetmode = this.presetmode;
                if (size == float.MinValue)
                    size = this.size;
                if (blur == float.MinValue)
                    blur = this.blur;
                if (angle == float.MinValue)
                    angle = this.angle;
                if (distance == float.MinValue)
                    distance = this.distance;
            }
            // Fields are assigned only after every read, so a failed read leaves the object
            // unchanged.
            this.color = color;
            this.preset = preset;
            this.presetmode = presetmode;
            this.size = size;
            this.blur = blur;
            this.angle = angle;
            this.distance = distance;
        }

        #endregion

        #region IXmlSerializable

        public void WriteXml(XmlWriter writer)
        {
            // Uses different attribute names ("size", "distance", "presetmode") from
            // CreateXElement, so the two formats are not interchangeable.
            writer.WriteAttributeString("preset", Enum.GetName(typeof(ShadowPreset), this.preset));
            writer.WriteAttributeString("presetmode", Enum.GetName(typeof(ShadowPreset), this.presetmode));
            writer.WriteAttributeString("size", XmlConvert.ToString(this.size));
            writer.WriteAttributeString("blur", XmlConvert.ToString(this.blur));
            writer.WriteAttributeString("angle", XmlConvert.ToString(this.angle));
            writer.WriteAttributeString("distance", XmlConvert.ToString(this.distance));
            this.color.WriteXml(writer);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Enum.Parse throws if the "preset" or "presetmode" attribute is missing or holds an
            // unknown name.
            this.preset = (ShadowPreset)Enum.Parse(typeof(ShadowPreset), reader["preset"]);
            this.presetmode = (ShadowPreset)Enum.Parse(typeof(ShadowPreset), reader["presetmode"]);
            this.size = XmlConvert.ToSingle(reader["size"]);
            this.blur = XmlConvert.ToSingle(reader["blur"]);
            this.angle = XmlConvert.ToSingle(reader["angle"]);
            this.distance = XmlConvert.ToSingle(reader["distance"]);
            // The color is cleared first, so nothing from the old color remains before ThemeColor
            // reads its own part of the XML.
            this.color = ThemeColor.Empty;
            this.color.ReadXml(reader);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Follows the standard dispose pattern; after an explicit dispose, finalization is
            // suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;

        /// <summary>
        /// Sets only the disposed flag and releases nothing, whether called from Dispose or from
        /// the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        ~Shadow()
        {
            this.Dispose(false);
        }

        #endregion
    }
}
