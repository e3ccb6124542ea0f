/*
 * Describes a content library package as text that identifies a cached bitmap, starting with the
 * package's name and URL and appending any tags a subclass returns.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal class ContentLibraryCachingBitmapPrimitiveIdentifier : ICachingBitmapPrimitiveIdentifier
    {
        private readonly IContentLibraryPackageMeta contentLibraryPackageMeta;

        public ContentLibraryCachingBitmapPrimitiveIdentifier(IContentLibraryPackageMeta contentLibraryPackageMeta)
        {
            this.contentLibraryPackageMeta = contentLibraryPackageMeta;
        }

        protected virtual IEnumerable<string> GetAdditionalIdentifyingTags()
        {
            return Enumerable.Empty<string>();
        }

        public override string ToString()
        {
            var basicIdentifier = $"Name: {this.contentLibraryPackageMeta.Name}, Url: {this.contentLibraryPackageMeta.Url}";
            // For example, tags "Pose: P" and "View: V" give "Name: N, Url: U, Pose: P, View: V".
            return string.Join(", ", GetAdditionalIdentifyingTags().Prepend(basicIdentifier));
        }
    }
}
