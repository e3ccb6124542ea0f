/*
 * Helpers for walking an Open XML PresentationDocument: they find child parts by URI, read the
 * number at the end of theme, slide master, slide layout and slide part URIs, and list slides,
 * layouts, masters and themes. The number readers act as sort keys in SlideMasterPartsFromTheme
 * and ThemeParts, so a URI that does not fit the expected pattern throws while the sequence is
 * being enumerated. Enumerators that follow relationship ids log ids they cannot resolve through
 * PowerPointImportLog.AssertFail instead of throwing. ElementMetasOfType collects elements of one
 * type from masters, layouts, slides and notes, pairing each with a part.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    static class OpenXmlHelper
    {
        /// <summary>
        /// Searches only the direct child parts and compares whole URI strings, so uriText must
        /// match exactly, as in "/ppt/slides/slide3.xml"; returns null when no child matches.
        /// </summary>
        public static OpenXmlPart PartByUri(this OpenXmlPart parentPart, string uriText) =>
            parentPart.Parts.Select(part => part.OpenXmlPart).FirstOrDefault(part => part.Uri.ToString() == uriText);

        /// <summary>
        /// Reads the digits after "theme" in the part URI, so "/ppt/theme/theme2.xml" gives 2; a
        /// null part or URI throws instead of returning a default.
        /// </summary>
        public static int NumberFromThemePart(this ThemePart themePart)
        {
            var themeUri = themePart?.Uri;
            if (themeUri is null)
                throw new Exception("Cannot get theme URI");
            // The pattern is not anchored and is case-sensitive; the first match in the URI string
            // is used.
            var themeMatch = Regex.Match(themeUri.ToString(), @"theme(\d+)\.xml");
            if (!themeMatch.Success)
                throw new Exception("Cannot match theme number");
            // Parsing fails only when the digits overflow int, for example a number above
            // 2147483647.
            if (!int.TryParse(themeMatch.Groups[1].Value, out var number))
                throw new Exception("Cannot parse theme number");
            return number;
        }

        /// <summary>
        /// Same steps as NumberFromThemePart, so "/ppt/slideMasters/slideMaster1.xml" gives 1.
        /// </summary>
        public static int NumberFromSlideMasterPart(this SlideMasterPart slideMasterPart)
        {
            var slideMasterUri = slideMasterPart?.Uri;
            if (slideMasterUri is null)
                throw new Exception("Cannot get slide master URI");
            var slideMasterMatch = Regex.Match(slideMasterUri.ToString(), @"slideMaster(\d+)\.xml");
            if (!slideMasterMatch.Success)
                throw new Exception("Cannot match slide master number");
            if (!int.TryParse(slideMasterMatch.Groups[1].Value, out var number))
                throw new Exception("Cannot parse slide master number");
            return number;
        }

        /// <summary>
        /// Same steps, so "/ppt/slideLayouts/slideLayout4.xml" gives 4.
        /// </summary>
        public static int NumberFromSlideLayoutPart(this SlideLayoutPart slideLayoutPart)
        {
            var slideLayoutUri = slideLayoutPart?.Uri;
            if (slideLayoutUri is null)
                throw new Exception("Cannot get slide layout URI");
            var slideLayoutMatch = Regex.Match(slideLayoutUri.ToString(), @"slideLayout(\d+)\.xml");
            if (!slideLayoutMatch.Success)
                throw new Exception("Cannot match slide layout number");
            if (!int.TryParse(slideLayoutMatch.Groups[1].Value, out var number))
                throw new Exception("Cannot parse slide layout number");
            return number;
        }

        /// <summary>
        /// Same steps, so "/ppt/slides/slide7.xml" gives 7.
        /// </summary>
        public static int NumberFromSlidePart(this SlidePart slidePart)
        {
            var slideUri = slidePart?.Uri;
            if (slideUri is null)
                throw new Exception("Cannot get slide part URI");
            var slideMatch = Regex.Match(slideUri.ToString(), @"slide(\d+)\.xml");
            if (!slideMatch.Success)
                throw new Exception("Cannot match slide number");
            if (!int.TryParse(slideMatch.Groups[1].Value, out var number))
                throw new Exception("Cannot parse slide number");
            return number;
        }

        /// <summary>
        /// Yields slides in the order of the presentation's slide id list, which can differ from
        /// the order of the numbers in their URIs.
        /// </summary>
        public static IEnumerable<SlidePart> SlideParts(PresentationDocument presentationDocument)
        {
            var slideIds = presentationDocument.PresentationPart?.Presentation.SlideIdList?.Elements<SlideId>();
            // With no presentation part or slide id list the sequence is empty, and nothing is
            // logged.
            if (slideIds is null) yield break;
            foreach (var slideId in slideIds)
            {
                var id = OpenXmlTypes.Nullable(slideId.RelationshipId);
                if (id is null)
                {
                    PowerPointImportLog.AssertFail("Cannot get RelationshipId");
                    continue;
                }
                // Ids resolve against the presentation part; a target that is not a SlidePart is
                // logged and skipped.
                if (presentationDocument.PresentationPart?.GetPartById(id) is not SlidePart slidePart)
                {
                    PowerPointImportLog.AssertFail("Cannot get SlidePart");
                    continue;
                }
                yield return slidePart;
            }
        }

        /// <summary>
        /// Unlike SlideParts, a missing layout id list is logged before the empty sequence ends.
        /// </summary>
        public static IEnumerable<SlideLayoutPart> SlideLayoutPartsFromSlideMasterPart(SlideMasterPart slideMasterPart)
        {
            var slideLayoutIds = slideMasterPart.SlideMaster.SlideLayoutIdList?.Elements<SlideLayoutId>();
            if (slideLayoutIds is null)
            {
                PowerPointImportLog.AssertFail("Cannot get SlideLayoutId instances");
                yield break;
            }
            foreach (var slideLayoutId in slideLayoutIds)
            {
                var id = OpenXmlTypes.Nullable(slideLayoutId.RelationshipId);
                if (id is null)
                {
                    PowerPointImportLog.AssertFail("Cannot get RelationshipId");
                    continue;
                }
                // The id is resolved through the part that owns the SlideMaster element; a null
                // owner or a target of another type is logged and the entry skipped.
                if (slideMasterPart.SlideMaster.SlideMasterPart?.GetPartById(id) is not SlideLayoutPart slideLayoutPart)
                {
                    PowerPointImportLog.AssertFail("Cannot get SlideLayoutPart");
                    continue;
                }
                yield return slideLayoutPart;
            }
        }

        /// <summary>
        /// Keeps masters whose theme URI equals the given theme's URI, sorted by master number;
        /// returns null, not an empty sequence, when there is no presentation part.
        /// </summary>
        public static IEnumerable<SlideMasterPart>? SlideMasterPartsFromTheme(PresentationDocument? presentationDocument, ThemePart themePart)
        {
            var presentationPart = presentationDocument?.PresentationPart;
            if (presentationPart is null) return null;
            // The query is lazy, so NumberFromSlideMasterPart exceptions appear only when the
            // caller enumerates it.
            return presentationPart.SlideMasterParts
                .Where(part => part.ThemePart?.Uri == themePart.Uri)
                .OrderBy(NumberFromSlideMasterPart);
        }

        /// <summary>
        /// A theme shared by several masters appears once after Distinct, masters without a theme
        /// are dropped, and the rest are sorted by theme number.
        /// </summary>
        public static IEnumerable<ThemePart>? ThemeParts(PresentationDocument? presentationDocument)
        {
            var presentationPart = presentationDocument?.PresentationPart;
            if (presentationPart is null) return null;
            return presentationPart.SlideMasterParts.Select(part => part.ThemePart)
                .Where(part => part is not null)
                .Distinct()
                .OrderBy(NumberFromThemePart);
        }

        /// <summary>
        /// Pairs an element with the part it is reported under.
        /// </summary>
        public readonly record struct ElementMeta<TElement>(OpenXmlPart ParentPart, TElement Element);

        /// <summary>
        /// Order of the result: each master's own elements, then those of its layouts, then for
        /// each slide its elements followed by those of its notes slide.
        /// </summary>
        public static List<ElementMeta<TElement>> ElementMetasOfType<TElement>(PresentationPart presentationPart)
            where TElement : OpenXmlElement
        {
            if (presentationPart is null) throw new ArgumentNullException(nameof(presentationPart));
            var list = new List<ElementMeta<TElement>>();
            foreach (var slideMasterPart in presentationPart.SlideMasterParts)
            {
                var slideMasterDescendants = slideMasterPart.SlideMaster.Descendants<TElement>();
                list.AddRange(slideMasterDescendants.Select(element => new ElementMeta<TElement>(slideMasterPart, element)));

                foreach (var slideLayoutPart in slideMasterPart.SlideLayoutParts)
                {
                    var slideLayoutDescendants = slideLayoutPart.SlideLayout.Descendants<TElement>();
                    list.AddRange(slideLayoutDescendants.Select(element => new ElementMeta<TElement>(slideLayoutPart, element)));
                }
            }

            foreach (var slidePart in presentationPart.SlideParts)
            {
                var slideDescendants = slidePart.Slide.Descendants<TElement>();
                list.AddRange(slideDescendants.Select(element => new ElementMeta<TElement>(slidePart, element)));
                // Notes elements are paired with the owning SlidePart, not the NotesSlidePart.
                if (slidePart.NotesSlidePart is not null)
                {
                    var notesDescendants = slidePart.NotesSlidePart.NotesSlide.Descendants<TElement>();
                    list.AddRange(notesDescendants.Select(element => new ElementMeta<TElement>(slidePart, element)));
                }
            }

            return list;
        }

        /// <summary>
        /// Yields the Tag elements of child parts whose relationship id equals relationshipId; a
        /// null part gives an empty sequence.
        /// </summary>
        public static IEnumerable<Tag> Tags(OpenXmlPart? part, string? relationshipId)
        {
            if (part is null) yield break;
            foreach (IdPartPair item in part.Parts)
            {
                if (item.RelationshipId != relationshipId) continue;
                if (item.OpenXmlPart is not UserDefinedTagsPart userDefinedTagsPart)
                {
                    PowerPointImportLog.AssertFail("Referenced part is not tags part");
                    // The first matching part that is not a tags part stops the whole scan, so
                    // later parts are not examined.
                    break;
                }
                var tagList = userDefinedTagsPart.TagList;
                var elements = tagList.Elements<Tag>();
                foreach (var element in elements)
                    yield return element;
            }
        }

        /// <summary>
        /// Looks only at direct AlternateContent children of parent and takes only their Choice
        /// elements, so Fallback content is never returned.
        /// </summary>
        public static IEnumerable<AlternateContentChoice> AlternateContentChoices(OpenXmlElement parent)
        {
            var alternateContents = parent.Elements<AlternateContent>();
            foreach (var alternateContent in alternateContents)
            {
                var alternateContentChoices = alternateContent.Elements<AlternateContentChoice>();
                foreach (var alternateContentChoice in alternateContentChoices)
                    yield return alternateContentChoice;
            }
        }

        /// <summary>
        /// Yields the direct children of type T of each Choice, in document order, e.g. for a
        /// parent with two Choices holding one T each, two elements.
        /// </summary>
        public static IEnumerable<T> AlternateContentChoiceElements<T>(this OpenXmlElement parent) where T : OpenXmlElement
        {
            var alternateContentChoices = AlternateContentChoices(parent);
            foreach (var alternateContentChoice in alternateContentChoices)
            {
                var elements = alternateContentChoice.Elements<T>();
                foreach (var element in elements)
                    yield return element;
            }
        }

        /// <summary>
        /// Both the local name and the namespace URI must match exactly; when none matches, the
        /// default value of OpenXmlAttribute is returned instead of an exception.
        /// </summary>
        public static OpenXmlAttribute AttributeOrDefault(this OpenXmlElement element, string localName, string namespaceUri)
        {
            return element.GetAttributes().FirstOrDefault(attribute => attribute.LocalName == localName && attribute.NamespaceUri == namespaceUri);
        }
    }
}
