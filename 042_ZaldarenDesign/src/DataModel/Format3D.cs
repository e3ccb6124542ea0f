/*
 * Wraps a Format3DModel as an appearance extension and exposes top and bottom bevels, depth,
 * contour, material, lighting and angle. Most setters skip unchanged values and route the new
 * value through RegisterUndo. The write delegate they pass sets the model and calls Change, so
 * edits reach the model only through the undo registration. Depth and contour colors are cached as
 * ThemeColor wrappers. Those caches are rebuilt lazily and cleared whenever the model changes.
 * CreateModelForCopy snapshots the resolved getter values, and LegacySetObjectData fills the model
 * from older serialized data.
 */
using System;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance.Format3D;
using Zaldaren.DataModel.Enums;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// A simple Format3D implementation.
    /// </summary>
    [Serializable]
    public sealed class Format3D : AppearanceExtenderProvider<Format3DModel>, IFormat3D
    {
        private Format3D()
        {
        }

        public Format3D(Format3DModel model, IAppearance appearance) : base(model, appearance)
        {
        }

        public Format3D(Format3DModel model, IXContext context) : base(model, context)
        {
        }

        /// <summary>
        /// This is the entry point for legacy deserialization, which ends up in
        /// LegacySetObjectData.
        /// </summary>
        internal Format3D(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the bevel on the top of the object.
        /// </summary>
        [XmlAttribute("bevelTop")]
        public BevelType BevelTopAttribute
        {
            get { return Model.Bevel.Top; }
            set { Model.Bevel.Top = value; }
        }

        /// <summary>
        /// Gets the bevel on the top of the object.
        /// </summary>
        [XmlIgnore]
        public BevelType BevelTop
        {
            get
            {
                //If in table cell context, BevelTop settings - 3D form can inherit from default appearance.
                return Model.Bevel.Top == BevelType.None ? GetDefaultAppearance(AppearanceDefault.Effect)?.Format3D.BevelTop ?? BevelType.Angle : Model.Bevel.Top;
            }

            set
            {
                // The comparison uses the stored value, not the resolved one. So setting None
                // while None is stored does nothing, even though the getter reports Angle.
                if (Model.Bevel.Top != value)
                {
                    // The setter never assigns the model itself. The first delegate writes a value
                    // and calls Change, the second reads the current stored value, and both are
                    // handed to RegisterUndo with the new value and the undo name.
                    this.RegisterUndo(
                                      delegate (BevelType oldValue)
                                      {
                                          Model.Bevel.Top = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Bevel.Top.Value; },
                                      value,
                                      "BevelTop");
                }
            }
        }

        /// <summary>
        /// Gets the bevel size on the top of the object.
        /// </summary>
        [XmlElement("bevelTopSize")]
        public SizeF BevelTopSize
        {
            get { return Model.Bevel.TopSize; }
            set
            {
                if (Model.Bevel.TopSize != value)
                {
                    // Unlike the delegate-based setters, this one registers undo without a
                    // delegate first, and then writes the model and calls Change itself.
                    this.RegisterUndo(null, "BevelTopSize");
                    Model.Bevel.TopSize = value;
                    Change();
                }
            }
        }

        /// <summary>
        /// Gets the bevel on the bottom of the object.
        /// </summary>
        [XmlAttribute("bevelBottom")]
        public BevelType BevelBottomAttribute
        {
            get { return Model.Bevel.Bottom; }
            set { Model.Bevel.Bottom = value; }
        }

        /// <summary>
        /// Gets the bevel on the bottom of the object.
        /// </summary>
        [XmlIgnore]
        public BevelType BevelBottom
        {
            get
            {
                //If in table cell context, BevelBottom settings - 3D form can inherit from default appearance.
                return Model.Bevel.Bottom == BevelType.Custom ? GetDefaultAppearance(AppearanceDefault.Effect)?.Format3D.BevelBottom ?? BevelType.Angle : Model.Bevel.Bottom;
            }
            set
            {
                if (Model.Bevel.Bottom != value)
                {
                    this.RegisterUndo(
                                      delegate (BevelType oldValue)
                                      {
                                          Model.Bevel.Bottom = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Bevel.Bottom.Value; },
                                      value,
                                      "BevelBottom");
                }
            }
        }

        /// <summary>
        /// Gets the bevel size on the Bottom of the object.
        /// </summary>
        [XmlElement("bevelBottomSize")]
        public SizeF BevelBottomSize
        {
            get { return Model.Bevel.BottomSize; }
            set
            {
                if (Model.Bevel.BottomSize != value)
                {
                    this.RegisterUndo(null, "BevelBottomSize");
                    Model.Bevel.BottomSize = value;
                    Change();
                }
            }
        }

        /// <summary>
        /// This caches the ThemeColor built from Model.Depth.Color. Null means it must be rebuilt
        /// on the next read.
        /// </summary>
        private ThemeColor? depthColor;

        /// <summary>
        /// This updates the cache and stores a Clone(true) of the color's model, so the model does
        /// not hold the wrapper's own instance. Passing null clears both.
        /// </summary>
        private void SetDepthColor(ThemeColor? newColor)
        {
            depthColor = newColor;
            Model.Depth.Color = newColor?.Model.Clone<Zaldaren.DataModel.Drawing.ThemeColorModel>(true);
        }

        /// <summary>
        /// Gets the color of the depth.
        /// </summary>
        [XmlElement("depthClr")]
        public ThemeColor DepthColor
        {
            get
            {
                // The wrapper is built from the model color once, kept in depthColor, and reused
                // until OnModelChanged or the undo delegate clears it.
                var value = depthColor ?? (depthColor = new ThemeColor(Model.Depth.Color)).Value;
                return value;
            }
            set
            {
                if (!Equals(depthColor, value))
                {
                    // Colors are undone by copying an earlier Clone(true) snapshot into the
                    // existing model color. The cache is then cleared so the getter rebuilds from
                    // the restored model.
                    this.RegisterUndo(
                        delegate (ModelElement oldValue)
                        {
                            Model.Depth.Color.CopyFrom(oldValue);
                            depthColor = null;
                            Change();
                        },
                        delegate { return Model.Depth.Color.Clone(true); },
                        value.Model.Clone(true),
                        "DepthColor");
                }
            }
        }

        /// <summary>
        /// Gets the depth of the object in 3D space.
        /// </summary>
        [XmlAttribute(SerializationConstants.Depth)]
        public float Depth
        {
            get { return Model.Depth.Value; }
            set
            {
                // Differences below 0.00001 count as no change. For example, 2.0 to 2.000001
                // registers nothing.
                if (FloatingPointHelper.NotEqual(Model.Depth.Value, value, 0.00001))
                {
                    this.RegisterUndo(
                                      delegate (float oldValue)
                                      {
                                          Model.Depth.Value = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Depth.Value.Value; },
                                      value,
                                      "Depth");
                }
            }
        }

        private ThemeColor? contourColor;

        private void SetContourColor(ThemeColor? newColor)
        {
            contourColor = newColor;
            Model.Contour.Color = newColor?.Model.Clone<Zaldaren.DataModel.Drawing.ThemeColorModel>(true);
        }

        /// <summary>
        /// Gets the color of the contour.
        /// </summary>
        [XmlElement("contourClr")]
        public ThemeColor ContourColor
        {
            get
            {
                var value = contourColor ?? (contourColor = new ThemeColor(Model.Contour.Color)).Value;
                return value;
            }
            set
            {
                if (!Equals(contourColor, value))
                {
                    this.RegisterUndo(
                        delegate (ModelElement oldValue)
                        {
                            Model.Contour.Color.CopyFrom(oldValue);
                            contourColor = null;
                            Change();
                        },
                        delegate { return Model.Contour.Color.Clone(true); },
                        value.Model.Clone(true),
                        "ContourColor");
                }
            }
        }

        /// <summary>
        /// Gets the size of the contour.
        /// </summary>
        [XmlAttribute("contourSize")]
        public float ContourSize
        {
            get { return Model.Contour.Size; }
            set
            {
                // The same tolerance applies here, so contour sizes closer than 0.00001 are
                // treated as equal.
                if (FloatingPointHelper.NotEqual(Model.Contour.Size, value, 0.00001))
                {
                    this.RegisterUndo(
                                      delegate (float oldValue)
                                      {
                                          Model.Contour.Size = oldValue; ;
                                          Change();
                                      },
                                      delegate { return Model.Contour.Size.Value; },
                                      value,
                                      "ContourSize");
                }
            }
        }

        /// <summary>
        /// Gets the material of the object.
        /// </summary>
        [XmlAttribute(SerializationConstants.Material)]
        public SurfaceMaterial Material
        {
            get { return Model.Material; }
            set
            {
                // Enum values are compared exactly, and an unchanged material registers no undo.
                if (Model.Material != value)
                {
                    this.RegisterUndo(
                                      delegate (SurfaceMaterial oldValue)
                                      {
                                          Model.Material = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Material.Value; },
                                      value,
                                      "Material");
                }
            }
        }

        /// <summary>
        /// Gets the lighting of the object.
        /// </summary>
        [XmlAttribute(SerializationConstants.Lighting)]
        public SurfaceLighting Lighting
        {
            get { return Model.Lighting; }
            set
            {
                if (Model.Lighting != value)
                {
                    this.RegisterUndo(
                                      delegate (SurfaceLighting oldValue)
                                      {
                                          Model.Lighting = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Lighting.Value; },
                                      value,
                                      "Lighting");
                }
            }
        }

        /// <summary>
        /// Gets the lighting angle of the object.
        /// </summary>
        [XmlAttribute(SerializationConstants.Angle)]
        public float Angle
        {
            get { return Model.Angle; }
            set
            {
                // The angle uses the same 0.00001 tolerance as depth and contour size.
                if (FloatingPointHelper.NotEqual(Model.Angle, value, 0.00001))
                {
                    this.RegisterUndo(
                                      delegate (float oldValue)
                                      {
                                          Model.Angle = oldValue;
                                          Change();
                                      },
                                      delegate { return Model.Angle.Value; },
                                      value,
                                      "Angle");
                }
            }
        }

        /// <inheritdoc />
        public override string UndoActionName => Resources.ThreeDTransactionName;

        /// <summary>
        /// Resets the 3D settings.
        /// </summary>
        public override void Reset()
        {
            // The base reset runs first, and then every 3D field is set straight on the model
            // without registering undo or calling Change.
            base.Reset();

            Model.Bevel.Top = BevelType.None;
            Model.Bevel.TopSize = SizeF.Empty;
            Model.Bevel.Bottom = BevelType.None;
            Model.Bevel.BottomSize = SizeF.Empty;

            // Both caches are set at the same time as their model colors, so the getters return
            // these wrappers without rebuilding them.
            depthColor = ThemeColor.Empty;
            Model.Depth.Color = depthColor.Value.Model;
            Model.Depth.Value = 0;

            // The default contour is black, and 100000 is passed through to ThemeColor.FromColor
            // as given.
            contourColor = ThemeColor.FromColor(Color.Black, 100000);
            Model.Contour.Color = contourColor.Value.Model;
            Model.Contour.Size = 0;

            Model.Material = SurfaceMaterial.Matte;
            Model.Lighting = SurfaceLighting.Normal;
            Model.Angle = 0;
        }


        public void CopyFrom(Format3D source)
        {
            // A null source passes null through to the base CopyFrom.
            base.CopyFrom(source?.Model);
        }

        /// <inheritdoc />
        public override void OnModelChanged()
        {
            // Clearing both caches forces DepthColor and ContourColor to rebuild from the new
            // model on their next read.
            base.OnModelChanged();
            contourColor = null;
            depthColor = null;
        }

        /// <summary>
        /// Creates a model for copying
        /// </summary>
        protected internal override Format3DModel CreateModelForCopy()
        {
            // The copy is given resolved values rather than stored ones. For example, a stored top
            // bevel of None with no default Effect appearance is copied as Angle. The colors are
            // cloned so the copy never shares color models with this instance.
            var format3DModel = Model.Clone(true) as Format3DModel;
            format3DModel.Bevel.Top = BevelTop;
            format3DModel.Bevel.TopSize = BevelTopSize;
            format3DModel.Bevel.Bottom = BevelBottom;
            format3DModel.Bevel.BottomSize = BevelBottomSize;
            format3DModel.Depth.Color = DepthColor.Model.Clone<Zaldaren.DataModel.Drawing.ThemeColorModel>(true);
            format3DModel.Depth.Value = Depth;
            format3DModel.Contour.Color = ContourColor.Model.Clone<Zaldaren.DataModel.Drawing.ThemeColorModel>(true);
            format3DModel.Contour.Size = ContourSize;
            format3DModel.Material = Material;
            format3DModel.Lighting = Lighting;
            format3DModel.Angle = Angle;
            return format3DModel;
        }

        /// <inheritdoc />
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each read is given the current model value as its fallback argument. The colors go
            // through SetDepthColor and SetContourColor so the cache and the model stay in step.
            // The color fallback is the cached wrapper, or ThemeColor.Empty when nothing is
            // cached.
            Model.Bevel.Top = Serialization.GetValue(info, SerializationConstants.BevelTop, Model.Bevel.Top.Value);
            Model.Bevel.TopSize = Serialization.GetValue<SizeF>(info, SerializationConstants.BevelTopSize, Model.Bevel.TopSize);
            Model.Bevel.Bottom = Serialization.GetValue(info, SerializationConstants.BevelBottom, Model.Bevel.Bottom.Value);
            Model.Bevel.BottomSize = Serialization.GetValue<SizeF>(info, SerializationConstants.BevelBottomSize, Model.Bevel.BottomSize);
            SetDepthColor(Serialization.GetValue(info, SerializationConstants.DepthColor, depthColor ?? ThemeColor.Empty));
            Model.Depth.Value = Serialization.GetSingle(info, SerializationConstants.Depth, Model.Depth.Value);
            SetContourColor(Serialization.GetValue(info, SerializationConstants.ContourColor, contourColor ?? ThemeColor.Empty));
            Model.Contour.Size = Serialization.GetSingle(info, SerializationConstants.ContourSize, Model.Contour.Size);
            Model.Material = Serialization.GetValue(info, SerializationConstants.Material, Model.Material.Value);
            Model.Lighting = Serialization.GetValue(info, SerializationConstants.Lighting, Model.Lighting.Value);
            Model.Angle = Serialization.GetSingle(info, SerializationConstants.Angle, Model.Angle);
        }

        /// <summary>
        /// These are the keys for the legacy SerializationInfo data. Depth, Material, Lighting and
        /// Angle also name XML attributes, so renaming them changes both formats.
        /// </summary>
        private static class SerializationConstants
        {
            public const string BevelTop = "beveltop";
            public const string BevelTopSize = "beveltopsize";
            public const string BevelBottom = "bevelbottom";
            public const string BevelBottomSize = "bevelbottomsize";
            public const string DepthColor = "depthcolor";
            public const string Depth = "depth";
            public const string ContourColor = "contourcolor";
            public const string ContourSize = "contoursize";
            public const string Material = "material";
            public const string Lighting = "lighting";
            public const string Angle = "angle";
        }
    }




}
