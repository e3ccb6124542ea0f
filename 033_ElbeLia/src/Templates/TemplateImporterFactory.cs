/*
 * Builds one importer per template package for a set of slides to insert.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Templates
{
    internal sealed class TemplateImporterFactory : ITemplateImporterFactory
    {
        private readonly ITemplateFactory templateFactory;
        private readonly IFactory importerFactory;

        public TemplateImporterFactory(ITemplateFactory templateFactory, IFactory importerFactory)
        {
            this.templateFactory = templateFactory;
            this.importerFactory = importerFactory;
        }

        public IEnumerable<IImporter> CreateImporters(IEnumerable<ISlideMeta> slidesToInsert, IImportTransaction importTransaction, TemplateAspectRatio aspectRatio)
        {
            // Slides are grouped by package reference. For each group, an importer is made from
            // that package's template file at the given aspect ratio, the reference and the
            // group's slides, then passed to a second importerFactory.Create call along with the
            // import transaction. The sequence is lazy, so grouping and creation run only when it
            // is enumerated, and again on each enumeration.
            return slidesToInsert
                .GroupBy(meta => meta.PackageReference)
                .Select(slidesFromTemplate => importerFactory.Create(importTransaction, 
                    importerFactory.Create(
                        templateFactory.TemplateFileFactory.Create(slidesFromTemplate.Key.Id, aspectRatio),
                        slidesFromTemplate.Key,
                        slidesFromTemplate, aspectRatio)));
        }
    }
}
