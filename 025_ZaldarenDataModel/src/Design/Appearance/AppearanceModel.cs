/*
 * Holds the fill, line and effect settings of a design element as child models plus enum and GUID
 * attributes, and keeps the FillType and LineType attributes in step with which fill and line
 * children exist. Before writing, CreateXElement adds any missing child that FillType or LineType
 * calls for. CanAddChildContent then keeps, for file writers, only the fill and line children that
 * match those types, and CanAddAttribute leaves FillType and LineType out of files. Because those
 * two attributes are absent from files, ReadXElement infers them again from the children present,
 * so a save and load round trip depends on both sides agreeing on which child marks which type.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Appearance.Solid;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Validation;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance
{
	[ChildElementInfo(typeof (MarginsModel))]
	[ChildElementInfo(typeof (NoFillModel))]
	[ChildElementInfo(typeof (SolidFillModel))]
	[ChildElementInfo(typeof (Gradient.GradientFillModel))]
	[ChildElementInfo(typeof(PictureFill.PictureFillModel))]
	[ChildElementInfo(typeof(PatternFill.PatternFillModel))]
	[ChildElementInfo(typeof(SlideFillModel))]
	[ChildElementInfo(typeof(NoLineModel))]
	[ChildElementInfo(typeof(SolidLineModel))]
	[ChildElementInfo(typeof(Gradient.GradientLineModel))]
	[ChildElementInfo(typeof(LineStyle.LineStyleModel))]
	[ChildElementInfo(typeof(Shadow.ShadowModel))]
	[ChildElementInfo(typeof(Format3D.Format3DModel))]
	[ChildElementInfo(typeof(Rotation3DModel))]
	[ChildElementInfo(typeof(ReflectionModel))]
	[ChildElementInfo(typeof(GlowModel))]
	[ChildElementInfo(typeof(SoftEdgeModel))]
	[ChildElementInfo(typeof(Gradient.GradientOverlayModel))]
	[ChildElementInfo(typeof(InnerStrokeModel))]
	[ChildElementInfo(typeof(ForeColorModel))]
	[ChildElementInfo(typeof(DefaultFontModel))]
	public abstract class AppearanceModel : ModelCompositeElement
	{
		#region Defaults
		/// <summary>
		/// Starting values for the attributes and child models; CanAddAttribute compares
		/// QuickStyleGuid, BackgroundStyleGuid and PenAlignment against these to decide whether to
		/// write them.
		/// </summary>
		public static class Defaults
		{
			public const PenAlignment PenAlignment = System.Drawing.Drawing2D.PenAlignment.Left;
			public const BoolState Shine = BoolState.Indeterminate;
			public static readonly Guid QuickStyleGuid = Guid.Empty;
			public static readonly Guid BackgroundStyleGuid = Guid.Empty;
			public static readonly ThemeColorScheme ColorSchemeOverride = ThemeColorScheme.Default;

			public static class Gradient
			{
				public const GradientType Type = GradientType.Default;
				public const GradientStyle Style = GradientStyle.Default;
				public const BoolState RotateWithShape = BoolState.Indeterminate;

				public static readonly PointF CenterPoint = new PointF(-1f, -1f);
				public static readonly Rectangle FillToRect = Rectangle.Empty;
				public const float Angle = float.MaxValue;
			}

			public static class Glow
			{
				public const GlowType Type = GlowType.Default;
				public const int Spread = 0;
			}

			public static class InnerStroke
			{
				public const BoolState Value = BoolState.Indeterminate;
				public const int Width = 0;
			}

			public static class Reflection
			{
				public const ReflectionType Type = ReflectionType.Default;
			}

			public static class Shadow
			{
				public const ShadowPreset Preset = ShadowPreset.Custom;
				public const ShadowPreset PresetMode = ShadowPreset.Custom;

				public const float Size = float.MinValue;
				public const float Blur = float.MinValue;
				public const float Angle = float.MinValue;
				public const float Distance = float.MinValue;
			}

			public static class SoftEdge
			{
				public const SoftEdgeType Type = SoftEdgeType.Default;
				public const int Spread = 0;
			}

			public static class GradientOverlay
			{
				public const FillType FillType = FillType.Default;
				public const BlendMode BlendMode = BlendMode.Default;
				public const float Alpha = -1f;
				public const float Scale = -1f;
				public const BoolState Reverse = BoolState.Indeterminate;
				public const int AdjustY = int.MinValue;
			}

			public static class DefaultFont
			{
				public const string Name = "";
				public const float Size = 0f;
				public const FontStyle Style = (FontStyle)(-1);
				public const CapitalizationType CapitalizationType = CapitalizationType.NotSet;
			}
		}
		#endregion

		protected AppearanceModel() { }
		protected AppearanceModel(XElement element) : base(element) { }

		/// <exclude />
		[NotRequired]
		public MarginsModel Margins
		{
			get { return GetElement<MarginsModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public NoFillModel NoFill
		{
			// Fill and line getters use FindElement, and CreateXElement and ReadXElement test its
			// result against null to tell whether that kind of fill or line is present.
			get { return FindElement<NoFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public SolidFillModel SolidFill
		{
			get { return FindElement<SolidFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public Gradient.GradientFillModel GradientFill
		{
			get { return FindElement<Gradient.GradientFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public PictureFill.PictureFillModel PictureFill
		{
			get { return FindElement<PictureFill.PictureFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public PatternFill.PatternFillModel PatternFill
		{
			get { return FindElement<PatternFill.PatternFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public SlideFillModel SlideFill
		{
			get { return FindElement<SlideFillModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public NoLineModel NoLine
		{
			get { return FindElement<NoLineModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public SolidLineModel SolidLine
		{
			get { return FindElement<SolidLineModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public Gradient.GradientLineModel GradientLine
		{
			get { return FindElement<Gradient.GradientLineModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public LineStyle.LineStyleModel LineStyle
		{
			get { return GetElement<LineStyle.LineStyleModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public Shadow.ShadowModel Shadow
		{
			get { return GetElement<Shadow.ShadowModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired, ExplicitCopy]
		public Format3D.Format3DModel Format3D
		{
			get { return FindElement<Format3D.Format3DModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public Rotation3DModel Rotation3D
		{
			get { return GetElement<Rotation3DModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired, Validate("ShouldSerializeReflection")]
		public ReflectionModel Reflection
		{
			get { return GetElement<ReflectionModel>(); }
			set { SetElement(value); }
		}

		/// <summary>
		/// Named by the Validate attribute on Reflection. Returns false when there is no
		/// ReflectionModel child or its type is None, the same test CanAddChildContent applies
		/// before writing that child.
		/// </summary>
		private bool ShouldSerializeReflection()
		{
			var m = FindElement<ReflectionModel>();
			if (m == null)
				return false;
			return (ReflectionType)m.Type != ReflectionType.None;
		}

		/// <exclude />
		[NotRequired]
		public GlowModel Glow
		{
			get { return GetElement<GlowModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public SoftEdgeModel SoftEdge
		{
			get { return GetElement<SoftEdgeModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		public Gradient.GradientOverlayModel GradientOverlayFill
		{
			// Unlike the other children, CanAddChildContent writes this one whenever it is
			// present, and CreateXElement creates it for every line type its switch accepts.
			get { return GetElement<Gradient.GradientOverlayModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public InnerStrokeModel InnerStroke
		{
			get { return GetElement<InnerStrokeModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public ForeColorModel ForeColor
		{
			get { return GetElement<ForeColorModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[NotRequired]
		public DefaultFontModel DefaultFont
		{
			get { return GetElement<DefaultFontModel>(); }
			set { SetElement(value); }
		}

		/// <exclude />
		[Schema(SchemaNameConstants.FillType)]
		public EnumValue<FillType> FillType { get; set; } = Enums.FillType.Default;

		/// <exclude />
		[Schema(SchemaNameConstants.LineType)]
		public EnumValue<LineType> LineType { get; set; } = Enums.LineType.Default;

		/// <exclude />
		[Schema("clrSchmOvr")]
		public EnumValue<ThemeColorScheme> ColorSchemeOverride { get; set; } = Defaults.ColorSchemeOverride;

		/// <exclude />
		[Schema("shine")]
		public EnumValue<BoolState> HasShine { get; set; } = Enums.BoolState.Indeterminate;

		/// <exclude />
		[Schema("qsG"), NotRequired]
		public GuidValue QuickStyleGuid { get; set; } = Defaults.QuickStyleGuid;

		/// <exclude />
		[Schema("bsG"), NotRequired]
		public GuidValue BackgroundStyleGuid { get; set; } = Defaults.BackgroundStyleGuid;

		/// <exclude />
		[Schema("penAlign")]
		public EnumValue<PenAlignment> PenAlignment { get; set; } = System.Drawing.Drawing2D.PenAlignment.Left;

		/// <summary>
		/// Decides per attribute, by property name, whether it is written. FillType and LineType go
		/// only to writers that are not writing to a file. The GUIDs, PenAlignment, HasShine and
		/// ColorSchemeOverride are written only when they differ from their defaults, so
		/// PenAlignment Left, for example, is omitted. Any other name falls to the base rule.
		/// </summary>
		internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
		{
			switch (attr.Property.PropertyName)
			{
				case "FillType": return !writer.IsWritingToFile();
				case "LineType": return !writer.IsWritingToFile();
				case "QuickStyleGuid": return QuickStyleGuid.Value != Defaults.QuickStyleGuid;
				case "BackgroundStyleGuid": return BackgroundStyleGuid.Value != Defaults.BackgroundStyleGuid;
				case "PenAlignment": return PenAlignment.Value != Defaults.PenAlignment;
				case "HasShine": return HasShine.Value != Enums.BoolState.Indeterminate;
				case "ColorSchemeOverride": return ColorSchemeOverride.Value != ThemeColorScheme.Default;
				default: return base.CanAddAttribute(attr, writer);
			}
		}

		/// <exclude />
		protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
		{
			// Writer kind, fill type and line type are read once, so every case below tests the
			// same values.
			var isFileWriter = writer.IsWritingToFile();
			var fillType = FillType.Value;
			var lineType = LineType.Value;

			// Effect children are kept only when they carry a setting: Margins and ForeColor when
			// not empty, Reflection, Glow and SoftEdge when their type is not None, and
			// InnerStroke only when exactly True.
			switch (childElement)
			{
				case MarginsModel margins:
					return !margins.IsEmpty;
				case ReflectionModel reflection:
					return reflection.Type.Value != ReflectionType.None;
				case GlowModel glow:
					return glow.Type.Value != GlowType.None;
				case SoftEdgeModel softEdge:
					return softEdge.Type.Value != SoftEdgeType.None;
				case ForeColorModel color:
					return !color.IsEmpty;
				case InnerStrokeModel innerStroke:
					return innerStroke.Value == BoolState.True;
				case Gradient.GradientOverlayModel _:
					return true;
				// With a file writer a fill or line child is written only if it matches the
				// current type; other writers get all of them. SolidFill also passes for Pattern,
				// since CreateXElement ensures SolidFill alongside PatternFill for that type.
				case SolidFillModel _:
					return !isFileWriter || (fillType == Enums.FillType.Solid || fillType == Enums.FillType.Pattern);
				case Gradient.GradientFillModel _:
					return !isFileWriter || fillType == Enums.FillType.Gradient;
				case PatternFill.PatternFillModel _:
					return !isFileWriter || fillType == Enums.FillType.Pattern;
				case PictureFill.PictureFillModel _:
					// PictureFill is also held back when the composite two parents above
					// PictureFill has a PictureFormatModel child. If PictureFill has no parent, or
					// that ancestor is not a composite, the lookup yields null and only the type
					// check applies.
					return
						(!isFileWriter || fillType == Enums.FillType.Picture) &&
						(
						  PictureFill.Parent?.Parent as ModelCompositeElement
						)?.FindElement<PictureFormatModel>() == null;
				case SlideFillModel _:
					return !isFileWriter || fillType == Enums.FillType.Slide;
				case NoFillModel _:
					return !isFileWriter || fillType == Enums.FillType.None;
				case NoLineModel _:
					return !isFileWriter || lineType == Enums.LineType.None;
				case SolidLineModel _:
					return !isFileWriter || lineType == Enums.LineType.Solid;
				case Gradient.GradientLineModel _:
					return !isFileWriter || lineType == Enums.LineType.Gradient;
				default:
					return base.CanAddChildContent(childElement, writer);
			}
		}

		/// <inheritdoc />
		public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
		{
			// Makes sure the child for the current fill type exists before the base class
			// serializes the children. Each case creates its child only when it is missing, so
			// existing settings are kept, and then jumps to the Default case, which just breaks.
			// For Pattern both SolidFill and PatternFill are ensured. Indeterminate and Default
			// add nothing, and any other value throws NotImplementedException.
			switch (FillType.Value)
			{
				case Enums.FillType.None:
					if (NoFill == null)
						NoFill = new NoFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;
				case Enums.FillType.Solid:
					if (SolidFill == null)
						SolidFill = new SolidFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;
				case Enums.FillType.Gradient:
					if (GradientFill == null)
						GradientFill = new Gradient.GradientFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;
				case Enums.FillType.Pattern:
					if (SolidFill == null)
						SolidFill = new SolidFillModel();
					if (PatternFill == null)
						PatternFill = new PatternFill.PatternFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;
				case Enums.FillType.Picture:
					if (PictureFill == null)
						PictureFill = new PictureFill.PictureFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;
				case Enums.FillType.Slide:
					if (SlideFill == null)
						SlideFill = new SlideFillModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.FillType.Default;

				case Enums.FillType.Indeterminate:
				case Enums.FillType.Default:
					break;
				default: throw new NotImplementedException();
			}

			// Same pattern for the line type, except that Default, and every case that jumps to
			// it, also ensures a GradientOverlayFill child exists; a line type not listed here
			// throws.
			switch (LineType.Value)
			{
				case Enums.LineType.None:
					if (NoLine == null)
						NoLine = new NoLineModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.LineType.Default;
				case Enums.LineType.Solid:
					if (SolidLine == null)
						SolidLine = new SolidLineModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.LineType.Default;
				case Enums.LineType.Gradient:
					if (GradientLine == null)
						GradientLine = new Gradient.GradientLineModel();
					// ReSharper disable once FallthroughInSwitchStatement
					goto case Enums.LineType.Default;
				case Enums.LineType.Default:
					if (GradientOverlayFill == null)
						GradientOverlayFill = new Gradient.GradientOverlayModel();
					break;
				default: throw new NotImplementedException();
			}

			// Serialization itself is left to the base class, which now sees the children ensured
			// above.
			return base.CreateXElement(writer);
		}

		/// <inheritdoc />
		protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
		{
			// Infers the fill type from which fill child exists, in a fixed priority. PatternFill
			// is tested before SolidFill because a pattern fill is written with both children: an
			// element holding solidFill and patternFill reads back as Pattern, while one holding
			// only solidFill reads back as Solid. PictureFill counts only when this model's parent
			// has no PictureFormatModel child. With no fill child the result is Default.
			FillType GetFillTypeFromModel()
			{
				if (NoFill != null) return Enums.FillType.None;
				if (PatternFill != null) return Enums.FillType.Pattern;
				if (SolidFill != null) return Enums.FillType.Solid;
				if (GradientFill != null) return Enums.FillType.Gradient;
				if (PictureFill != null && (Parent as ModelCompositeElement)?.FindElement<PictureFormatModel>() == null) return Enums.FillType.Picture;
				if (SlideFill != null) return Enums.FillType.Slide;
				return Enums.FillType.Default;
			}

			// Infers the line type from the first line child found, in the order None, Solid,
			// Gradient, or Default when none exists.
			LineType GetLineTypeFromModel()
			{
				if (NoLine != null) return Enums.LineType.None;
				if (SolidLine != null) return Enums.LineType.Solid;
				if (GradientLine != null) return Enums.LineType.Gradient;
				return Enums.LineType.Default;
			}

			// Inference runs after base.ReadXElement, so the child lookups see what that call
			// loaded.
			base.ReadXElement(element, context);

			// Only a missing attribute triggers inference; an explicit fillType or lineType
			// attribute, as written by non-file writers, is kept even if the children disagree.
			if (element.Attribute(SchemaNameConstants.FillType) == null)
				FillType = GetFillTypeFromModel();

			if (element.Attribute(SchemaNameConstants.LineType) == null)
				LineType = GetLineTypeFromModel();
		}

		/// <summary>
		/// Names of the <b>XML attributes</b> of the root element.
		/// </summary>
		public static class SchemaNameConstants
		{
			/// <summary>
			/// ReadXElement checks the element for these names to decide whether to infer FillType
			/// and LineType from the children.
			/// </summary>
			public const string FillType = "fillType";
			public const string LineType = "lineType";
		}
	}
}
