/*
 * Wraps a slide, layout or master part behind one type, so callers can read common slide data,
 * timing, placeholders and the related layout and master without switching on the part kind. Each
 * constructor accepts exactly one kind and stores its per-kind number. Each property dispatches on
 * the stored part's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Slides
{
	internal class SlidelikePart
	{
		/// <summary>
		/// Any other part type gives null, so callers can probe arbitrary package parts.
		/// </summary>
		public static SlidelikePart? FromPart(OpenXmlPart part) => part switch
		{
			SlidePart slidePart => new SlidelikePart(slidePart),
			SlideLayoutPart slideLayoutPart => new SlidelikePart(slideLayoutPart),
			SlideMasterPart slideMasterPart => new SlidelikePart(slideMasterPart),

			_ => null,
		};

		#region Public properties

		public OpenXmlPart Part { get; }
		public int Number { get; }

		public bool IsSlidePart => AsSlidePart is not null;
		public bool IsSlideLayoutPart => AsSlideLayoutPart is not null;
		public bool IsSlideMasterPart => AsSlideMasterPart is not null;

		public SlidePart? AsSlidePart => Part as SlidePart;
		public SlideLayoutPart? AsSlideLayoutPart => Part as SlideLayoutPart;
		public SlideMasterPart? AsSlideMasterPart => Part as SlideMasterPart;

		/// <summary>
		/// Throws for a master, because a master has no layout above it; for a layout it returns
		/// the layout itself.
		/// </summary>
		public SlideLayoutPart AssociatedSlideLayoutPart => Part switch
		{
			SlidePart slidePart => slidePart.SlideLayoutPart!,
			SlideLayoutPart slideLayoutPart => slideLayoutPart,
			SlideMasterPart => throw new Exception("Cannot get slide layout from slide master"),

			_ => throw new Exception("Invalid SlidelikePart instance")
		};

		public SlideMasterPart AssociatedSlideMasterPart => Part switch
		{
			SlidePart slidePart => slidePart.SlideLayoutPart?.SlideMasterPart!,
			SlideLayoutPart slideLayoutPart => slideLayoutPart.SlideMasterPart!,
			SlideMasterPart slideMasterPart => slideMasterPart,

			_ => throw new Exception("Invalid SlidelikePart instance")
		};

		/// <summary>
		/// The throwing branch cannot be reached through the three constructors, which accept only
		/// these part kinds.
		/// </summary>
		public CommonSlideData? CommonSlideData => Part switch
		{
			SlidePart slidePart => slidePart.Slide.CommonSlideData,
			SlideLayoutPart slideLayoutPart => slideLayoutPart.SlideLayout.CommonSlideData,
			SlideMasterPart slideMasterPart => slideMasterPart.SlideMaster.CommonSlideData,

			_ => throw new Exception("Invalid SlidelikePart instance")
		};

		/// <summary>
		/// A master has no such attribute and counts as true, as does a slide or layout that omits
		/// it.
		/// </summary>
		public bool ShowMasterShapes => OpenXmlTypes.Nullable<bool>(Part switch
		{
			SlidePart slidePart => slidePart.Slide.ShowMasterShapes,
			SlideLayoutPart slideLayoutPart => slideLayoutPart.SlideLayout.ShowMasterShapes,

			_ => null
		}) ?? true;

		public Timing? Timing => Part switch
		{
			SlidePart slidePart => slidePart.Slide.Timing,
			SlideLayoutPart slideLayoutPart => slideLayoutPart.SlideLayout.Timing,
			SlideMasterPart slideMasterPart => slideMasterPart.SlideMaster.Timing,

			_ => throw new Exception("Invalid SlidelikePart instance")
		};

		#endregion

		#region Public methods

		public SlidelikePart(SlidePart slidePart)
		{
			Part = slidePart ?? throw new ArgumentNullException(nameof(slidePart));
			Number = slidePart.NumberFromSlidePart();
		}

		public SlidelikePart(SlideLayoutPart slideLayoutPart)
		{
			Part = slideLayoutPart ?? throw new ArgumentNullException(nameof(slideLayoutPart));
			Number = slideLayoutPart.NumberFromSlideLayoutPart();
		}

		public SlidelikePart(SlideMasterPart slideMasterPart)
		{
			Part = slideMasterPart ?? throw new ArgumentNullException(nameof(slideMasterPart));
			Number = slideMasterPart.NumberFromSlideMasterPart();
		}

		/// <summary>
		/// Builds shapelikes from the top level of the shape tree, then keeps only the
		/// placeholders, which a layout or master typically supplies to the slides based on it.
		/// </summary>
		public IEnumerable<Shapelike> PlaceholderShapelikes() => Shapelike
			.FromChildren(Part, null, CommonSlideData?.ShapeTree)
			.Where(shapelike => shapelike.IsPlaceholder);

		#endregion
	}
}
