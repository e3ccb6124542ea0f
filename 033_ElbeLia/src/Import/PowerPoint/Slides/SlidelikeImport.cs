/*
 * Builds an importer-side snapshot of one slide, layout or master part: identity, visibility and
 * navigation flags from its tags, its title, theme and layout numbers, color scheme, color map and
 * background fill. The constructor does all the work once, reading tags first because the usage
 * tag decides both the placeholder flags and whether a background fill is read. Color maps are
 * resolved by walking up the slide, layout and master chain. The title helpers are static, so
 * other code can read a slide title without building a full import.
 */
using System;
using System.Linq;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Themes;
using ElbeLia.Properties;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Slides
{
	internal sealed class SlidelikeImport
	{
		#region Public properties

		public long Id { get; }
		public int Number { get; }
		public bool IsQuizPlaceholder { get; }
		public bool IsInterractionPlaceholder { get; }
		public bool Hidden { get; }
		public bool TocHidden { get; }
		public int TocLevel { get; }
		public int SlideThemeNumber { get; }
		public int SlideLayoutNumber { get; }
		public string Title { get; }
		public FillImport? BackgroundFillImport { get; }
		public ThemelikeFillReference? BackgroundThemelikeFillReference { get; }
		public ColorSchemeImport? ColorSchemeImport { get; }
		public ColorMapImport? ColorMapImport { get; }

		#endregion

		public SlidelikeImport(SlidelikePart slidelikePart, PartMeta partMeta, PartMetaLookup partMetaLookup, MediaStore mediaStore)
		{
			var tags = new Tags(slidelikePart);

			Id = partMeta.Id;
			Number = partMeta.Number;

			// The same usage tag is compared again below to decide whether to read the background
			// fill.
			var usageTag = tags.TrimmedUpperString("OVERRIDE");

			IsQuizPlaceholder = usageTag == "QUIZMAKER_QUIZ_SLIDE";
			IsInterractionPlaceholder = usageTag == "ENGAGE_INTERACTION_SLIDE";

			// Only slides carry a Show attribute, and only an explicit false hides the slide: a
			// missing attribute, a layout or a master all yield false.
			Hidden = (slidelikePart.AsSlidePart is { } showSlidePart ? OpenXmlTypes.Nullable<bool>(showSlidePart.Slide.Show) : null) == false;
			// A missing or unreadable tag leaves the slide visible in the table of contents.
			TocHidden = tags.NumberBool("ZALDAREN_HIDE_SLIDE") ?? default(bool);
			TocLevel = tags.Int("ZALDAREN_NAV_LEVEL") ?? 1;

			// Every space becomes a non-breaking-space entity, so "Intro to A" becomes
			// "Intro&#160;to&#160;A". Layouts and masters get an empty title, never null.
			Title = SlideTitle(slidelikePart.AsSlidePart, partMeta, tags, true)?.Replace(" ", "&#160;") ?? string.Empty;
			// Falls back to 0 for layouts and masters, or when any link from slide to theme is
			// missing.
			SlideThemeNumber = slidelikePart.AsSlidePart?.SlideLayoutPart?.SlideMasterPart?.ThemePart is { } themePart ? themePart.NumberFromThemePart() : 0;
			// Falls back to 0 when the lookup yields no meta, for example for a part that is not a
			// slide.
			SlideLayoutNumber = partMetaLookup.PartMeta(slidelikePart.AsSlidePart?.SlideLayoutPart)?.Number ?? 0;

			var themelikepPart = ThemelikePart.FromSlidelikePart(slidelikePart);
			if (themelikepPart?.ColorScheme is not null)
			{
				ColorSchemeImport = new ColorSchemeImport(themelikepPart.ColorScheme);
			}
			ColorMapImport = InheritedColorMapImport(slidelikePart);

			// Get background
			var shouldGetBackground = usageTag is not ("QUIZMAKER_QUIZ_SLIDE" or "ENGAGE_INTERACTION_SLIDE");

			var slideThemelikepPartBackgroundStyleReference = SlideContext
				.FromSlidelikePart(slidelikePart)
				.FirstCommonSlideDataWithBackground?
				.Background?
				.BackgroundStyleReference;

			// The style reference comes from the first part in the inheritance chain that has a
			// background, and it is read even for placeholder slides.
			BackgroundThemelikeFillReference = ThemelikeFillReference.FromBackgroundStyleReference(slideThemelikepPartBackgroundStyleReference!);

			// Only this part's own background properties are read; inherited backgrounds are
			// covered by the style reference above.
			var slideBackgroundProperties = slidelikePart.CommonSlideData?.Background?.BackgroundProperties;
			if(shouldGetBackground && slideBackgroundProperties is not null)
			{
				BackgroundFillImport = FillImport.FromAnyChild(mediaStore, slidelikePart.Part, slideBackgroundProperties);
			}
		}

		/// <summary>
		/// Resolves the effective color map by inheritance. For a slide, its own override wins,
		/// then its layout's override, then the master's map. For a layout, its override wins, then
		/// its master's map. For a master, only its own map is used. If nothing is found along the
		/// chain, the code logs a failed assertion and returns null.
		/// </summary>
		private static ColorMapImport? InheritedColorMapImport(SlidelikePart slidelikePart)
		{
			if (slidelikePart.AsSlidePart is { } slidePart)
			{
				var slideOverrideColorMapping = slidePart.Slide.ColorMapOverride?.OverrideColorMapping;
				if (slideOverrideColorMapping is null)
				{
					slideOverrideColorMapping = slidePart.SlideLayoutPart?.SlideLayout.ColorMapOverride?.OverrideColorMapping;
				}
				if (slideOverrideColorMapping is not null)
				{
					return new ColorMapImport(slideOverrideColorMapping);
				}

				var colorMap = slidePart.SlideLayoutPart?.SlideMasterPart?.SlideMaster.ColorMap;
				if (colorMap is not null)
				{
					return new ColorMapImport(colorMap);
				}
			}

			if (slidelikePart.AsSlideLayoutPart is { } slideLayoutPart)
			{
				var layoutOverrideColorMapping = slideLayoutPart.SlideLayout.ColorMapOverride?.OverrideColorMapping;
				if (layoutOverrideColorMapping is not null)
				{
					return new ColorMapImport(layoutOverrideColorMapping);
				}

				var colorMap = slideLayoutPart.SlideMasterPart?.SlideMaster.ColorMap;
				if (colorMap is not null)
				{
					return new ColorMapImport(colorMap);
				}
			}

			if (slidelikePart.AsSlideMasterPart is { } slideMasterPart)
			{
				var colorMap = slideMasterPart.SlideMaster.ColorMap;
				if (colorMap is not null)
				{
					return new ColorMapImport(colorMap);
				}
			}

			PowerPointImportLog.AssertFail("Invalid SlidelikePart instance");
			return null;
		}

		#region Title

		/// <summary>
		/// Returns null for layouts and masters. A title tag wins unless it is empty or equals the
		/// default text, such as the formatted "slide with number" string for slide 3. Otherwise
		/// the title comes from the title placeholder shape. The default text is passed there only
		/// when useDefault is set, and the result is trimmed.
		/// </summary>
		public static string? SlideTitle(SlidePart? slidePart, PartMeta partMeta, Tags tags, bool useDefault)
		{
			if (slidePart is null)
			{
				return null;
			}

			string? title;

			// Title from tag
			var zaldarenTitleTag = tags.String("ZALDAREN_TITLE_TAG");
			var defaultTitleWithNumber = string.Format(Resources.SlideWithNumber, partMeta.Number);
			if (!string.IsNullOrEmpty(zaldarenTitleTag) && zaldarenTitleTag != defaultTitleWithNumber)
			{
				title = zaldarenTitleTag;
			}
			else
			{
				title = SlideTitleFromShape(slidePart.Slide, useDefault ? defaultTitleWithNumber : null);
			}

			return title?.Trim();
		}

		/// <summary>
		/// Only direct children of the shape tree are scanned, so a title inside a group is not
		/// found. The first Title or CenteredTitle placeholder decides the result, even when it
		/// yields only the default.
		/// </summary>
		private static string? SlideTitleFromShape(Slide slide, string? defaultTitle)
		{
			if (slide.CommonSlideData?.ShapeTree?.Elements<DocumentFormat.OpenXml.Presentation.Shape>() is not { } shapes)
			{
				PowerPointImportLog.AssertFail("Cannot get shapes");
				return defaultTitle;
			}

			foreach (var shape in shapes)
			{
				var placeholderShape = shape.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
				var placeholderType = placeholderShape is null ? null : OpenXmlTypes.Nullable<PlaceholderValues>(placeholderShape.Type);
				if (placeholderType == PlaceholderValues.Title || placeholderType == PlaceholderValues.CenteredTitle)
				{
					var paragraph = shape.TextBody?.Descendants<Paragraph>().FirstOrDefault();
					if (paragraph is null)
					{
						return defaultTitle;
					}

					var result = string.Empty;
					// Text runs are joined until the first line break that follows some text. Runs
					// "Q1", a break, then "Plan" give "Q1", while a break before any text is
					// skipped.
					foreach (var oxmlElement in paragraph.Descendants())
					{
						if (!string.IsNullOrEmpty(result) && oxmlElement is DocumentFormat.OpenXml.Drawing.Break)
						{
							break;
						}

						if (oxmlElement is DocumentFormat.OpenXml.Drawing.Text textElement)
						{
							result += textElement.Text;
						}
					}

					// Everything after the first vertical tab is dropped and the entity "&#11;"
					// marks the cut, so "A\vB" becomes "A&#11;".
					if (result.Contains('\u000B'))
					{
						result = result.Substring(0, result.IndexOf('\u000B')) + "&#11;";
					}

					return string.IsNullOrEmpty(result) ? defaultTitle : result;
				}
			}

			return defaultTitle;
		}

		#endregion
	}
}
