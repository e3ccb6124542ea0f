/*
 * Builds the slide filter list the first time it is enumerated. The list holds the content library
 * filters, and a template filter goes in front of them when the template library has metas and the
 * in-use id list is not empty. The work runs inside a Lazy, so the inputs are read once, on first
 * enumeration. Every later enumeration walks that same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class CombinedSlideFilters : IEnumerable<IFilter>
    {
        private readonly Lazy<IEnumerable<IFilter>> filters;

        public CombinedSlideFilters(ITemplateLibrary templateLibrary, IEnumerable<IBuiltInSlide> builtInSlides, IEnumerable<string> inUseTemplateIds, IEnumerable<IFilter> contentLibraryFilters)
        {
            this.filters = new Lazy<IEnumerable<IFilter>>(() =>
            {
                IList<IFilter> combinedFilters = contentLibraryFilters.ToList();
                // Reuses the sequence when it is already an array; otherwise it is materialized
                // once for the Any and Where below.
                string[] templateIds = inUseTemplateIds as string[] ?? inUseTemplateIds.ToArray();
                if (templateLibrary.Metas.Any() && templateIds.Any())
                {
                    // Ids are matched to template metas ignoring case, and ids with no matching
                    // meta are dropped. Each kept id becomes a value named after the first
                    // matching meta, so "abc" and "ABC" both give a value.
                    IEnumerable<TemplateFilterValue> templateFilterValues = templateIds
                        .Where(inUseTemplateId => templateLibrary.Metas.Any(templateMeta => templateMeta.Id.Equals(inUseTemplateId, StringComparison.OrdinalIgnoreCase)))
                        .Select(inUseTemplateId => new TemplateFilterValue(templateLibrary.Metas.First(templateMeta => templateMeta.Id.Equals(inUseTemplateId, StringComparison.OrdinalIgnoreCase)).Name));
                    // Index 0 puts the template filter ahead of every content library filter.
                    combinedFilters.Insert(0, new TemplateFilter(templateFilterValues));
                }
                return combinedFilters;
            });
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        public IEnumerator<IFilter> GetEnumerator() => this.filters.Value.GetEnumerator();
    }
}
