/*
 * Wraps a ShadowModel as an appearance extender that exposes the effective shadow settings:
 * preset, preset mode, colour, size, blur, angle and distance. Unset model fields hold sentinels:
 * None for presets, float.MinValue for numbers and an empty colour. When a field is unset, its
 * getter falls back to the Effect default appearance and then to a fixed value. Every setter goes
 * through RegisterUndo, and numeric or colour edits also record the preset as Visible. A cached
 * ThemeColor mirrors Model.Color and is dropped whenever the model changes, and values are read
 * and written through legacy SerializationInfo data and XML attributes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance.Shadow;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Drawing.Theme;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Zaldaren.Drawing;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public sealed class Shadow : AppearanceExtenderProvider<ShadowModel>, IShadow
    {
        /// <summary>
        /// Keys for the legacy SerializationInfo data read by LegacySetObjectData. Unlike
        /// XmlConstants it has a colour key, because in XML the colour is written by ThemeColor
        /// itself.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Preset = "preset";
            public const string PresetMode = "presetmode";
            public const string Color = "color";
            public const string Size = "size";
            public const string Blur = "blur";
            public const string Angle = "angle";
            public const string Distance = "distance";
        }

        /// <summary>
        /// Attribute names used by WriteXml and ReadXml on the shadow's own element.
        /// </summary>
        private static class XmlConstants
        {
            public const string Preset = "preset";
            public const string PresetMode = "presetmode";
            public const string Size = "size";
            public const string Blur = "blur";
            public const string Angle = "angle";
            public const string Distance = "distance";
        }

        #region Ctor

        private Shadow() { }

        public Shadow(ShadowModel model, IAppearance appearance) : base(model, appearance) { }

        public Shadow(ShadowModel model, IXContext context)
            : base(model, context)
        {
           
        }

        /// <summary>
        /// Deserialization constructor; all restoring of state is left to the base class.
        /// </summary>
        internal Shadow(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Properties

        /// <summary>
        /// Effective preset mode. A stored None falls back to the default Effect appearance's mode,
        /// or to Outside when there is no default. The setter is private and in this class is only
        /// called by ReadXml.
        /// </summary>
        public ShadowPreset PresetMode 
        { 
            get
            {
                if(Model.Preset.PresetMode==ShadowPreset.None)
                {
                  return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.PresetMode ?? ShadowPreset.Outside;
                }
                return Model.Preset.PresetMode;
            }
            private set
            {
                if (Model.Preset.PresetMode!=value )
                {
                    // RegisterUndo is given a setter that writes the mode and raises Change, a
                    // getter for the current stored mode, and the new value.
                    this.RegisterUndo(oldValue =>
                    {

                        Model.Preset.PresetMode = oldValue;
                        Change(false);
                    }, () =>  Model.Preset.PresetMode , value,nameof(PresetMode));
                  
                }
            }
        }

        /// <summary>
        /// Group of the descriptor for the current effective mode; a mode whose descriptor lookup
        /// yields null counts as Outer.
        /// </summary>
        public ShadowPresetGroup PresetGroup
        {
            get { return PresetMode.GetShadowPreset()?.Group ?? ShadowPresetGroup.Outer; }
        }

        public bool Inner
        {
            get { return PresetGroup == ShadowPresetGroup.Inner; }
        }

        public bool Perspective
        {
            get { return PresetGroup == ShadowPresetGroup.Perspective; }
        }

        /// <summary>
        /// True only when the shadow is visible and its group is neither Inner nor Perspective.
        /// With Preset at Outside this is false even though PresetGroup may still report Outer.
        /// </summary>
        public bool Outer
        {
            get { return Visible && !Inner && !Perspective; }
        }

        /// <summary>
        /// Effective preset. A stored None falls back to the default Effect appearance's preset,
        /// then to Outside, which Visible treats as hidden.
        /// </summary>
        public ShadowPreset Preset
        {
            get
            {
                if(Model.Preset.PresetValue == ShadowPreset.None)
                {
                    return  GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Preset ?? ShadowPreset.Outside;

                }
                return Model.Preset.PresetValue;
            }
            set
            {
                if (Model.Preset.PresetValue != value)
                {
                    var newValue = value;
                    // Start from the current effective values, so that presets which keep the
                    // current look still pass a full set of values to SetShadowValues.
                    ShadowPreset newPresetMode = PresetMode;
                    ThemeColor newColor = Color;
                    float newSize = Size;
                    float newBlur = Blur;
                    float newAngle = Angle;
                    float newDistance = Distance;

                    // Visible, Outside and None keep the current mode and values. Any other preset loads
                    // that preset's mode, colour, size, blur, angle and distance, so picking a
                    // preset overwrites the user's custom values.
                    if (newValue != ShadowPreset.Visible && newValue != ShadowPreset.None && newValue != ShadowPreset.Outside)
                    {
                        newPresetMode = newValue;
                        var shadowPreset = newValue.GetShadowPreset();
                        // Alpha is derived from the preset's transparency percentage. A
                        // Transparency of 60 gives 255 - round(153) = 102, and 0 gives fully
                        // opaque black.
                        newColor = ThemeColor.FromColor(
                            System.Drawing.Color.FromArgb(
                                255 - (int)Math.Round(255 * (shadowPreset.Transparency / 100.0f)),
                                System.Drawing.Color.Black));
                        newSize = shadowPreset.Size;
                        newBlur = shadowPreset.Blur;
                        newAngle = shadowPreset.Angle;
                        newDistance = shadowPreset.Distance;
                    }


                    // All seven values go through a single RegisterUndo call, so a preset change
                    // is one undo step.
                    SetShadowValues((newValue, newPresetMode, newColor, newSize, newBlur, newAngle, newDistance));
                }
            }
        }

        /// <summary>
        /// The getter tuple captures the raw stored model values and a new ThemeColor over
        /// Model.Color. Undo therefore restores whatever was stored, including unset sentinels,
        /// rather than the effective defaults.
        /// </summary>
        private void SetShadowValues(
            (ShadowPreset Preset, ShadowPreset PresetMode, ThemeColor Color, float Size, float Blur, float Angle,
                float Distance) values)
        {
            this.RegisterUndo(oldValues =>
                {
                    // Model fields are written directly, but the colour goes through SetColor so
                    // the cache is replaced too; Change is raised once at the end.
                    Model.Preset.PresetValue = oldValues.Preset;
                    Model.Preset.PresetMode = oldValues.PresetMode;
                    Model.Size = oldValues.Size;
                    Model.Blur = oldValues.Blur;
                    Model.Angle = oldValues.Angle;
                    Model.Distance = oldValues.Distance;
                    SetColor(oldValues.Color);
                    Change(false);
                }, () => (Model.Preset.PresetValue, Model.Preset.PresetMode, new ThemeColor(Model.Color),
                    Model.Size.Value,
                    Model.Blur.Value,
                    Model.Angle.Value, Model.Distance.Value),
                values, nameof(SetShadowValues));
        }

        /// <summary>
        /// Visible means any effective preset other than Outside, so a stored None counts as
        /// visible only when its fallback isn't Outside. Setting true picks Visible and false picks
        /// Outside; the Preset setter keeps the current mode and values for both.
        /// </summary>
        public bool Visible
        {
            get { return Preset != ShadowPreset.Outside; }
            set
            {
                if (Visible != value) Preset = value ? ShadowPreset.Visible : ShadowPreset.Outside;
            }
        }


        /// <summary>
        /// Visible, Outside and None use TopLeftToBottomRight. Any other mode takes the anchor from
        /// its preset descriptor.
        /// </summary>
        public ShadowAnchor Anchor
        {
            get
            {
                ShadowPreset presetMode = PresetMode;
                switch (presetMode)
                {
                   
                    case ShadowPreset.Visible:
                    case ShadowPreset.Outside:
                    case ShadowPreset.None:
                        return ShadowAnchor.TopLeftToBottomRight;
                    default:
                        return presetMode.GetShadowPreset().Anchor;
                }
            }
        }
       
        /// <summary>
        /// Cached wrapper over Model.Color; null means the wrapper is rebuilt on the next read.
        /// Reset, FlattenHierarchy, OnModelChanged, SetColor and the Color undo step clear or
        /// replace it.
        /// </summary>
        ThemeColor? color = null;

        /// <summary>
        /// Stores the given colour as the cache and a clone of its model in Model.Color; a null
        /// colour sets both to null.
        /// </summary>
        private void SetColor(ThemeColor? newColor)
        {
            color = newColor;
            Model.Color = newColor == null ? null : newColor.Value.Model.Clone<ThemeColorModel>(true);
        }

        public ThemeColor Color
        {
            get
            {
                // An empty stored colour falls back to the default Effect appearance, then to
                // black with alpha 153 of 255.
                if (Model.Color.IsEmpty)
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Color ?? ThemeColor.FromColor(System.Drawing.Color.FromArgb(153, System.Drawing.Color.Black));

                if (!color.HasValue) 
                    color = new ThemeColor(Model.Color);
                
                return color.Value;
            }

            set
            {
                // This compares against the cached colour, or Model.Color when nothing has been
                // cached yet.
                if (!Equals(color ?? new ThemeColor(Model.Color), value))
                {

                // The colour edit also records the preset as Visible. The tuple pairs the stored
                // preset with a clone of Model.Color, and the setter copies a colour back into the
                // existing Model.Color object and drops the cache.
                this.RegisterUndo(oldValue =>
                {
                    Model.Preset.PresetValue = oldValue.Item1;
                    Model.Color.CopyFrom(oldValue.Item2);
                    color = null;
                    Change(false);
                }, () => (Model.Preset.PresetValue, Model.Color.Clone()), (ShadowPreset.Visible, value.Model.Clone()), nameof(Color));
                }
            }
        }

        public float Size
        {
            get
            {
                // float.MinValue is the unset sentinel written by Reset, matched with a 1e-05
                // tolerance. When it matches, the getter falls back to the default Effect
                // appearance and then to 100.
                if (FloatingPointHelper.Equal((float)Model.Size, float.MinValue, 1e-05))
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Size ?? 100;
                return Model.Size;


            }
            set
            {
                // The value is clamped to 1..200 before the comparison, so setting 250 stores 200
                // and setting 0 stores 1.
                MathEx.Constrain(ref value, 1f, 200f);

                if (FloatingPointHelper.NotEqual((float)Model.Size, value, 1e-05))
                {

                    // Two registrations: first the stored preset becomes Visible, which the Preset
                    // setter treats as keeping current values, then the size itself is stored.
                    // Change is raised once after both.
                    this.RegisterUndo(() => Model.Preset.PresetValue, ShadowPreset.Visible, nameof(Size));
                    this.RegisterUndo(() => Model.Size, value, nameof(Size));
                    Change(false);
                }
               
            }
        }

        public float Blur
        {
            get
            {
                // An unset blur falls back to the default Effect appearance, then to 4.
                if (FloatingPointHelper.Equal((float)Model.Blur, float.MinValue, 1e-05))
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Blur ?? 4;
                return Model.Blur;
            }
            set
            {
                // Clamped to 0..100, so -5 is stored as 0.
                MathEx.Constrain(ref value, 0f, 100f);
                if (FloatingPointHelper.NotEqual((float)Model.Blur, value, 1e-05))
                {
                    this.RegisterUndo(() => Model.Preset.PresetValue, ShadowPreset.Visible, nameof(Blur));
                    this.RegisterUndo(() => Model.Blur, value, nameof(Blur));
                    Change(false);
                }
             
            }
        }

        public float Angle
        {
            get
            {
                // An unset angle falls back to the default Effect appearance, then to 90.
                if (FloatingPointHelper.Equal((float)Model.Angle, float.MinValue, 1e-05))
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Angle ?? 90;
                return Model.Angle;
            }
            set
            {
                // Clamped to 0..359.9, so 360 is stored as 359.9 rather than wrapping to 0.
                MathEx.Constrain(ref value, 0f, 359.9f);
                if (FloatingPointHelper.NotEqual((float)Model.Angle, value, 1e-05))
                {
                    this.RegisterUndo(() => Model.Preset.PresetValue, ShadowPreset.Visible, nameof(Angle));
                    this.RegisterUndo(() => Model.Angle, value, nameof(Angle));
                    Change(false);
                }

              
            }
        }

        public float Distance
        {
            get
            {
                // An unset distance falls back to the default Effect appearance, then to 4.
                if (FloatingPointHelper.Equal((float)Model.Distance, float.MinValue, 1e-05))
                    return GetDefaultAppearance(AppearanceDefault.Effect)?.Shadow.Distance ?? 4;
                    
                
                return Model.Distance;
            }
            set
            {
                // Clamped to 0..200 before comparing with the stored value.
                MathEx.Constrain(ref value, 0f, 200f);
                if (FloatingPointHelper.NotEqual((float)Model.Distance, value, 1e-05))
                {
                    this.RegisterUndo(() => Model.Preset.PresetValue, ShadowPreset.Visible, nameof(Distance));
                    this.RegisterUndo(() => Model.Distance, value, nameof(Distance));
                    Change(false);
                }
            }
        }



        #endregion

        #region IAppearanceExtender
       

        public override string UndoActionName => Resources.Shadow;

        #endregion

        #region IModelCompositeElementProvider

        /// <summary>
        /// Explicit interface member that exposes the shadow model as the composite element.
        /// </summary>
        ModelCompositeElement IModelCompositeElementProvider.Model => Model;

        #endregion


        /// <summary>
        /// Returns every field to its unset sentinel so all getters fall back to defaults. The
        /// cache becomes ThemeColor.Empty, and Model.Color takes that colour's model directly,
        /// without the clone that SetColor makes.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            color = ThemeColor.Empty;
            Model.Color = color.Value.Model;
            Model.Preset.PresetValue = ShadowPreset.None;
            Model.Preset.PresetMode = ShadowPreset.None;
            Model.Size = float.MinValue;
            Model.Blur = float.MinValue;
            Model.Angle = float.MinValue;
            Model.Distance = float.MinValue;
            Change(false);
        }

        /// <summary>
        /// If the effective colour, which may come from the default appearance, isn't empty, it is
        /// resolved against the given theme and stored in the model. The cache is then cleared so
        /// the next read wraps the new value.
        /// </summary>
        public void FlattenHierarchy(DrawingTheme drawingTheme)
        {
            if (!Color.IsEmpty)
            {
                Model.Color = Color.ToColor(drawingTheme);
                color = null;
            }
        }

        /// <summary>
        /// Drops the cached colour so it is rebuilt from the new Model.Color.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            color = null;
        }

        /// <summary>
        /// Writes the effective values, defaults included, into a clone, so the copy carries
        /// concrete settings instead of sentinels.
        /// </summary>
        protected internal override ShadowModel CreateModelForCopy()
        {
            var shadowModel = Model.Clone() as ShadowModel;
            shadowModel.Preset.PresetValue = Preset;
            shadowModel.Preset.PresetMode = PresetMode;
            shadowModel.Color = Color.Model.Clone<ThemeColorModel>(true);
            shadowModel.Size = Size;
            shadowModel.Blur = Blur;
            shadowModel.Angle = Angle;
            shadowModel.Distance = Distance;
            return shadowModel;
        }

        /// <summary>
        /// Fills each field the incoming model leaves unset (empty colour, None presets,
        /// float.MinValue numbers) from this instance's stored model. These are raw stored values,
        /// so they may themselves be sentinels.
        /// </summary>
        protected override void SetModelForMasterSlide(ShadowModel model)
        {
            base.SetModelForMasterSlide(model);
            if (model.Color.IsEmpty)
            {
                model.Color = Model.Color.Clone<ThemeColorModel>(true);
            }

            if (model.Preset.PresetValue == ShadowPreset.None)
            {
                model.Preset.PresetValue = Model.Preset.PresetValue.Value;
            }

            if (model.Preset.PresetMode == ShadowPreset.None)
            {
                model.Preset.PresetMode = Model.Preset.PresetMode.Value;
            }

            if (FloatingPointHelper.Equal((float)model.Size, float.MinValue, 1e-05))
            {
                model.Size = Model.Size.Value;
            }

            if(FloatingPointHelper.Equal((float)model.Blur, float.MinValue, 1e-05))
            {
                model.Blur = Model.Blur.Value;
            }

            if (FloatingPointHelper.Equal((float)model.Angle, float.MinValue, 1e-05))
            {
                model.Angle = Model.Angle.Value;
            }

            if (FloatingPointHelper.Equal((float)model.Distance, float.MinValue, 1e-05))
            {
                model.Distance = Model.Distance.Value;
            }
     
        }

        #region IPersist

        /// <summary>
        /// Each field is read with the current model value as the fallback when its key is absent.
        /// The colour goes through SetColor so the cache matches Model.Color.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            Model.Preset.PresetValue = info.TryGetValue(SerializationConstants.Preset, Model.Preset.PresetValue.Value);
            Model.Preset.PresetMode = info.TryGetValue(SerializationConstants.PresetMode, Model.Preset.PresetMode.Value);
            Model.Size = info.GetSingle(SerializationConstants.Size, Model.Size);
            Model.Blur = info.GetSingle(SerializationConstants.Blur, Model.Blur);
            Model.Angle = info.GetSingle(SerializationConstants.Angle, Model.Angle);  
            Model.Distance = info.GetSingle(SerializationConstants.Distance, Model.Distance);
            SetColor(info.GetValue(SerializationConstants.Color,color ?? ThemeColor.Empty));
        }
       #endregion

        #region Xml

        /// <summary>
        /// Writes effective values, so an unset field is saved as its resolved default. ThemeColor
        /// then writes its own attributes to the same element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(XmlConstants.Preset, Enum.GetName(typeof(ShadowPreset), Preset));
            writer.WriteAttributeString(XmlConstants.PresetMode, Enum.GetName(typeof(ShadowPreset), PresetMode));
            writer.WriteAttributeString(XmlConstants.Size, XmlConvert.ToString(Size));
            writer.WriteAttributeString(XmlConstants.Blur, XmlConvert.ToString(Blur));
            writer.WriteAttributeString(XmlConstants.Angle, XmlConvert.ToString(Angle));
            writer.WriteAttributeString(XmlConstants.Distance, XmlConvert.ToString(Distance));
            Color.WriteXml(writer);
        }
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Preset is applied first because its setter may load a preset's full set of values; the
        /// attributes that follow then set each value through its own undoable setter. A missing
        /// attribute makes Enum.Parse or XmlConvert.ToSingle throw.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            Preset = (ShadowPreset)Enum.Parse(typeof(ShadowPreset), reader[XmlConstants.Preset]);
            PresetMode = (ShadowPreset)Enum.Parse(typeof(ShadowPreset), reader[XmlConstants.PresetMode]);
            Size = XmlConvert.ToSingle(reader[XmlConstants.Size]);
            Blur = XmlConvert.ToSingle(reader[XmlConstants.Blur]);
            Angle = XmlConvert.ToSingle(reader[XmlConstants.Angle]);
            Distance = XmlConvert.ToSingle(reader[XmlConstants.Distance]);
            // The colour is first reset to empty through the undoable setter, then read by
            // ThemeColor.ReadXml from the same element's attributes and set through that setter.
            Color = ThemeColor.Empty;
            // The colour is read into a fresh wrapper built over a clone of the empty colour's
            // model.
            var readColor = new ThemeColor(ThemeColor.Empty.Model.Clone<ThemeColorModel>(true));
            readColor.ReadXml(reader);
            Color = readColor;
        }

        /// <summary>
        /// A null source is ignored. Otherwise the source's stored model, not its effective values,
        /// is passed to the CopyFrom overload that takes a model.
        /// </summary>
        public void CopyFrom(Shadow source)
        {
            if (source == null) return;
            CopyFrom(source.Model);
        }


        #endregion
    }
}
