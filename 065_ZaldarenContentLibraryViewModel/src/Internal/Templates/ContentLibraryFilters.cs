/*
 * Builds the slide filter list once, in the constructor. It may start with a filter over slide
 * types and categories. Next come the library's slide filters other than "slide_type", then the
 * library's general filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class ContentLibraryFilters : IEnumerable<IFilter>
    {
        private readonly List<IFilter> filters = new List<IFilter>();

        public ContentLibraryFilters(ITemplateLibrary templateLibrary, IEnumerable<SlideType> slideTypes, IEnumerable<SlideCategory> slideCategories)
        {
            // Unknown is never offered as a slide type to filter on.
            SlideType[] allSlideTypes = slideTypes.Where(slideType => slideType != SlideType.Unknown).ToArray();
            SlideCategory[] allSlideCategories = slideCategories.ToArray();

            List<IFilter> contentLibraryFilters = templateLibrary.Filters.ToList();
            List<IFilter> slideFilters = templateLibrary.SlideFilters.ToList();
            // The library counts as unsupported when either of its filter lists is empty. In that
            // case only the type-or-category filter is produced.
            bool templateLibraryUnsupported = !contentLibraryFilters.Any() || !slideFilters.Any();
            // Example: a supported library with one known slide type and no categories gets no
            // type-or-category filter. Two types, any category, or an unsupported library adds it.
            if ((allSlideTypes.Length > 1 || allSlideCategories.Length > 0) || templateLibraryUnsupported)
            {
                filters.Add(new SlideTypeOrCategoryFilter(allSlideTypes, allSlideCategories));
            }
            if (templateLibraryUnsupported)
            {
                return;
            }
            // The library's "slide_type" filter is matched ignoring case and left out.
            filters.AddRange(slideFilters.Where(filter => !filter.Name.Equals("slide_type", StringComparison.OrdinalIgnoreCase)));
            filters.AddRange(contentLibraryFilters);
        }

        public IEnumerator<IFilter> GetEnumerator() => filters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
