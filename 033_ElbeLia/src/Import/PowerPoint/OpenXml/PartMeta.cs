/*
 * Maps each slide, slide layout and slide master part of an opened presentation to the numeric id
 * from its id list entry and its 1-based position in that list, keyed by the part's URI string.
 * The constructor fills a single dictionary in three passes: slides, then the layouts of every
 * master, then the masters. After that, PartMeta only reads the dictionary. An entry whose id,
 * relationship id or target part cannot be resolved is logged through
 * PowerPointImportLog.AssertFail and skipped, and it takes no number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.OpenXml;

// Holds id and part number
public readonly record struct PartMeta(long Id, int Number);

// Builds and exposes PartMeta
internal class PartMetaLookup {
	/// <summary>
	/// Keyed by Uri.ToString() of the part, so lookups must use the same string form;
	/// Dictionary.Add throws if a URI is stored twice.
	/// </summary>
	private readonly Dictionary<string, PartMeta> partMetasByUri = [];

	public PartMetaLookup(PresentationDocument presentationDocument) {
		StoreSlideMetas(presentationDocument);
		StoreSlideLayoutMetas(presentationDocument);
		StoreSlideMasterMetas(presentationDocument);
	}

	/// <summary>
	/// Returns null both for a null part and for a part the constructor never registered, such as a
	/// part type other than slide, layout or master; only the second case logs a failure.
	/// </summary>
	public PartMeta? PartMeta(OpenXmlPart? part) {
		if (part is null) {
			return null;
		}

		if (!partMetasByUri.TryGetValue(part.Uri.ToString(), out PartMeta partMeta)) {
			PowerPointImportLog.AssertFail("Cannot get part metadata");
			return null;
		}

		return partMeta;
	}

	private void StoreSlideMetas(PresentationDocument presentationDocument) {
		IEnumerable<SlideId>? slideIds = presentationDocument.PresentationPart?.Presentation.SlideIdList?.Elements<SlideId>();
		if (slideIds is null) {
			PowerPointImportLog.AssertFail("Cannot get SlideId instances");
			return;
		}

		// Numbers follow list order, not the id value: ids 256, 260, 257 get numbers 1, 2, 3. A
		// skipped entry leaves no gap, so the next valid slide takes its number.
		int slideNumber = 1;
		foreach (SlideId slideId in slideIds) {
			uint? slideIdInt = slideId.Id.Nullable();
			string? relationshipId = slideId.RelationshipId.Nullable();
			if (slideIdInt is null || relationshipId is null) {
				PowerPointImportLog.AssertFail("Cannot get Id or RelationshipId");
				continue;
			}
			// The relationship id is resolved against the presentation part, and a target of any
			// other part type is skipped.
			if (presentationDocument.PresentationPart?.GetPartById(relationshipId) is not SlidePart slidePart) {
				PowerPointImportLog.AssertFail("Cannot get SlidePart");
				continue;
			}

			PartMeta partMeta = new PartMeta(slideIdInt.Value, slideNumber);
			partMetasByUri.Add(slidePart.Uri.ToString(), partMeta);
			slideNumber++;
		}
	}

	private void StoreSlideLayoutMetas(PresentationDocument presentationDocument) {
		IEnumerable<SlideMaster?>? slideMasters = presentationDocument.PresentationPart?.SlideMasterParts.Select(part => part.SlideMaster);
		if (slideMasters is null) {
			PowerPointImportLog.AssertFail("Cannot get slide masters");
			return;
		}

		foreach (SlideMaster? slideMaster in slideMasters) {
			StoreSlideLayoutMeta(slideMaster);
		}
	}

	private void StoreSlideLayoutMeta(SlideMaster slideMaster) {
		IEnumerable<SlideLayoutId>? slideLayoutIds = slideMaster.SlideLayoutIdList?.Elements<SlideLayoutId>();
		if (slideLayoutIds is null) {
			PowerPointImportLog.AssertFail("Cannot get SlideLayoutId instances");
			return;
		}

		// Numbering restarts at 1 for each master, so layouts under different masters can share a
		// number while their URIs stay distinct.
		int slideLayoutNumber = 1;
		foreach (SlideLayoutId slideLayoutId in slideLayoutIds) {
			uint? slideLayoutIdInt = slideLayoutId.Id.Nullable();
			string? relationshipId = slideLayoutId.RelationshipId.Nullable();
			if (slideLayoutIdInt is null || relationshipId is null) {
				PowerPointImportLog.AssertFail("Cannot get Id or RelationshipId");
				continue;
			}
			// Layout relationships are looked up on the master's own part, not on the presentation
			// part.
			if (slideMaster.SlideMasterPart?.GetPartById(relationshipId) is not SlideLayoutPart slideLayoutPart) {
				PowerPointImportLog.AssertFail("Cannot get SlideLayoutPart");
				continue;
			}

			PartMeta partMeta = new PartMeta(slideLayoutIdInt.Value, slideLayoutNumber);
			partMetasByUri.Add(slideLayoutPart.Uri.ToString(), partMeta);
			slideLayoutNumber++;
		}
	}

	private void StoreSlideMasterMetas(PresentationDocument presentationDocument) {
		IEnumerable<SlideMasterId>? slideMasterIds = presentationDocument.PresentationPart?.Presentation.SlideMasterIdList?.Elements<SlideMasterId>();
		if (slideMasterIds is null) {
			PowerPointImportLog.AssertFail("Cannot get SlideMasterId instances");
			return;
		}

		int slideMasterNumber = 1;
		foreach (SlideMasterId slideMasterId in slideMasterIds) {
			uint? slideMasterIdInt = slideMasterId.Id.Nullable();
			string? relationshipId = slideMasterId.RelationshipId.Nullable();
			if (slideMasterIdInt is null || relationshipId is null) {
				PowerPointImportLog.AssertFail("Cannot get Id or RelationshipId");
				continue;
			}
			if (presentationDocument.PresentationPart?.GetPartById(relationshipId) is not SlideMasterPart slideMasterPart) {
				PowerPointImportLog.AssertFail("Cannot get SlideMasterPart");
				continue;
			}

			PartMeta partMeta = new PartMeta(slideMasterIdInt.Value, slideMasterNumber);
			partMetasByUri.Add(slideMasterPart.Uri.ToString(), partMeta);
			slideMasterNumber++;
		}
	}
}
