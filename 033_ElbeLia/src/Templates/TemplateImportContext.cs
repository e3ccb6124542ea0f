using System.Collections.Generic;
using System.IO;
using Zaldaren.Collections.Generic;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Templates;

public class Factory : IFactory
{
    protected readonly IUsages<ISlideMeta> slideMetaUsages;
    protected readonly IUsages<ITemplateMeta> templateMetaUsages;

    public Factory(IUsages<ISlideMeta> slideMetaUsages, IUsages<ITemplateMeta> templateMetaUsages)
    {
        this.slideMetaUsages = slideMetaUsages;
        this.templateMetaUsages = templateMetaUsages;
    }

    public virtual Import.Common.IImporter Create(IImportTransaction importTransaction, ITemplateImportContext templateImportContext)
    {
        // Template slides reuse the story's existing variables, as team slides do.
        var importOperations = new Import.Common.ImportOperations(importTransaction, templateImportContext.File.Path, createNewVariables: false);
        // Each call builds a new importer around its own transaction and context.
        return new TemplateImporter(importOperations, templateImportContext, this.slideMetaUsages, this.templateMetaUsages);
    }

    public ITemplateImportContext Create(
        ITemplateFile templateFile,
        ITemplateMeta templateMeta,
        IEnumerable<ISlideMeta> slideMetas,
        TemplateAspectRatio aspectRatio) =>
        new TemplateImportContext(templateFile, templateMeta, slideMetas, aspectRatio);
}

internal sealed class TemplateImportContext : ITemplateImportContext
{
    private readonly ITemplateFile file;
    private readonly ITemplateMeta templateMeta;
    private readonly IEnumerable<ISlideMeta> slideMetas;
    private readonly TemplateAspectRatio aspectRatio;

    public ITemplateFile File => this.file;
    public ITemplateMeta TemplateMeta => this.templateMeta;
    public IEnumerable<ISlideMeta> SlideMetas => this.slideMetas;
    public TemplateAspectRatio AspectRatio => this.aspectRatio;

    public TemplateImportContext(ITemplateFile file, ITemplateMeta templateMeta, IEnumerable<ISlideMeta> slideMetas, TemplateAspectRatio aspectRatio)
    {
        this.file = file;
        this.templateMeta = templateMeta;
        this.slideMetas = slideMetas;
        this.aspectRatio = aspectRatio;
    }

    /// <summary>
    /// The context owns the template file, so disposing the context releases it; slideMetas is kept
    /// as given and is enumerated lazily if lazy.
    /// </summary>
    public void Dispose() => this.file.Dispose();
}
