/*
 * Holds the line and arrow settings of an appearance: width, cap, join, dash, compound style, the
 * type and size of the begin and end arrows, and two scale factors. A raw field can hold a
 * sentinel (0 width, a Default member, or Custom for dash and compound). The matching property
 * getter resolves it through GetDefaultAppearance(AppearanceDefault.Line), or to a fixed fallback
 * when that returns null. Setters record the old raw value with RegisterUndo before assigning, and
 * all but the two scale setters then call Change. The state is written and read as XML
 * (CreateXElement, ReadXElement) and through SerializationInfo (GetObjectData, SetObjectData);
 * copy operations write resolved values instead of sentinels.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;
using System;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class LineStyle : AppearanceExtenderProvider, ILineStyle
    {
        /// <summary>
        /// Multiplies the resolved width in the LineWidth getter, so 1 leaves it unscaled; setting
        /// LineWidth puts it back to 1.
        /// </summary>
        private float lineWidthScale = 1;
        /// <summary>
        /// Updated by SetLineScale and carried through copying and serialization; no getter in this
        /// class multiplies by it.
        /// </summary>
        private float arrowHeadScale = 1;

        public LineStyle()
        { }

        public LineStyle(IAppearance appearance) : base(appearance)
        { }

        /// <summary>
        /// With CopyOptions.Defaults the copy reads the source's resolved properties, so sentinels
        /// become concrete values. Example: other.linewidth 0, default width 2, scale 1.5 gives
        /// linewidth 3 and scale 1, which still resolves to 3. Without the flag, raw fields and
        /// sentinels are copied as they are. Fields are assigned directly, so nothing here
        /// registers undo or calls Change.
        /// </summary>
        public LineStyle(LineStyle other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            bool copyDefaults = copyOptions.HasFlag(CopyOptions.Defaults);

            linewidth = copyDefaults ? other.LineWidth : other.linewidth;
            linecaptype = copyDefaults ? other.LineCapType : other.linecaptype;
            linejointype = copyDefaults ? other.LineJoinType : other.linejointype;
            linedashtype = copyDefaults ? other.LineDashType : other.linedashtype;
            linecompoundtype = copyDefaults ? other.LineCompoundType : other.linecompoundtype;
            arrowbegintype = copyDefaults ? other.ArrowBeginType : other.arrowbegintype;
            arrowbeginsize = copyDefaults ? other.ArrowBeginSize : other.arrowbeginsize;
            arrowendtype = copyDefaults ? other.ArrowEndType : other.arrowendtype;
            arrowendsize = copyDefaults ? other.ArrowEndSize : other.arrowendsize;
            arrowHeadScale = copyDefaults ? other.ArrowHeadScale : other.arrowHeadScale;
            // LineWidth already includes the source's scale, so keeping that scale as well would
            // apply it twice.
            lineWidthScale = copyDefaults ? 1f : other.lineWidthScale;
        }

        public LineStyle(XElement xelement, IXContext context) : base(xelement, context)
        { }

        /// <summary>
        /// These public fields hold raw values and sentinels. Their XmlAttribute names apply to
        /// XmlSerializer; CreateXElement writes its own names, for example "cmpnd" rather than
        /// "compound".
        /// </summary>
        [XmlAttribute("w")]
        public float linewidth;

        [XmlAttribute("cap")]
        public CapType linecaptype;

        [XmlAttribute("compound")]
        public CompoundType linecompoundtype;

        [XmlAttribute("dash")]
        public DashType linedashtype;

        [XmlAttribute("join")]
        public JoinType linejointype;

        [XmlAttribute("arrowBeginType")]
        public ArrowType arrowbegintype;

        [XmlAttribute("arrowBeginSize")]
        public ArrowSize arrowbeginsize;

        [XmlAttribute("arrowEndType")]
        public ArrowType arrowendtype;

        [XmlAttribute("arrowEndSize")]
        public ArrowSize arrowendsize;

        /// <summary>
        /// Editing any line property while the appearance has LineType.Default promotes it to
        /// SolidColorLine, but not while undo or redo replays, so the replay does not add a second
        /// type change.
        /// </summary>
        public override void Change(bool restore = false)
        {
            // When restore is true the line type is never promoted, only base.Change runs.
            if (!restore)
            {
                // A null UndoManager counts as not replaying.
                if (Appearance != null && !(UndoManager?.IsUndoingOrRedoing ?? false))
                {
                    if (Appearance.LineType == LineType.Default)
                    {
                        Appearance.LineType = LineType.Solid;
                    }
                }
            }

            base.Change(restore);
        }

        public float LineWidthScale
        {
            get => lineWidthScale;
            set
            {
                // Compared with the Equal extension rather than ==. The undo action sets the value
                // back through this setter. No Change call follows, so a scale change alone never
                // promotes the line type.
                if (!lineWidthScale.Equal(value))
                {
                    RegisterUndo<float>(undoValue => LineWidthScale = undoValue, lineWidthScale);
                    lineWidthScale = value;
                }
            }
        }

        [XmlIgnore]
        public float LineWidth
        {
            get
            {
                // 0 means inherit. Example: no default appearance and scale 2 give 3 * 2 = 6; a
                // default width of 4 and scale 0.5 give 2. The default's own LineWidth already
                // includes that style's scale.
                if (linewidth == 0)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? 3 * LineWidthScale : value.LineStyle.LineWidth * LineWidthScale;
                }
                else
                {
                    return linewidth * LineWidthScale;
                }
            }
            set
            {
                // Clamped into 0 to 33 * 64 = 2112. Setting 0 makes the width inherit again.
                MathEx.Constrain(ref value, 0, 33 * 64);

                // Compared against the resolved and scaled width, not the raw field. Setting the
                // width that is already shown changes nothing, so an inherited width of 3 set to 3
                // leaves the field at 0 and keeps it inherited.
                if (!LineWidth.Equal(value))
                {
                    // Undo restores the raw value, so it can restore the 0 sentinel; it runs
                    // through this setter, where 0 passes the clamp.
                    RegisterUndo<float>(undoValue => LineWidth = undoValue, linewidth);

                    Changing(AppearanceProp.LineWidth, linewidth, value);
                    linewidth = value;
                    // The new width is absolute, so the scale goes back to 1; the LineWidthScale
                    // setter records its own undo entry when the scale was not already 1.
                    LineWidthScale = 1;
                    Change();
                }
            }
        }

        public int DisplayLineWidth
        {
            get
            {
                float width = LineWidth;
                // A width between 0 and 1 shows as 1 so thin lines still count as visible; other
                // widths are floored. For example 0.4 gives 1, 2.7 gives 2, and 0 gives 0.
                return (width > 0 && width < 1) ? 1 : (int)Math.Floor(LineWidth);
            }
        }

        [XmlIgnore]
        public CapType LineCapType
        {
            get
            {
                // Without a default appearance, CapType.Default resolves to Round.
                if (linecaptype == CapType.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? CapType.Round : value.LineStyle.LineCapType;
                }
                else
                {
                    return linecaptype;
                }
            }
            set
            {
                if (linecaptype != value)
                {
                    RegisterUndo<CapType>(undoValue => LineCapType = undoValue, linecaptype);
                    linecaptype = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public CompoundType LineCompoundType
        {
            get
            {
                // The sentinel here is CompoundType.Custom, not a Default member; Reset writes the
                // same value. Without a default appearance it resolves to Simple.
                if (linecompoundtype == CompoundType.Custom)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? CompoundType.Simple : value.LineStyle.LineCompoundType;
                }
                else
                {
                    return linecompoundtype;
                }
            }
            set
            {
                if (linecompoundtype != value)
                {
                    RegisterUndo<CompoundType>(undoValue => LineCompoundType = undoValue, linecompoundtype);
                    linecompoundtype = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public DashType LineDashType
        {
            get
            {
                // DashType.Custom is the inherit sentinel, as in Reset; without a default
                // appearance it resolves to Solid.
                if (linedashtype == DashType.Custom)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? DashType.Solid : value.LineStyle.LineDashType;
                }
                else
                {
                    return linedashtype;
                }
            }
            set
            {
                if (linedashtype != value)
                {
                    RegisterUndo<DashType>(undoValue => LineDashType = undoValue, linedashtype);
                    linedashtype = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public JoinType LineJoinType
        {
            get
            {
                // Without a default appearance, JoinType.Default resolves to Round.
                if (linejointype == JoinType.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? JoinType.Round : value.LineStyle.LineJoinType;
                }
                else
                {
                    return linejointype;
                }
            }
            set
            {
                if (linejointype != value)
                {
                    RegisterUndo<JoinType>(undoValue => LineJoinType = undoValue, linejointype);
                    linejointype = value;
                    Change();
                }
            }
        }

        public float ArrowHeadScale
        {
            get => arrowHeadScale;
            set
            {
                // Same pattern as LineWidthScale: an undo entry and the assignment, with no Change
                // call.
                if (!arrowHeadScale.Equal(value))
                {
                    RegisterUndo<float>(undoValue => ArrowHeadScale = undoValue, arrowHeadScale);
                    arrowHeadScale = value;
                }
            }
        }

        /// <summary>
        /// Each old size is divided by the current scale to recover the unscaled base size.
        /// FontScaler then picks a factor from that base to newSize. Example: scale 2 and old size
        /// 200x100 give a base of 100x50. Each scale uses only its own current value, so the two
        /// assignments do not affect each other.
        /// </summary>
        public void SetLineScale(SizeF newSize, SizeF oldSize)
        {
            ArrowHeadScale = FontScaler.ChooseFontScaleFactor(newSize, new SizeF(oldSize.Width / ArrowHeadScale, oldSize.Height / ArrowHeadScale));
            LineWidthScale = FontScaler.ChooseFontScaleFactor(newSize, new SizeF(oldSize.Width / LineWidthScale, oldSize.Height / LineWidthScale));
        }

        [XmlIgnore]
        public ArrowType ArrowBeginType
        {
            get
            {
                // Both arrow types resolve ArrowType.Default to None when there is no default
                // appearance. Both arrow sizes resolve ArrowSize.Default to Size5.
                if (arrowbegintype == ArrowType.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? ArrowType.None : value.LineStyle.ArrowBeginType;
                }
                else
                {
                    return arrowbegintype;
                }
            }
            set
            {
                if (arrowbegintype != value)
                {
                    RegisterUndo<ArrowType>(undoValue => ArrowBeginType = undoValue, arrowbegintype);
                    arrowbegintype = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public ArrowSize ArrowBeginSize
        {
            get
            {
                if (arrowbeginsize == ArrowSize.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? ArrowSize.Size5 : value.LineStyle.ArrowBeginSize;
                }
                else
                {
                    return arrowbeginsize;
                }
            }
            set
            {
                if (arrowbeginsize != value)
                {
                    RegisterUndo<ArrowSize>(undoValue => ArrowBeginSize = undoValue, arrowbeginsize);
                    arrowbeginsize = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public ArrowType ArrowEndType
        {
            get
            {
                if (arrowendtype == ArrowType.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? ArrowType.None : value.LineStyle.ArrowEndType;
                }
                else
                {
                    return arrowendtype;
                }
            }
            set
            {
                if (arrowendtype != value)
                {
                    RegisterUndo<ArrowType>(undoValue => ArrowEndType = undoValue, arrowendtype);
                    arrowendtype = value;
                    Change();
                }
            }
        }

        [XmlIgnore]
        public ArrowSize ArrowEndSize
        {
            get
            {
                if (arrowendsize == ArrowSize.Default)
                {
                    IAppearance? value = GetDefaultAppearance(AppearanceDefault.Line);
                    return value == null ? ArrowSize.Size5 : value.LineStyle.ArrowEndSize;
                }
                else
                {
                    return arrowendsize;
                }
            }
            set
            {
                if (arrowendsize != value)
                {
                    RegisterUndo<ArrowSize>(undoValue => ArrowEndSize = undoValue, arrowendsize);
                    arrowendsize = value;
                    Change();
                }
            }
        }

        public override string UndoActionName => Properties.Resources.LineStyleTransactionName;

        public override void Reset()
        {
            // After the base reset, every line field is set to its sentinel, so each getter
            // inherits again. The two scale factors keep their values.
            base.Reset();
            SetDefaultValues((0, CapType.Default, DashType.Custom, CompoundType.Custom, JoinType.Default,
                               ArrowType.Default, ArrowSize.Default, ArrowType.Default, ArrowSize.Default));
        }

        private void SetDefaultValues((float linewidth, CapType linecaptype, DashType linedashtype, CompoundType linecompoundtype, JoinType linejointype,
                              ArrowType arrowbegintype, ArrowSize arrowbeginsize, ArrowType arrowendtype, ArrowSize arrowendsize) values)
        {
            // The current raw nine-field tuple is registered before anything is overwritten, so a
            // single undo calls SetDefaultValues with it and restores all nine fields together.
            // This method fires neither Changing nor Change.
            RegisterUndo<(float linewidth, CapType linecaptype, DashType linedashtype, CompoundType linecompoundtype, JoinType linejointype,
                              ArrowType arrowbegintype, ArrowSize arrowbeginsize, ArrowType arrowendtype, ArrowSize arrowendsize)>
                (SetDefaultValues, (linewidth,
                                    linecaptype,
                                    linedashtype,
                                    linecompoundtype,
                                    linejointype,
                                    arrowbegintype,
                                    arrowbeginsize,
                                    arrowendtype,
                                    arrowendsize));
            linewidth = values.linewidth;
            linecaptype = values.linecaptype;
            linedashtype = values.linedashtype;
            linecompoundtype = values.linecompoundtype;
            linejointype = values.linejointype;
            arrowbegintype = values.arrowbegintype;
            arrowbeginsize = values.arrowbeginsize;
            arrowendtype = values.arrowendtype;
            arrowendsize = values.arrowendsize;
        }

        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            // Writes raw fields with their sentinels, so inherited values stay inherited after a
            // round trip. Line attributes go on the element itself. The arrow scale goes on an
            // "arrow" child, which holds "begin" and "end" elements.
            return new XElement(name,
                new XAttribute("w", linewidth),
                new XAttribute("scale", lineWidthScale),
                EnumValue.ToXAttribute("cap", linecaptype),
                EnumValue.ToXAttribute("join", linejointype),
                EnumValue.ToXAttribute("dash", linedashtype),
                EnumValue.ToXAttribute("cmpnd", linecompoundtype),
                new XElement("arrow",
                    new XAttribute("scale", arrowHeadScale),
                    new XElement("begin",
                        EnumValue.ToXAttribute("type", arrowbegintype),
                        EnumValue.ToXAttribute("sz", arrowbeginsize)
                    ),
                    new XElement("end",
                        EnumValue.ToXAttribute("type", arrowendtype),
                        EnumValue.ToXAttribute("sz", arrowendsize)
                    )
                )
            );
        }

        internal override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The float casts and the Element lookups expect every attribute and the arrow, begin
            // and end elements to be present; a missing one makes a cast or a member access throw.
            linewidth = (float)xelement.Attribute("w");
            linecaptype = xelement.Attribute<CapType>("cap");
            linejointype = xelement.Attribute<JoinType>("join");
            linedashtype = xelement.Attribute<DashType>("dash");
            linecompoundtype = xelement.Attribute<CompoundType>("cmpnd");

            lineWidthScale = (float)xelement.Attribute("scale");

            XElement arrow = xelement.Element("arrow");
            arrowHeadScale = (float)arrow.Attribute("scale");

            XElement begin = arrow.Element("begin");
            arrowbegintype = begin.Attribute<ArrowType>("type");
            arrowbeginsize = begin.Attribute<ArrowSize>("sz");

            XElement end = arrow.Element("end");
            arrowendtype = end.Attribute<ArrowType>("type");
            arrowendsize = end.Attribute<ArrowSize>("sz");
        }

        public LineStyle(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Only when the appearance treats this context as a copy are resolved values and a
            // scale of 1 written, as in the copy constructor with CopyOptions.Defaults; otherwise
            // raw fields are written.
            bool copyDefaults = Appearance != null && Appearance.IsCopyOperation(context);

            info.AddValue("linewidth", copyDefaults ? LineWidth : linewidth);
            info.AddValue("linecaptype", copyDefaults ? LineCapType : linecaptype);
            info.AddValue("linejointype", copyDefaults ? LineJoinType : linejointype);
            info.AddValue("linedashtype", copyDefaults ? LineDashType : linedashtype);
            info.AddValue("linecompoundtype", copyDefaults ? LineCompoundType : linecompoundtype);
            info.AddValue("arrowbegintype", copyDefaults ? ArrowBeginType : arrowbegintype);
            info.AddValue("arrowbeginsize", copyDefaults ? ArrowBeginSize : arrowbeginsize);
            info.AddValue("arrowendtype", copyDefaults ? ArrowEndType : arrowendtype);
            info.AddValue("arrowendsize", copyDefaults ? ArrowEndSize : arrowendsize);
            info.AddValue("arrowHeadScale", copyDefaults ? ArrowHeadScale : arrowHeadScale);
            info.AddValue("lineWidthScale", copyDefaults ? 1f : lineWidthScale);
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);

            // Each read passes the current field value as its second argument. Results go into
            // locals first, so the merge rules below can compare incoming values with the current
            // fields before anything is overwritten.
            float linewidth = info.GetSingle("linewidth", this.linewidth);
            CapType linecaptype = info.GetValue<CapType>("linecaptype", this.linecaptype);
            JoinType linejointype = info.GetValue<JoinType>("linejointype", this.linejointype);
            DashType linedashtype = info.GetValue<DashType>("linedashtype", this.linedashtype);
            CompoundType linecompoundtype = info.TryGetValue<CompoundType>("linecompoundtype", this.linecompoundtype);

            ArrowType arrowbegintype = info.TryGetValue<ArrowType>("arrowbegintype", this.arrowbegintype);
            ArrowSize arrowbeginsize = info.TryGetValue<ArrowSize>("arrowbeginsize", this.arrowbeginsize);

            ArrowType arrowendtype = info.TryGetValue<ArrowType>("arrowendtype", this.arrowendtype);
            ArrowSize arrowendsize = info.TryGetValue<ArrowSize>("arrowendsize", this.arrowendsize);

            float lineWidthScale = info.TryGetSingle("lineWidthScale", this.lineWidthScale);
            float arrowHeadScale = info.TryGetSingle("arrowHeadScale", this.arrowHeadScale);

            // For master slides in an Other context, an incoming sentinel does not replace a
            // concrete current value. Example: current linewidth 2 and incoming 0 keep 2, while
            // incoming 5 replaces it.
            if (context.State == StreamingContextStates.Other && Appearance?.Callback is IMasterSlide)
            {
                if (linewidth == 0)
                    linewidth = this.linewidth;

                if (linecaptype == CapType.Default)
                    linecaptype = this.linecaptype;

                if (linedashtype == DashType.Custom)
                    linedashtype = this.linedashtype;

                if (linecompoundtype == CompoundType.Custom)
                    linecompoundtype = this.linecompoundtype;

                if (linejointype == JoinType.Default)
                    linejointype = this.linejointype;

                if (arrowbegintype == ArrowType.Default)
                    arrowbegintype = this.arrowbegintype;

                if (arrowbeginsize == ArrowSize.Default)
                    arrowbeginsize = this.arrowbeginsize;

                if (arrowendtype == ArrowType.Default)
                    arrowendtype = this.arrowendtype;

                if (arrowendsize == ArrowSize.Default)
                    arrowendsize = this.arrowendsize;
            }

            // Line shapes merge only the four arrow settings this way; their width, cap, join,
            // dash and compound values are taken as read.
            if (context.State == StreamingContextStates.Other && Appearance?.Callback is ILineBaseShape)
            {
                if (arrowbegintype == ArrowType.Default)
                    arrowbegintype = this.arrowbegintype;

                if (arrowbeginsize == ArrowSize.Default)
                    arrowbeginsize = this.arrowbeginsize;

                if (arrowendtype == ArrowType.Default)
                    arrowendtype = this.arrowendtype;

                if (arrowendsize == ArrowSize.Default)
                    arrowendsize = this.arrowendsize;
            }

            // All fields are committed only after both merges. The scales are assigned as read,
            // with no merge.
            this.linewidth = linewidth;
            this.linecaptype = linecaptype;
            this.linejointype = linejointype;
            this.linedashtype = linedashtype;
            this.linecompoundtype = linecompoundtype;

            this.arrowbegintype = arrowbegintype;
            this.arrowbeginsize = arrowbeginsize;

            this.arrowendtype = arrowendtype;
            this.arrowendsize = arrowendsize;

            this.lineWidthScale = lineWidthScale;
            this.arrowHeadScale = arrowHeadScale;
        }
    }
}
