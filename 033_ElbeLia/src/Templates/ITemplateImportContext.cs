/*
 * Disposable bundle of a template file, its metadata, the slide metadata and the aspect ratio.
 * IFactory consumes it when creating an importer.
 */
namespace ElbeLia.Templates;

using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;

public interface ITemplateImportContext : System.IDisposable
{
    ITemplateFile File { get; }

    ITemplateMeta TemplateMeta { get; }

    IEnumerable<ISlideMeta> SlideMetas { get; }

    TemplateAspectRatio AspectRatio { get; }
}
