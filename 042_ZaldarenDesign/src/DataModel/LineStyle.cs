/*
 * Holds a line's appearance settings (width, width scale, cap, compound, dash, join and arrowheads
 * at both ends) on top of a LineStyleModel. Most settings come in pairs. An XML attribute property
 * reads and writes the stored model value directly, with no undo. An XmlIgnore property treats an
 * unset value (Undefined, or a width of 0) as a fallback to the default line appearance and then
 * to a fixed value, and its setter skips unchanged values and goes through RegisterUndo. Restore
 * callbacks call Change, which can switch the owning appearance's line type from Solid to Shape.
 * Reset, copy, master-slide and legacy-deserialization overrides keep the stored unset markers
 * consistent with those fallback getters.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.DataModel.Design.Appearance.LineStyle;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.DataModel
{
	/// <summary>
	/// Sealed appearance extender for a line; Model supplies every stored value, while Appearance
	/// and UndoManager are read by Change.
	/// </summary>
	[Serializable]
    public sealed class LineStyle : AppearanceExtenderProvider<LineStyleModel>, ILineStyle
    {
	    /// <summary>
	    /// Gets or sets the scale applied to the line width.
	    /// </summary>
	    /// <value>The line width scale.</value>
	    public float LineWidthScale
	    {
	        get { return Model.LineWidthScale; }
	        set
	        {
	            // Compares through FloatingPointHelper rather than !=, so only a change that
	            // helper reports registers an undo step; the stored scale is read raw, with no
	            // fallback.
	            if (FloatingPointHelper.NotEqual(Model.LineWidthScale, value))
	            {
	                this.RegisterUndo(oldValue => Model.LineWidthScale = oldValue, () => Model.LineWidthScale,
	                    value);
	            }
	        }
	    }

        /// <summary>
	    /// Gets or sets the breadth of the line - base line width.
	    /// </summary>
	    /// <value>The width of the line - using a base line width.</value>
	    [XmlAttribute("w")]
        public float LineWidthAttribute
        {
            // Raw stored width, unscaled; 0 here means unset, and only the LineWidth getter
            // resolves it.
            get { return Model.LineWidth; }
            set { Model.LineWidth = value; }
        }

	    [XmlIgnore]
	    public float LineWidth
        {
            get
            {
                // A stored width of 0 marks the width as unset. The default line appearance's
                // LineWidth already includes that style's own scale, and this style's scale is
                // applied on top; with no default appearance the base is 3. Example: width 0, no
                // default, scale 2 gives 6; stored 2.5 with scale 2 gives 5.
                if (FloatingPointHelper.Equal(Model.LineWidth, 0.0f))
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Line);
                    if (defaultAppearance != null) return defaultAppearance.LineStyle.LineWidth * LineWidthScale;
                    return 3.0f * LineWidthScale;
                }

                return Model.LineWidth * LineWidthScale;
            }
            set
            {
                // Clamps the requested width into 0..2112 before comparing; 0 is stored like any
                // other value and afterwards reads back as the fallback width.
                MathEx.Constrain(ref value, 0f, 2112f);

                // Compares against the resolved, scaled width rather than the stored one, so
                // setting the width currently shown registers nothing.
                if (FloatingPointHelper.NotEqual(LineWidth, value))
                {
                    // Stores the width together with a scale of 1 so that the resolved width
                    // equals the requested value. With scale 2, setting 4 stores width 4 and scale
                    // 1, and reads back 4 instead of 8. Undo restores both fields as a pair and
                    // then calls Change.
                    this.RegisterUndo(oldValue =>
                    {
                        Model.LineWidth = oldValue.Item1;
                        Model.LineWidthScale = oldValue.Item2;
                        Change();
                    },
                    () => (Model.LineWidth.Value, Model.LineWidthScale.Value),
                    value: (value, 1.0f));
                }
            }
        }

        public int DisplayLineWidth
        {
            get
            {
                // Widths strictly between 0 and 1 report 1 instead of flooring to 0; all others
                // floor, e.g. 2.7 gives 2 and 0 gives 0. Each read of LineWidth resolves the
                // fallback again.
                if (LineWidth > 0 && LineWidth < 1.0) return 1;
                return (int)Math.Floor(LineWidth);
            }
        }

        /// <summary>
        /// Gets or sets the type of the line cap.
        /// </summary>
        /// <value>The type of the line cap.</value>
        [XmlAttribute("cap")]
        public CapType LineCapTypeAttribute
        {
            // This and the other attribute accessors read and write Model directly, bypassing
            // undo, Change and the default fallback, so an unset value round-trips as Undefined.
            get { return (CapType) Model.LineCapType; }
            set { Model.LineCapType = value; }
        }

        [XmlIgnore]
        public CapType LineCapType
        {
            get
            {
                // Undefined falls back first to the default line appearance's cap, read through
                // that style's own resolving getter, and then to CapType.Default when there is no
                // default appearance.
                if (Model.LineCapType == CapType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.LineCapType ?? CapType.Default;

                return (CapType) Model.LineCapType;
            }
            set
            {
                // Compares with the stored value, not the resolved one, so explicitly setting a
                // value equal to the inherited default still stores it and registers undo.
                if (Model.LineCapType != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.LineCapType = oldValue;
                        Change();
                    }, () => Model.LineCapType, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line compound type.
        /// </summary>
        /// <value>The type of the line compound.</value>
        [XmlAttribute("compound")]
        public CompoundType LineCompoundTypeAttribute
        {
            get { return (CompoundType) Model.LineCompoundType; }
            set { Model.LineCompoundType.Value = value; }
        }

        [XmlIgnore]
        public CompoundType LineCompoundType
        {
            get
            {
                // Same fallback chain as the cap, ending at Single; dash ends at Solid and join at
                // Miter.
                if (Model.LineCompoundType == CompoundType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.LineCompoundType ??
                           CompoundType.Single;
                return (CompoundType) Model.LineCompoundType;
            }
            set
            {
                if (Model.LineCompoundType != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.LineCompoundType = oldValue;
                        Change();
                    }, () => Model.LineCompoundType, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the line dash.
        /// </summary>
        /// <value>The type of the line dash.</value>
        [XmlAttribute("dash")]
        public DashType LineDashTypeAttribute
        {
            get { return (DashType) Model.LineDashType; }
            set { Model.LineDashType.Value = value; }
        }

        [XmlIgnore]
        public DashType LineDashType
        {
            get
            {
                if (Model.LineDashType == DashType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.LineDashType ?? DashType.Solid;

                return (DashType) Model.LineDashType;
            }
            set
            {
                if (Model.LineDashType != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.LineDashType = oldValue;
                        Change();
                    }, () => Model.LineDashType, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the line join.
        /// </summary>
        /// <value>The type of the line join.</value>
        [XmlAttribute("join")]
        public JoinType LineJoinTypeAttribute
        {
            get { return (JoinType) Model.LineJoinType; }
            set { Model.LineJoinType.Value = value; }
        }

        [XmlIgnore]
        public JoinType LineJoinType
        {
            get
            {
                if (Model.LineJoinType == JoinType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.LineJoinType ?? JoinType.Miter;

                return (JoinType) Model.LineJoinType;
            }
            set
            {
                if (Model.LineJoinType != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.LineJoinType = oldValue;
                        Change();
                    }, () => Model.LineJoinType, value);
                }
            }
        }

        public float ArrowHeadScale
        {
            // Arrowhead scale is read raw, with no fallback to the default appearance.
            get { return Model.Arrow.Scale; }
            set
            {
                if (FloatingPointHelper.NotEqual(Model.Arrow.Scale, value))
                {
                    this.RegisterUndo(oldValue => Model.Arrow.Scale = oldValue, () => Model.Arrow.Scale,
                        value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the arrow head at the start of the line.
        /// </summary>
        /// <value>The type of the arrow head at the start.</value>
        [XmlAttribute("arrowBeginType")]
        public ArrowType ArrowBeginTypeAttribute
        {
            // Attribute accessor for the start arrowhead; the two ends are kept separately under
            // Model.Arrow.Begin and Model.Arrow.End.
            get { return (ArrowType)Model.Arrow.Begin.Type; }
            set
            {
                Model.Arrow.Begin.Type.Value = value;
            }
        }

        [XmlIgnore]
        public ArrowType ArrowBeginType
        {
            get
            {
                // An unset start type falls back to the default appearance's start type, then to
                // Arrow; the end type does the same, and both sizes end at Medium.
                if (Model.Arrow.Begin.Type == ArrowType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.ArrowBeginType ?? ArrowType.Arrow;

                return (ArrowType)Model.Arrow.Begin.Type;
            }
            set
            {
                if (Model.Arrow.Begin.Type != value)
                {
                    // The getter passed to RegisterUndo casts the stored value to ArrowType so
                    // that the captured old value has the same type as the new value.
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Arrow.Begin.Type = oldValue;
                        Change();
                    }, () => (ArrowType) Model.Arrow.Begin.Type, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the arrow head at the beginning of a line.
        /// </summary>
        /// <value>The size of the arrow head at the start.</value>
        [XmlAttribute("arrowBeginSize")]
        public ArrowSize ArrowBeginSizeAttribute
        {
            get { return (ArrowSize)Model.Arrow.Begin.Size; }
            set
            {
                Model.Arrow.Begin.Size.Value = value;
            }
        }

        [XmlIgnore]
        public ArrowSize ArrowBeginSize
        {
            get
            {
                if (Model.Arrow.Begin.Size == ArrowSize.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.ArrowBeginSize ?? ArrowSize.Medium;

                return (ArrowSize)Model.Arrow.Begin.Size;
            }
            set
            {
                if (Model.Arrow.Begin.Size != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Arrow.Begin.Size = oldValue;
                        Change();
                    }, () => (ArrowSize) Model.Arrow.Begin.Size, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the arrow head at the end of the line.
        /// </summary>
        /// <value>The type of the arrow head at the end.</value>
        [XmlAttribute("arrowEndType")]
        public ArrowType ArrowEndTypeAttribute
        {
            get { return (ArrowType)Model.Arrow.End.Type; }
            set
            {
                Model.Arrow.End.Type.Value = value;
            }
        }

        [XmlIgnore]
        public ArrowType ArrowEndType
        {
            get
            {
                if (Model.Arrow.End.Type == ArrowType.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.ArrowEndType ?? ArrowType.Arrow;

                return (ArrowType)Model.Arrow.End.Type;
            }
            set
            {
                if (Model.Arrow.End.Type != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Arrow.End.Type = oldValue;
                        Change();
                    }, () => (ArrowType)Model.Arrow.End.Type, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the arrow head at the end of a line.
        /// </summary>
        /// <value>The size of the arrow head at the end.</value>
        [XmlAttribute("arrowEndSize")]
        public ArrowSize ArrowEndSizeAttribute
        {
            get { return (ArrowSize)Model.Arrow.End.Size; }
            set
            {
                Model.Arrow.End.Size.Value = value;
            }
        }

        [XmlIgnore]
        public ArrowSize ArrowEndSize
        {
            get
            {
                if (Model.Arrow.End.Size == ArrowSize.Undefined)
                    return GetDefaultAppearance(AppearanceDefault.Line)?.LineStyle.ArrowEndSize ?? ArrowSize.Medium;

                return (ArrowSize)Model.Arrow.End.Size;
            }
            set
            {
                if (Model.Arrow.End.Size != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Arrow.End.Size = oldValue;
                        Change();
                    }, () => (ArrowSize)Model.Arrow.End.Size, value);
                }
            }
        }

        /// <summary>
        /// Name for this style's undo transactions, taken from the resources.
        /// </summary>
        public override string UndoActionName => Resources.LineStyleTransactionName;

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs to create the instance before
        /// filling the attribute properties.
        /// </summary>
        public LineStyle()
        { }

        /// <summary>
        /// Binds an existing model to the appearance it belongs to; both are passed to the base.
        /// </summary>
        public LineStyle(LineStyleModel model, IAppearance appearance) : base(model, appearance)
        { }

        public void SetLineScale(SizeF newSize, SizeF oldSize)
        {
            // Dividing the old size by the current scale recovers the unscaled base size, and the
            // font scaler picks a factor that maps that base to the new size. Example: an old size
            // of 200x100 with scale 2 gives a base of 100x50, which is measured against newSize.
            // Each scale is set through its property, so each change goes through its own
            // RegisterUndo call.
            ArrowHeadScale = FontScaler.ChooseFontScaleFactor(newSize, new SizeF(oldSize.Width / ArrowHeadScale, oldSize.Height / ArrowHeadScale));
            LineWidthScale = FontScaler.ChooseFontScaleFactor(newSize, new SizeF(oldSize.Width / LineWidthScale, oldSize.Height / LineWidthScale));
        }

        public override void Change(bool restore = false)
        {
            if (!restore)
            {
                // Only a live edit counts. Nothing happens during restore, while the appearance is
                // suspended or absent, or during undo/redo replay, so replaying history leaves the
                // line type alone.
                if (Appearance is {Suspended: false})
                {
                    if (UndoManager is not {IsUndoingOrRedoing: true})
                    {
                        // Editing the line style moves a Solid line type to Shape; other line
                        // types stay as they are.
                        if (Appearance.LineType == LineType.Solid) Appearance.LineType = LineType.Shape;
                    }
                }
            }

            // The base notification runs whichever branch was taken above.
            base.Change(restore);
        }

	    /// <summary>
	    /// Keys of the legacy SerializationInfo data read by LegacySetObjectData; they must match
	    /// the stored data exactly, including case.
	    /// </summary>
	    private static class SerializationConstants
	    {
		    public const string LineWidth = "linewidth";
		    public const string LineCapType = "linecaptype";
		    public const string LineJoinType = "linejointype";
		    public const string LineDashType = "linedashtype";
		    public const string LineCompoundType = "linecompoundtype";
		    public const string ArrowBeginType = "arrowbegintype";
		    public const string ArrowBeginSize = "arrowbeginsize";
		    public const string ArrowEndType = "arrowendtype";
		    public const string ArrowEndSize = "arrowendsize";
		    public const string LineWidthScale = "lineWidthScale";
		    public const string ArrowHeadScale = "arrowHeadScale";
	    }

        /// <summary>
        /// Deserialization constructor for the SerializationInfo path; the body is empty, so any
        /// reading happens in the base.
        /// </summary>
        public LineStyle(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

	    public override void Reset()
	    {
	        base.Reset();
            // Puts each stored field back to its unset marker so that the resolved getters fall
            // back to the default appearance; LineWidthScale and Arrow.Scale are not touched here.
            Model.LineWidth = 0.0f;
            Model.LineCapType = CapType.Undefined;
            Model.LineDashType = DashType.Undefined;
            Model.LineCompoundType = CompoundType.Undefined;
            Model.LineJoinType = JoinType.Undefined;
            Model.Arrow.Begin.Type = ArrowType.Undefined;
            Model.Arrow.Begin.Size = ArrowSize.Undefined;
            Model.Arrow.End.Type = ArrowType.Undefined;
            Model.Arrow.End.Size = ArrowSize.Undefined;
        }

	    protected internal override LineStyleModel CreateModelForCopy()
	    {
	        // Deep clone, then each enum field is replaced by its resolved value so that the copy
	        // no longer depends on this style's default appearance. The width and scales stay as
	        // cloned, so a width of 0 is still copied as unset.
	        var cloneModel = Model.Clone(true) as LineStyleModel;
            cloneModel.LineCapType = LineCapType;
            cloneModel.LineJoinType = LineJoinType;
            cloneModel.LineDashType = LineDashType;
            cloneModel.LineCompoundType = LineCompoundType;
            cloneModel.Arrow.Begin.Type = ArrowBeginType;
            cloneModel.Arrow.Begin.Size = ArrowBeginSize;
            cloneModel.Arrow.End.Type = ArrowEndType;
            cloneModel.Arrow.End.Size = ArrowEndSize;
	        return cloneModel;
	    }

        protected override void SetModelForMasterSlide(LineStyleModel model)
        {
            // After the base step, fills only the fields still unset in the given model with this
            // style's stored values, so fields already set in the given model win. A copied value
            // can itself be unset if this style's own field is.
            base.SetModelForMasterSlide(model);
            if (FloatingPointHelper.Equal(model.LineWidth, 0.0f))
            {
                model.LineWidth = Model.LineWidth.Value;
            }

            if (model.LineCapType == CapType.Undefined)
            {
                model.LineCapType = Model.LineCapType.Value;
            }

            if (model.LineDashType == DashType.Undefined)
            {
                model.LineDashType = Model.LineDashType.Value;
            }

            if (model.LineCompoundType == CompoundType.Undefined)
            {
                model.LineCompoundType = Model.LineCompoundType.Value;
            }

            if (model.LineJoinType == JoinType.Undefined)
            {
                model.LineJoinType.Value = (JoinType) Model.LineJoinType;
            }

            if (model.Arrow.Begin.Type == ArrowType.Undefined)
            {
                model.Arrow.Begin.Type = Model.Arrow.Begin.Type.Value;
            }

            if (model.Arrow.Begin.Size == ArrowSize.Undefined)
            {
                model.Arrow.Begin.Size = Model.Arrow.Begin.Size;
            }

            if (model.Arrow.End.Type == ArrowType.Undefined)
            {
                model.Arrow.End.Type = Model.Arrow.End.Type;
            }

            if (model.Arrow.End.Size == ArrowSize.Undefined)
            {
                model.Arrow.End.Size = Model.Arrow.End.Size;
            }
        }
        /// <summary>
        /// Arrow-only version of the master-slide fill: an unset arrow type or size at either end
        /// takes this style's stored value, while width, cap, dash, compound and join are left
        /// alone.
        /// </summary>
        private void SetModelForLineShape(LineStyleModel model)
        {
            if (model.Arrow.Begin.Type == ArrowType.Undefined)
            {
                model.Arrow.Begin.Type = Model.Arrow.Begin.Type.Value;
            }
            if (model.Arrow.Begin.Size == ArrowSize.Undefined)
            {
                model.Arrow.Begin.Size = Model.Arrow.Begin.Size;
            }

            if (model.Arrow.End.Type == ArrowType.Undefined)
            {
                model.Arrow.End.Type = Model.Arrow.End.Type;
            }
            if (model.Arrow.End.Size == ArrowSize.Undefined)
            {
                model.Arrow.End.Size = Model.Arrow.End.Size;
            }
        }

        protected override void SetModelForContextState(LineStyleModel model, StreamingContext context)
        {
            base.SetModelForContextState(model, context);
            // The arrowheads are filled in only for the Other streaming state and only when the
            // appearance's callback is a line shape; otherwise only the base step runs.
            if (context.State == StreamingContextStates.Other)
            {
                if ( Appearance?.Callback is Shapes.Simple.Lines.ILineBaseShape)
                {
                    SetModelForLineShape(model);
                }
		    }
	     }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Legacy Line Width used a base line width.
            Model.LineWidth = info.GetSingle(SerializationConstants.LineWidth, Model.LineWidth.Value);
            // Each read is given the current stored value as its fallback argument, and each key
            // comes from SerializationConstants.
            Model.LineCapType = info.GetValue<CapType>(SerializationConstants.LineCapType, Model.LineCapType.Value);
            Model.LineJoinType = info.GetValue<JoinType>(SerializationConstants.LineJoinType, Model.LineJoinType.Value);
            Model.LineDashType = info.GetValue<DashType>(SerializationConstants.LineDashType, Model.LineDashType.Value);
            Model.LineCompoundType = info.TryGetValue<CompoundType>(SerializationConstants.LineCompoundType, Model.LineCompoundType.Value);

            Model.Arrow.Begin.Type = info.TryGetValue<ArrowType>(SerializationConstants.ArrowBeginType, Model.Arrow.Begin.Type.Value);
            Model.Arrow.Begin.Size = info.TryGetValue<ArrowSize>(SerializationConstants.ArrowBeginSize, Model.Arrow.Begin.Size.Value);
            Model.Arrow.End.Type =  info.TryGetValue<ArrowType>(SerializationConstants.ArrowEndType, Model.Arrow.End.Type.Value);
            Model.Arrow.End.Size = info.TryGetValue<ArrowSize>(SerializationConstants.ArrowEndSize, Model.Arrow.End.Size.Value);

            // The scales are kept apart from the base width read above; the LineWidth getter
            // multiplies the two when read.
            Model.LineWidthScale = info.TryGetSingle(SerializationConstants.LineWidthScale, Model.LineWidthScale.Value);
            Model.Arrow.Scale = info.TryGetSingle(SerializationConstants.ArrowHeadScale, Model.Arrow.Scale.Value);
        }

        public void CopyFrom(LineStyle source)
        {
            // A null source is ignored and leaves this style unchanged; otherwise the source's
            // model is handed to the base copy.
            if (source == null) return;
            base.CopyFrom(source.Model);
        }
    }
}
