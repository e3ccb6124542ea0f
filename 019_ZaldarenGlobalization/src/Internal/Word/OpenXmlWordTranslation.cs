/*
 * Exports a translation tree to a Word document and reads edited translations back from one, using
 * the Open XML SDK. Save walks the tree three times: first to count characters, then to gather
 * statistics and ID length, then to write the content. Before the content it writes a project
 * information table and an instructions section. Load reads the export-type string back from the
 * first table of the file and picks one of four parsers. Each parser groups table cells by the
 * string IDs in the first column, then runs a tree pass that applies them. IDs are truncated GUID
 * bytes in Base64 with the padding removed, made by CreateId and decoded by RestoreId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Configuration;
using Zaldaren.ProjectVisitor;
using Zaldaren.Threading;
using Autofac;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;


#nullable enable
namespace Zaldaren.Globalization.Internal.Word;

using Ar=Zaldaren.Resources;
using Resources=Zaldaren.Globalization.Properties.Resources;
using Text=DocumentFormat.OpenXml.Wordprocessing.Text;

internal static class OpenXmlWordTranslation
{
    /// <summary>
    /// Writes the document to fileName and returns success or a localized error message. charCount
    /// gets the total found by the first pass. The three tree passes must keep their order: the
    /// calculator's Counter and IdLength feed the information table and BodyBuilder.
    /// </summary>
    public static ExportBackgroundTaskResult Save(string projectName,
        ITranslationNode rootNode,
        string fileName,
        ITickableProgress progress,
        IGlobalizationExportSettings options,
        out long charCount)
    {
        charCount=0;
        try
        {
            progress.UpdateProgress(0);
            // Three major ticks, one for each DecorateAndTraverse pass below.
            progress.MajorTickThreshold=3;
            var tabulator=DecorateAndTraverse(new TranslationTreePreprocessor(),progress,rootNode);
            charCount=tabulator.Finish();
            using WordprocessingDocument wordDocument=WordprocessingDocument.Create(fileName,WordprocessingDocumentType.Document);
            var mainPart=wordDocument.AddMainDocumentPart();
            mainPart.Document=new();
            var counter=DecorateAndTraverse(new TranslationPropertiesCalculator(ContainerFactoryBase.Container.Resolve<ITranslationPropertiesHelper>()),
                progress,
                rootNode);
            var stylePart=mainPart.AddNewPart<StyleDefinitionsPart>();
            // Saves an empty Styles root first, because AddNewStyle appends to stylePart.Styles
            // and needs it to exist.
            new Styles().Save(stylePart);
            AddNewStyle(stylePart,OutlineLevel.Heading1,"Heading 1",16);
            AddNewStyle(stylePart,OutlineLevel.Heading2,"Heading 2",13);
            AddNewStyle(stylePart,OutlineLevel.Heading3,"Heading 3",12);
            var body=mainPart.Document.AppendChild(new Body());
            // Two columns, 2800 and 6632 twips wide; every row below passes the same widths to its
            // cells.
            var tbl=BodyBuilder.CreateStyledTable([2800,6632]);
            var headerCell=BodyBuilder.CreateTableHeaderCell(Resources.ProjectInformation,0);
            // Restart here and Continue in the next cell merge the header across both columns of
            // the first row.
            headerCell.TableCellProperties!.HorizontalMerge=new HorizontalMerge()
                {
                    Val=MergedCellValues.Restart
                };
            tbl.Append([
                new TableRow([
                    headerCell,
                    new TableCell(new TableCellProperties([
                        new HorizontalMerge()
                            {
                                // The continuation cell still needs its own empty paragraph, since
                                // a table cell must contain at least one block element.
                                Val=MergedCellValues.Continue
                            }
                    ]),new Paragraph())
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.SourceFilename,2800),
                    BodyBuilder.CreateTextCell(new FileInfo(projectName).Name,6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.Author,2800),
                    BodyBuilder.CreateTextCell(Environment.UserName,6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.Exported,2800),
                    BodyBuilder.CreateTextCell(DateTime.Now.ToString("g"),6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.ExportType,2800),
                    BodyBuilder.CreateTextCell(options.WordExportSingleTable ? WordExportType.SingleTable.AsVersionString() : WordExportType.MultiTable.AsVersionString(),6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Ar.Properties.Resources.Scenes,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Scenes}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Ar.Properties.Resources.Slides,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Slides}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.SlideLayers,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Layers}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.SlideMastersAndLayouts,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.MastersAndLayouts}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.Strings,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Strings}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.Words,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Words}",6632)
                ]),
                new TableRow([
                    BodyBuilder.CreateTextCell(Resources.Chars,2800),
                    BodyBuilder.CreateTextCell($"{counter.Counter.Chars}",6632)
                ]),
            ]);
            body.Append([
                BodyBuilder.CreateHeaderParagraph(Resources.ElbeLiaTranslation,OutlineLevel.Heading1),
                tbl,
            ]);
            // Registers an external hyperlink relationship. The Hyperlink element below refers to
            // it only through ksrRef.Id.
            var ksrRef=mainPart.AddHyperlinkRelationship(new Uri(ContainerFactoryBase.Container.Resolve<IInProductContent>().GetUrl(InProductContentId.ExportWordKsr,false)),true);
            body.Append([BodyBuilder.CreateHeaderParagraph(Resources.Instructions,OutlineLevel.Heading2),
                new Paragraph([new Run([new Text(Resources.InstructionsParagraph1)])]),
                new Paragraph([new Run([new Text(Resources.KbLinkPrepend)
                {
                    // Preserve keeps the trailing space of the lead-in text, so it is not merged
                    // into the link text.
                    Space=SpaceProcessingModeValues.Preserve
                }]),
                    new Hyperlink([new Run([
                        new RunProperties(new Color
                        {
                            Val="#0000FF".Replace("#","")
                        },new Underline
                        {
                            Val=UnderlineValues.Single
                        }),
                        new Text(Resources.KbLinkText)
                    ])])
                    {
                        Id=ksrRef.Id!
                    }]),
                ]);
            // Third pass: BodyBuilder appends the translatable content after the instructions,
            // using the ID length found by the calculator pass.
            DecorateAndTraverse(new BodyBuilder(mainPart,body,options,ContainerFactoryBase.Container.Resolve<ITranslationPropertiesHelper>(),counter.IdLength),
                progress,
                rootNode).Finish();
            // Validation errors are only reported in the background; they never fail the export.
            PackageValidation(wordDocument);
            progress.UpdateProgress(100);
            return new(true,string.Empty);
        }
        catch(OperationCanceledException)
        {
            // Cancellation, IO and access failures reset charCount to 0. The general handler below
            // leaves whatever value the first pass stored.
            charCount=0;
            return new(false,Resources.CancelledError);
        }
        catch(IOException)
        {
            charCount=0;
            return new(false,string.Format(Ar.Properties.Resources.CantCreateFileErrorX,fileName));
        }
        catch(UnauthorizedAccessException)
        {
            charCount=0;
            return new(false,string.Format(Ar.Properties.Resources.CantCreateFileErrorX,fileName));
        }
        catch(Exception ex)
        {
            return new(false,ex.Message);
        }
    }

    /// <summary>
    /// Wraps the visitor in a progress decorator and then a filter decorator, so each visited node
    /// ticks progress and passes through the filter. It returns the same visitor so the caller can
    /// read the state it built up.
    /// </summary>
    private static T DecorateAndTraverse<T>(T visitor,
        ITickableProgress progress,
        ITranslationNode rootNode)
        where T : IProjectNodeVisitor<ITranslationNode>
    {
        TreeTraversal.Traverse(new TranslationFilterDecorator(new TickableProgressDecorator<ITranslationNode>(progress,visitor)),
            rootNode);
        return visitor;
    }

    /// <summary>
    /// Returns the first GUID-shaped substring, with optional braces or parentheses and optional
    /// hyphens, matched case-insensitively. Returns null for null, empty text, or no match. For
    /// example, "Scene {0f8fad5b-d9cb-469f-a165-70867728950e}" yields that Guid. A mixed pair such
    /// as "{...)" matches the pattern but fails TryParse, giving null.
    /// </summary>
    private static Guid? ExtractGuidFromString(string str)
    {
        if(string.IsNullOrEmpty(str))
            return null;
        var match=Regex.Match(str,@"[{(]?[0-9A-F]{8}[-]?(?:[0-9A-F]{4}[-]?){3}[0-9A-F]{12}[)}]?",RegexOptions.IgnoreCase);
        return match.Success&&Guid.TryParse(match.Value,out var guid)? guid:null;
    }

    /// <summary>
    /// Turns a decode failure into an empty array, so the caller can test length without catching
    /// exceptions.
    /// </summary>
    private static byte[] TryRestoreId(string str)
    {
        try
        {
            return RestoreId(str);
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Imports translations from filename and returns the units that failed to load plus a result
    /// code. Every exception path returns a null list. FileNotFoundException is caught before the
    /// IOException filter, so it maps to FileNotFound rather than FileInUse.
    /// </summary>
    public static (List<ITranslationTextUnit> failedLoads, TranslationLoadResult result) Load(string projectId,
        ITranslationNode rootNode,
        string filename,
        ITickableProgress progress)
    {
        try
        {
            progress.UpdateProgress(0);
            progress.MajorTickThreshold=3;
            // Opens read-write. The handler replaces malformed relationship targets so that
            // opening does not throw on them.
            using var wordDocument=WordprocessingDocument.Open(filename,
                true,
                new()
                {
                    RelationshipErrorHandlerFactory=_=>new RemoveMalformedHyperlinksRelationshipErrorHandler()
                });
            var body=wordDocument.MainDocumentPart!.Document.Body!;
            // The export type comes from the first table in the body, which Save fills with the
            // information table.
            var type=WordExportTypeExtensions.ExtractVersion(body.Descendants<Table>().FirstOrDefault()?.InnerText);
            // Only tables whose grid has exactly four columns count as translation tables. The
            // two-column information table is excluded.
            var tableFilter=body.Descendants<Table>().Where(table=>table.Descendants<TableGrid>().FirstOrDefault() is { }grid
                                                                  &&grid.ChildElements.OfType<GridColumn>().Count()==4);
            switch(type)
            {
                case WordExportType.LegacyDocx:
                    {
                        var tables=tableFilter.ToList();
                        // A legacy file is treated as single-table only when there is exactly one
                        // such table and some data row's first cell decodes to 16 bytes, the
                        // length of a full Guid. Otherwise it is parsed as the multi-table layout.
                        if(tables.Count==1
                           &&tables[^1].Descendants<TableRow>().Skip(1).Select(row=>TryRestoreId(row.Descendants<TableCell>().First().InnerText))
                               .Any(array=>array.Length==Guid.Empty.ToByteArray().Length))
                        {
                            return DoSingleTableLoad(projectId,rootNode,tables.Last(),progress);
                        }
                        return DoMultiTableLoad(projectId,rootNode,body,progress);
                    }

                case WordExportType.SingleTable:
                    {
                        var tables=tableFilter.ToList();
                        // With no four-column table this index throws; the general handler then
                        // reports it and returns TryFallBackWord.
                        var table=tables[0];
                        return DoPreservingSingleTableLoad(projectId,rootNode,table,progress);
                    }

                case WordExportType.MultiTable:
                    return DoPreservingMultiTableLoad(projectId,rootNode,body,progress);

                default:
                    // Unknown types reach the general handler, which reports them and returns
                    // TryFallBackWord.
                    throw new ArgumentOutOfRangeException();
            }
        }
        catch(OperationCanceledException)
        {
            return (null,TranslationLoadResult.Canceled);
        }
        catch(FileNotFoundException)
        {
            return (null,TranslationLoadResult.FileNotFound);
        }
        catch(Exception ex) when(ex is IOException or UnauthorizedAccessException)
        {
            return (null,TranslationLoadResult.FileInUse);
        }
        catch(FileFormatException)
        {
            return (null,TranslationLoadResult.TryFallBackWord);
        }
        catch(Exception ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(new Exception("OpenXML Import Exception",ex)).Forget();
            return (null,TranslationLoadResult.TryFallBackWord);
        }
    }

    /// <summary>
    /// Parses the legacy multi-table layout into lists of LoadableTranslation keyed by (section
    /// Guid, string ID). If no keyed row is found it returns TryFallBackWord.
    /// </summary>
    private static (List<ITranslationTextUnit> failedLoads, TranslationLoadResult result) DoMultiTableLoad(string projectId,
        ITranslationNode rootNode,
        Body body,
        ITickableProgress progress)
    {
        Dictionary<CompositeId, List<LoadableTranslation>> loadableTranslationsByCompositeId=new();
        Guid guid=Guid.Empty;
        // The threshold counts every body child, but only tables tick, so minor progress may not
        // reach its threshold.
        progress.MinorTickThreshold=body.Count();
        progress.MajorTick();
        foreach(var element in body.OfType<Table>())
        {
            progress.MinorTick();
            switch(element.Count(item=>item is TableRow))
            {
                // A table with at most two rows of exactly two cells each is taken as a section
                // heading. A Guid found in its text becomes the key for the tables that follow. A
                // heading without a parseable Guid keeps the previous one.
                case <=2 when element.OfType<TableRow>().Select(row=>row.Count(j=>j is TableCell)).All(c=>c==2):
                    {
                        if(ExtractGuidFromString(element.InnerText) is { } parsed)
                        {
                            guid=parsed;
                        }
                        continue;
                    }
            }
            // Tables that come before any heading Guid, such as the information table, are
            // skipped.
            if(guid==Guid.Empty)
                continue;
            // Rows count only if the first cell is valid Base64 after padding. This checks format
            // only; empty text decodes to zero bytes and passes.
            foreach(var row in element.Elements<TableRow>().Where(row=>IsRestorableId(row.OfType<TableCell>().First().InnerText)))
            {
                var cells=row.OfType<TableCell>().ToList();
                var tuid=new CompositeId(guid,cells.First().InnerText);
                var loadable=new LoadableTranslation(cells.Last());
                // Duplicate keys are kept in order in one list, not overwritten.
                if(loadableTranslationsByCompositeId.TryGetValue(tuid,out var loadables))
                {
                    loadables.Add(loadable);
                }
                else
                {
                    loadableTranslationsByCompositeId[tuid]=[loadable];
                }
            }
        }
        if(loadableTranslationsByCompositeId.Count==0)
        {
            return (new(),TranslationLoadResult.TryFallBackWord);
        }
        progress.MinorTickThreshold=0;
        DecorateAndTraverse(new NodeCounter(),progress,rootNode);
        // Every key is assumed to share the byte length of the first one; the loader receives it
        // to match node IDs.
        var length=RestoreId(loadableTranslationsByCompositeId.Keys.First().Child).Length;
        var loader=DecorateAndTraverse(new CompositeTranslationLoader(projectId,loadableTranslationsByCompositeId,length),
            progress,rootNode);
        progress.UpdateProgress(100);
        return (loader.ErroredLoads,TranslationLoadResult.Ok);
    }

    /// <summary>
    /// Same flow as DoSingleTableLoad, but each translation cell is wrapped in a
    /// TableCellToBlocksConverter. Rows marked as repeating headers are skipped, and the first
    /// cell's text is used as the key as-is.
    /// </summary>
    private static (List<ITranslationTextUnit> failedLoads, TranslationLoadResult result) DoPreservingSingleTableLoad(string projectId,
        ITranslationNode rootNode,
        Table table,
        ITickableProgress progress)
    {
        // Unlike the multi-table parsers, this one returns Ok even when no row was collected.
        Dictionary<string,List<TableCellToBlocksConverter>> converterByStringId=new();
        progress.MinorTickThreshold=table.Elements<TableRow>().Count();
        progress.MajorTick();
        foreach(var row in table.Elements<TableRow>().Where(row=>row.TableRowProperties is not {} properties||!properties.Any(node=>node is TableHeader)))
        {
            progress.MinorTick();
            var textUnits=row.OfType<TableCell>().ToList();
            var stringId=textUnits.First().InnerText;
            var converter=new TableCellToBlocksConverter(textUnits.Last());
            if(converterByStringId.TryGetValue(stringId,out var converters))
            {
                converters.Add(converter);
            }
            else
            {
                converterByStringId[stringId]=[converter];
            }
        }
        progress.MinorTickThreshold=0;
        DecorateAndTraverse(new NodeCounter(),progress,rootNode);
        var loader=DecorateAndTraverse(new SingleTranslationLoader(projectId,converterByStringId),
            progress,rootNode);
        progress.UpdateProgress(100);
        return (loader.ErroredLoads,TranslationLoadResult.Ok);
    }

    /// <summary>
    /// Mirrors DoMultiTableLoad, heading detection included. The only difference is that rows
    /// become TableCellToBlocksConverter values.
    /// </summary>
    private static (List<ITranslationTextUnit> failedLoads, TranslationLoadResult result) DoPreservingMultiTableLoad(string projectId,
        ITranslationNode rootNode,
        Body body,
        ITickableProgress progress)
    {
        Dictionary<CompositeId, List<TableCellToBlocksConverter>> converterByCompositeId=new();
        Guid guid=Guid.Empty;
        progress.MinorTickThreshold=body.Count();
        progress.MajorTick();
        foreach(var element in body.OfType<Table>())
        {
            progress.MinorTick();
            switch(element.Count(item=>item is TableRow))
            {
                case <=2 when element.OfType<TableRow>().Select(row=>row.Count(j=>j is TableCell)).All(c=>c==2):
                    {
                        if(ExtractGuidFromString(element.InnerText) is { } parsed)
                        {
                            guid=parsed;
                        }
                        continue;
                    }
            }
            if(guid==Guid.Empty)
                continue;
            foreach(var row in element.Elements<TableRow>().Where(row=>IsRestorableId(row.OfType<TableCell>().First().InnerText)))
            {
                var cells=row.OfType<TableCell>().ToList();
                var tuid=new CompositeId(guid,cells.First().InnerText);
                var converter=new TableCellToBlocksConverter(cells.Last());
                if(converterByCompositeId.TryGetValue(tuid,out var converters))
                {
                    converters.Add(converter);
                }
                else
                {
                    converterByCompositeId[tuid]=[converter];
                }
            }
        }
        if(converterByCompositeId.Count==0)
        {
            return (new(),TranslationLoadResult.TryFallBackWord);
        }
        progress.MinorTickThreshold=0;
        DecorateAndTraverse(new NodeCounter(),progress,rootNode);
        var length=RestoreId(converterByCompositeId.Keys.First().Child).Length;
        var loader=DecorateAndTraverse(new CompositeTranslationLoader(projectId,converterByCompositeId,length),
            progress,rootNode);
        progress.UpdateProgress(100);
        return (loader.ErroredLoads,TranslationLoadResult.Ok);
    }

    /// <summary>
    /// Legacy single-table parser: groups rows that are not header rows by the first cell's text,
    /// then hands them to SingleTranslationLoader.
    /// </summary>
    private static (List<ITranslationTextUnit> failedLoads, TranslationLoadResult result) DoSingleTableLoad(string projectId,
        ITranslationNode rootNode,
        Table table,
        ITickableProgress progress)
    {
        Dictionary<string,List<LoadableTranslation>> loadableTranslationsById=new();
        progress.MinorTickThreshold=table.Elements<TableRow>().Count();
        progress.MajorTick();
        foreach(var row in table.Elements<TableRow>().Where(row=>row.TableRowProperties is not {} properties||!properties.Any(node=>node is TableHeader)))
        {
            progress.MinorTick();
            var cells=row.OfType<TableCell>().ToList();
            var stringId=cells.First().InnerText;
            var loadable=new LoadableTranslation(cells.Last());
            if(loadableTranslationsById.TryGetValue(stringId,out var loadables))
            {
                loadables.Add(loadable);
            }
            else
            {
                loadableTranslationsById[stringId]=[loadable];
            }
        }
        progress.MinorTickThreshold=0;
        DecorateAndTraverse(new NodeCounter(),progress,rootNode);
        var loader=DecorateAndTraverse(new SingleTranslationLoader(projectId,loadableTranslationsById),
            progress,rootNode);
        progress.UpdateProgress(100);
        return (loader.ErroredLoads,TranslationLoadResult.Ok);
    }

    /// <summary>
    /// Keeps the first bytes bytes of the Guid and encodes them in Base64 without padding. For
    /// example, 4 bytes encode to 8 characters ending "==", which trims to 6. A count above 16
    /// keeps all 16 bytes and gives 22 characters.
    /// </summary>
    internal static string CreateId(this Guid id,int bytes)
    {
        return Convert.ToBase64String(id.ToByteArray().Take(bytes).ToArray()).TrimEnd('=');
    }

    private static void PackageValidation(OpenXmlPackage wordDocument)
    {
        foreach(var error in new OpenXmlValidator().Validate(wordDocument))
        {
            // Each error is reported on its own, with the failing node and the related node for
            // context.
            var message=$"OpenXmlTranslating Error: Document validation error. {error.Description} on node: {error.Node}. Related node: {error.RelatedNode}";
            Instances.ErrorReporter.SendSilentlyAsync(new Exception(message)).Forget();
        }
    }

    private static byte[] RestoreId(string id)
    {
        // Adds back the padding that CreateId trimmed: (4 - length % 4) % 4 characters. A
        // 6-character ID gets "==" and an 8-character one gets none. A length with remainder 1
        // would need three, which is never valid Base64, so FromBase64String throws.
        return Convert.FromBase64String(id+string.Concat("====".Take((4-id.Length%4)%4)));
    }

    /// <summary>
    /// Decodes only to test validity; any exception means the text is not an ID.
    /// </summary>
    private static bool IsRestorableId(string id)
    {
        try
        {
            RestoreId(id);
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static void AddNewStyle(StyleDefinitionsPart styleDefinitionsPart,
        OutlineLevel level,
        string stylename,
        int fontSizeInPoints)
    {
        // The style is based on Normal and has Normal as its next style. This makes a heading fall
        // back to body text on the following paragraph.
        var newStyle=new Style(new StyleName
            {
                Val=stylename
            },
            new BasedOn
            {
                Val="Normal"
            },
            new NextParagraphStyle
            {
                Val="Normal"
            },
            new StyleParagraphProperties
            {
                OutlineLevel=new()
                {
                    Val=(int)level
                }
            },
            new StyleRunProperties([
                new Bold(),
                new FontSize
                {
                    Val=(2*fontSizeInPoints).ToString()
                }
            ]))
        {
            Type=StyleValues.Paragraph,
            StyleId=level.ToString(),
            CustomStyle=true
        };
        styleDefinitionsPart.Styles!.AppendChild(newStyle);
    }

    /// <summary>
    /// Every malformed relationship URI is rewritten to one fixed placeholder, so Load can open the
    /// package and read the tables.
    /// </summary>
    private sealed class RemoveMalformedHyperlinksRelationshipErrorHandler: RelationshipErrorHandler
    {
        public override string Rewrite(Uri partUri,string id,string uri)
        {
            return "http://error";
        }
    }
}
