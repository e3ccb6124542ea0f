/*
 * Imports slides from a content-library template and records what was used. After an import,
 * TrackUsage marks each selected slide meta and the template meta as used. It then tags each
 * created Storyline slide with the template id and analytics properties. ShouldImport keeps only
 * incoming slide guids whose import id, for the context's aspect ratio, matches a selected slide
 * meta. Both methods rely on the shared import context for the selected metas, the template and
 * the aspect ratio.
 */
using ElbeLia.Import.Common;
using Zaldaren.ThreeSixty.Model;
using System.Linq;
using Zaldaren.Design;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.StoryLine;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using Zaldaren.Video.Design;
using Importer = ElbeLia.Import.Common.Importer;

namespace ElbeLia.Templates
{
    public class TemplateImporter : Importer
    {
        protected readonly ITemplateImportContext importContext;
        private readonly IUsages<ISlideMeta> slideMetaUsages;
        private readonly IUsages<ITemplateMeta> templateMetaUsages;

        public TemplateImporter(IImportOperations importOperations, ITemplateImportContext importContext, IUsages<ISlideMeta> slideMetaUsages, IUsages<ITemplateMeta> templateMetaUsages) 
            : base(importOperations)
        {
            this.importContext = importContext;
            this.slideMetaUsages = slideMetaUsages;
            this.templateMetaUsages = templateMetaUsages;
        }

        protected internal override void TrackUsage(SLImportResult importResult, IImportViewData viewData)
        {
            foreach (var slideMeta in importContext.SlideMetas)
            {
                this.slideMetaUsages.Use(slideMeta);
            }

            this.templateMetaUsages.Use(this.importContext.TemplateMeta);

            // Template slides are kept in template order but restricted to the selected ones;
            // created slides are paired with these by position.
            var templateScenes = this.importContext.TemplateMeta.Slides
                .Where(templateSlideMeta => this.importContext.SlideMetas.Any(slideMeta => slideMeta.Id == templateSlideMeta.Id))
                .ToList();

            var importItems = viewData.Items
                .SelectMany(item => item.Children
                    .Where(c => c is ImportViewItem && c.Selected))
                .ToList();

            int scenePosition = 0;
            foreach (IStorylineSlideBase slide in importResult.SlidesCreated.OfType<IStorylineSlideBase>())
            {
                // Pairing is positional: the nth created slide gets the nth selected template
                // slide. For example, 3 created slides with 2 matched metas leave the third with a
                // null meta, and so with an empty slide name.
                var slideMeta = scenePosition < templateScenes.Count ? templateScenes[scenePosition] : null;
                // The template name is the first top-level view item's name, or empty when there
                // are no items.
                var templateItem = viewData.Items.FirstOrDefault()?.Name ?? string.Empty;
                // The slide name comes from the selected view item whose summary Guid equals the
                // template slide's import id for the current aspect ratio; an unparsable or null id
                // yields no match and an empty name.
                var slideItem = importItems.FirstOrDefault(viewImportItem =>
                    System.Guid.TryParse(slideMeta?.GetImportSlideId(importContext.AspectRatio), out var slideMetaId)
                    && slideMetaId == (((ImportViewItem)viewImportItem).Tag as SlideSummary)?.Guid)?.Name ?? string.Empty;
                slide.ContentLibraryTemplateId = this.importContext.TemplateMeta.Id;
                ContentLibraryAnalyticsHelper.AddAnalyticsProperties(slide, templateItem, slideItem);
                ContentLibraryAnalyticsHelper.TrackAnalytics(slide, "content-library-slide-added");
                scenePosition++;
            }
        }

        /// <summary>
        /// A guid is admitted when any selected slide meta's import id for the aspect ratio matches
        /// it; an unparsable import id makes Guid.Parse throw here.
        /// </summary>
        protected internal override bool ShouldImport(System.Guid guid) 
            => importContext.SlideMetas.Any(slideMeta => System.Guid.Parse(slideMeta.GetImportSlideId(importContext.AspectRatio)) == guid);
    }
}
