/*
 * Links a source slide, layout or master part to the storyline slide created from it and records
 * any slides that replace that storyline slide. The static helper finds the entry by storyline
 * slide Guid and appends the replacements, and FinalStorylineSlide then reports the first
 * replacement in place of the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Import.PowerPoint.Slides
{
	internal class SourceSlide
	{
		/// <summary>
		/// Only the first entry whose original Guid matches is updated. If none matches, including
		/// entries with no original, a failed assertion is logged.
		/// </summary>
		public static void ReplaceStorylineSlide(List<SourceSlide> sourceSlides, ISlide originalStorylineSlide, List<ISlide> replacingStorylineSlides)
		{
			foreach (var sourceSlide in sourceSlides)
			{
				if (sourceSlide.OriginalStorylineSlide?.Guid == originalStorylineSlide.Guid)
				{
					sourceSlide.ReplaceStorylineSlide(replacingStorylineSlides);
					return;
				}
			}

			PowerPointImportLog.AssertFail("No matching original slide");
		}

		#region Public properties

		public SlidelikePart SlidelikePart { get; }
		public ISlide? OriginalStorylineSlide { get; }
		public IReadOnlyList<ISlide> ReplacingStorylineSlides => replacingStorylineSlidesBase;

		/// <summary>
		/// With no replacements this is the original, which may be null.
		/// </summary>
		public ISlide? FinalStorylineSlide => ReplacingStorylineSlides.Any() ? ReplacingStorylineSlides[0] : OriginalStorylineSlide;

		#endregion

		#region Private members

		private readonly List<ISlide> replacingStorylineSlidesBase = new List<ISlide>();

		private void ReplaceStorylineSlide(List<ISlide> storylineSlides)
		{
			if (storylineSlides is null || storylineSlides.Count < 1)
			{
				throw new Exception("No replacing slides specified");
			}

			// Replacements are appended, so a second call adds to the earlier ones instead of
			// overwriting them.
			replacingStorylineSlidesBase.AddRange(storylineSlides);
		}

		#endregion

		#region Public methods

		public SourceSlide(SlidelikePart slidelikePart, ISlide? storylineSlide)
		{
			SlidelikePart = slidelikePart ?? throw new ArgumentNullException(nameof(slidelikePart));
			OriginalStorylineSlide = storylineSlide;
		}

		#endregion
	}
}
