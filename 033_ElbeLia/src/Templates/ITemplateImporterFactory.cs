/*
 * Declares two factories for template import. IFactory first builds an import context from a
 * template file, its metadata, slide metadata and aspect ratio, then builds an importer from that
 * context inside an import transaction. ITemplateImporterFactory creates importers directly for
 * the slides to insert, using a transaction and aspect ratio.
 */
namespace ElbeLia.Templates;

using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Review;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Win32.TaskScheduler;

public interface IFactory
{
    IImporter Create(IImportTransaction importTransaction, ITemplateImportContext templateImportContext);

    ITemplateImportContext Create(
        ITemplateFile templateFile,
        ITemplateMeta templateMeta,
        IEnumerable<ISlideMeta> slideMetas,
        TemplateAspectRatio aspectRatio
    );
}

internal interface ITemplateImporterFactory
{
    IEnumerable<IImporter> CreateImporters(
        IEnumerable<ISlideMeta> slidesToInsert,
        IImportTransaction importTransaction,
        TemplateAspectRatio aspectRatio
    );
}
