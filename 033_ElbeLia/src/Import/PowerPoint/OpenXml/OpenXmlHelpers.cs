/*
 * Holds the DrawingML, PresentationML, relationships and SVG namespace URIs, and builds relative
 * URIs for the parts of a presentation package from their numeric indices. The index extractors
 * reverse the slide master and layout builders. This lets the Uri overloads of the
 * relationship-URI methods derive a part's .rels path from the part's own URI.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System;
    using System.Globalization;

    static class OpenXmlHelpers {
        public const string DrawingMarkupLanguageNamespaceUri = "http://schemas.openxmlformats.org/drawingml/2006/main";
        public const string PresentationMarkupLanguageNamespaceUri = "http://schemas.openxmlformats.org/presentationml/2006/main";
        public const string RelationshipsNamespaceUri = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        public const string SvgNamespaceUri = "http://schemas.microsoft.com/office/drawing/2016/SVG/main";

        public static Uri GetPresentationUri() {
            return new Uri("/ppt/presentation.xml", UriKind.Relative);
        }
        public static Uri GetSlideUri(int slideIndex) {
            // The index is appended as is, so GetSlideUri(3) gives /ppt/slides/slide3.xml.
            return new Uri("/ppt/slides/slide" + slideIndex + ".xml", UriKind.Relative);
        }
        public static Uri GetLayoutUri(int globalLayoutIndex) {
            return new Uri("/ppt/slideLayouts/slideLayout" + globalLayoutIndex + ".xml", UriKind.Relative);
        }
        public static Uri GetSlideMasterUri(int designIndex) {
            return new Uri("/ppt/slideMasters/slideMaster" + designIndex + ".xml", UriKind.Relative);
        }
        public static int GetSlideMasterIndex(Uri slideMasterUri) {
            // Strips the fixed prefix and every .xml, so /ppt/slideMasters/slideMaster2.xml yields
            // 2. A URI in any other form leaves extra text, and Int32.Parse throws
            // FormatException.
            return Int32.Parse(slideMasterUri.OriginalString.Replace("/ppt/slideMasters/slideMaster", "").Replace(".xml", ""), CultureInfo.InvariantCulture);
        }
        public static Uri GetSlideMasterRelationshipsUri(Uri slideMasterUri) {
            // Round-trips through the index, so /ppt/slideMasters/slideMaster2.xml becomes
            // /ppt/slideMasters/_rels/slideMaster2.xml.rels.
            return GetSlideMasterRelationshipsUri(GetSlideMasterIndex(slideMasterUri));
        }
        public static Uri GetSlideMasterRelationshipsUri(int designIndex) {
            return new Uri("/ppt/slideMasters/_rels/slideMaster" + designIndex + ".xml.rels", UriKind.Relative);
        }
        public static Uri GetThemeUri(int designIndex) {
            return new Uri("/ppt/theme/theme" + designIndex + ".xml", UriKind.Relative);
        }
        public static Uri GetSlideRelationshipsUri(int slideIndex) {
            return new Uri("/ppt/slides/_rels/slide" + slideIndex + ".xml.rels", UriKind.Relative);
        }
        public static Uri GetLayoutRelationshipsUri(int layoutIndex) {
            return new Uri("/ppt/slideLayouts/_rels/slideLayout" + layoutIndex + ".xml.rels", UriKind.Relative);
        }
        public static int GetLayoutIndex(Uri layoutUri) {
            // Uses the same stripping as GetSlideMasterIndex, with the slide layout prefix.
            return Int32.Parse(layoutUri.OriginalString.Replace("/ppt/slideLayouts/slideLayout", "").Replace(".xml", ""), CultureInfo.InvariantCulture);
        }
        public static Uri GetLayoutRelationshipsUri(Uri layoutUri) {
            return GetLayoutRelationshipsUri(GetLayoutIndex(layoutUri));
        }

        public static string AbsoluteToRelative(string packagePath) {
            // Rewrites every .. to /ppt, so a target such as ../media/image1.png becomes
            // /ppt/media/image1.png.
            return packagePath.Replace("..", "/ppt");
        }
    }
}
