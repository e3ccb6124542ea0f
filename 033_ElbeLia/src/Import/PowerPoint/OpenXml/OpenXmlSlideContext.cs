/*
 * Gathers the parsed XML parts behind one slide, layout or slide master by following relationship
 * parts through the package. For a slide, the slide's relationships part names its layout and the
 * layout's relationships part names its master. The slide's image relationships are also collected
 * into a map from relationship id to relative URI. Whatever the kind, the part the context was
 * built for sits in SlidePackage, its parent in LayoutPackage and its grandparent in
 * MasterPackage, and slots with nothing to hold stay null. Each lookup parses its relationships
 * part anew, with nothing cached between calls.
 */
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class OpenXmlSlideContext
    {
        public SlideKey SlideKey { get; private set; }
        public OpenXmlPackagePart SlidePackage { get; private set; }
        public OpenXmlPackagePart LayoutPackage { get; private set; }
        public OpenXmlPackagePart MasterPackage { get; private set; }
        /// <summary>
        /// Maps each image relationship id of the slide to its target URI made relative. It is null
        /// for contexts built from a layout or a slide master.
        /// </summary>
        public Dictionary<string, System.Uri> ImageUris { get; }

        private OpenXmlSlideContext(SlideKey slideKey, OpenXmlPackagePart slidePackage, OpenXmlPackagePart layoutPackage, OpenXmlPackagePart masterPackage, Dictionary<string, System.Uri> imageUris)
        {
            SlideKey = slideKey;
            SlidePackage = slidePackage;
            LayoutPackage = layoutPackage;
            MasterPackage = masterPackage;
            ImageUris = imageUris;
        }

        /// <summary>
        /// Order matters here. The layout URI has to be found first so its index can be derived,
        /// and that index selects the layout relationships part that names the master. The slide's
        /// relationships part is parsed twice, once for the layout and once for the images.
        /// </summary>
        public static OpenXmlSlideContext FromSlideIndex(Zaldaren.Package.IPersistedPackage powerPointPackage, int designIndex, int slideIndex)
        {
            var slideUri = OpenXmlHelpers.GetSlideUri(slideIndex);
            var slidePackage = new OpenXmlPackagePart(powerPointPackage, slideUri);

            var layoutUri = FindLayoutUri(powerPointPackage, slideIndex);
            var layoutPackage = new OpenXmlPackagePart(powerPointPackage, layoutUri);

            var layoutIndex = OpenXmlHelpers.GetLayoutIndex(layoutUri);
            var masterUri = FindMasterUri(powerPointPackage, layoutIndex);
            var masterPackage = new OpenXmlPackagePart(powerPointPackage, masterUri);
            var slideKey = SlideKey.FromSlide(designIndex, slideIndex);
            var imageUris = FindImageUris(powerPointPackage, slideIndex);

            return new OpenXmlSlideContext(slideKey, slidePackage, layoutPackage, masterPackage, imageUris);
        }

        /// <summary>
        /// Only globalLayoutIndex locates parts; localLayoutIndex and designIndex only build the
        /// key. The layout goes into SlidePackage and its master into LayoutPackage, one slot up
        /// from a slide context.
        /// </summary>
        public static OpenXmlSlideContext FromLayoutIndex(Zaldaren.Package.IPersistedPackage powerPointPackage, int designIndex, int localLayoutIndex, int globalLayoutIndex)
        {
            var layoutUri = OpenXmlHelpers.GetLayoutUri(globalLayoutIndex);
            var layoutPackage = new OpenXmlPackagePart(powerPointPackage, layoutUri);

            var masterUri = FindMasterUri(powerPointPackage, globalLayoutIndex);
            var masterPackage = new OpenXmlPackagePart(powerPointPackage, masterUri);

            return new OpenXmlSlideContext(SlideKey.FromLayout(designIndex, localLayoutIndex), layoutPackage, masterPackage, null, null);
        }

        /// <summary>
        /// The master is stored in SlidePackage, and LayoutPackage, MasterPackage and ImageUris
        /// stay null. One index serves for both the part URI and the key.
        /// </summary>
        public static OpenXmlSlideContext FromSlideMasterIndex(Zaldaren.Package.IPersistedPackage powerPointPackage, int slideMasterIndex)
        {
            var slideMasterUri = OpenXmlHelpers.GetSlideMasterUri(slideMasterIndex);
            var slideMasterPackage = new OpenXmlPackagePart(powerPointPackage, slideMasterUri);
            return new OpenXmlSlideContext(SlideKey.FromMasterSlide(slideMasterIndex), slideMasterPackage, null, null, null);
        }

        private static System.Uri FindLayoutUri(Zaldaren.Package.IPersistedPackage package, int slideIndex)
        {
            var slideUri = OpenXmlHelpers.GetSlideRelationshipsUri(slideIndex);
            var slideLayoutRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout";
            return FindUri(package, slideUri, slideLayoutRelationshipType);
        }

        /// <summary>
        /// Keeps only the slide's image relationships. When there are none, the result is an empty
        /// map rather than null.
        /// </summary>
        private static Dictionary<string, System.Uri> FindImageUris(Zaldaren.Package.IPersistedPackage package, int slideIndex)
        {
            var slideUri = OpenXmlHelpers.GetSlideRelationshipsUri(slideIndex);

            var package2 = new OpenXmlPackagePart(package, slideUri);
            var dictionary = new RelationshipDictionary(package2);

            var imageRelationships = dictionary.FindRelationshipTargetsFromType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image");

            var results = new Dictionary<string, System.Uri>();

            foreach (var item in imageRelationships)
            {
                var relativeUri = OpenXmlHelpers.AbsoluteToRelative(item.Value.Path);
                results.Add(item.Key, new System.Uri(relativeUri, System.UriKind.RelativeOrAbsolute));
            }

            return results;
        }

        private static System.Uri FindMasterUri(Zaldaren.Package.IPersistedPackage package, int layoutIndex)
        {
            var layoutUri = OpenXmlHelpers.GetLayoutRelationshipsUri(layoutIndex);
            var slideMasterRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
            return FindUri(package, layoutUri, slideMasterRelationshipType);
        }

        /// <summary>
        /// Walks three relationship hops in turn: slide to layout, layout to master, and master to
        /// theme. It passes each found URI straight to the helper that names its relationships
        /// part, instead of going through an index as FromSlideIndex does.
        /// </summary>
        public static System.Uri FindThemeUriForSlideIndex(Zaldaren.Package.IPersistedPackage package, int slideIndex)
        {
            var slideLayoutRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout";
            var slideMasterRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
            var themeRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme";

            var slideUri = OpenXmlHelpers.GetSlideRelationshipsUri(slideIndex);

            var layoutUri = OpenXmlHelpers.GetLayoutRelationshipsUri(FindUri(package, slideUri, slideLayoutRelationshipType));
            var masterUri = OpenXmlHelpers.GetSlideMasterRelationshipsUri(FindUri(package, layoutUri, slideMasterRelationshipType));

            return FindUri(package, masterUri, themeRelationshipType);
        }

        /// <summary>
        /// Parses the relationships part and returns the target of a relationship of the given
        /// type, made relative, or null when none exists. With UriKind.Relative the Uri constructor
        /// throws UriFormatException if the converted path is still absolute.
        /// </summary>
        private static System.Uri FindUri(Zaldaren.Package.IPersistedPackage package, System.Uri relationshipsUri, string relationshipType)
        {
            var actualPackagePart = new OpenXmlPackagePart(package, relationshipsUri);
            var dictionary = new RelationshipDictionary(actualPackagePart);

            var relationshipTarget = dictionary.FindRelationshipTargetFromType(relationshipType);
            if (relationshipTarget != null)
                return new System.Uri(OpenXmlHelpers.AbsoluteToRelative(relationshipTarget.Path), System.UriKind.Relative);
            return null;
        }
    }
}
