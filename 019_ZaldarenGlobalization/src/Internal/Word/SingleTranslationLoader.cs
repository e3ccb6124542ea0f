/*
 * Applies translated text, read back from a Word export, to every translation text unit in a
 * project tree as a node visitor. Visit builds each unit's id from its GUID and looks it up in the
 * one dictionary the chosen constructor supplied. The matching LoadTranslation overload then
 * rewrites the unit's target text or target document. Units that fail to load go into
 * ErroredLoads, and units loaded with a count mismatch go into WarnedLoads, so callers can read
 * both lists after traversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Microsoft.Extensions.Logging;
using BlockStyle = Zaldaren.Text.Xml.BlockStyle;

namespace Zaldaren.Globalization.Internal.Word
{
    using Document = Zaldaren.Text.Xml.Document;

    internal sealed class SingleTranslationLoader : IProjectNodeVisitor<ITranslationNode>
    {
        /// <summary>
        /// Used only in log messages; null is logged as an empty string.
        /// </summary>
        private readonly string ProjectId;
        /// <summary>
        /// Each constructor sets only one of these two dictionaries; Visit checks
        /// loadableDictionary first.
        /// </summary>
        private readonly Dictionary<string, List<LoadableTranslation>> loadableDictionary;
        private readonly Dictionary<string, List<TableCellToBlocksConverter>> converterDictionary;
        public List<ITranslationTextUnit> ErroredLoads { get; } = new List<ITranslationTextUnit>();
        public List<ITranslationTextUnit> WarnedLoads { get; } = new List<ITranslationTextUnit>();

        public SingleTranslationLoader(string projectId,
            Dictionary<string, List<LoadableTranslation>> dictionary)
        {
            ProjectId = projectId;
            this.loadableDictionary = dictionary;
        }

        public SingleTranslationLoader(string projectId,
            Dictionary<string, List<TableCellToBlocksConverter>> dictionary)
        {
            ProjectId = projectId;
            this.converterDictionary = dictionary;
        }

        private void RecordLoadError(ITranslationTextUnit unit, string message, Guid? translationNodeGuid)
        {
            ErroredLoads.Add(unit);
            Loggers.Translation.LogCritical("SingleTranslationLoader: Failed to apply translation unit for Project : {ProjectId} Language : (unknown) Unit : {TranslationNodeGuid} with Message: {ErrorMessage}", ProjectId ?? string.Empty, translationNodeGuid, message ?? string.Empty);
        }

        private void RecordLoadError(ITranslationTextUnit unit, Exception exception, Guid? translationNodeGuid)
        {
            ErroredLoads.Add(unit);
            Loggers.Translation.LogCritical(exception, "SingleTranslationLoader: Failed to apply translation unit for Project : {ProjectId} Language : (unknown) Unit : {TranslationNodeGuid} with Exception: {ExceptionMessage}", ProjectId ?? string.Empty, translationNodeGuid, exception.Message ?? string.Empty);
        }

        public void OnTraversalStart()
        {
        }

        /// <summary>
        /// Nodes that are not ITranslationTextUnit are ignored.
        /// </summary>
        public void Visit(ITranslationNode node)
        {
            if (node is ITranslationTextUnit item)
            {
                // Track GUID for better diagnostics when available
                Guid? translationNodeGuid = null;
                try
                {
                    // Assigned before the id is built so the catch block can still log the GUID if
                    // a later step throws.
                    translationNodeGuid = item.TranslationNodeGuid;
                    // Both dictionaries are keyed by this id, so a unit whose id is absent is
                    // recorded as an error.
                    var id = OpenXmlWordTranslation.CreateId(translationNodeGuid.Value, 16);

                    if (loadableDictionary is not null)
                    {
                        if (loadableDictionary.TryGetValue(id, out var newText))
                        {
                            var result = LoadTranslation(ProjectId, item, newText);
                            switch (result)
                            {
                                case ItemLoadResult.Success:
                                    break;
                                case ItemLoadResult.LengthMismatchError:
                                    RecordLoadError(item, "LoadTranslation produced LengthMismatchError", translationNodeGuid);
                                    break;
                                case ItemLoadResult.LengthMismatchWarning:
                                    WarnedLoads.Add(item);
                                    break;
                                default:
                                    // Thrown inside the try, so the catch below records it as a
                                    // load error.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        else
                        {
                            RecordLoadError(item, "Cannot get LoadableTranslation", translationNodeGuid);
                        }
                    }
                    else if (converterDictionary is not null)
                    {
                        if (converterDictionary.TryGetValue(id, out var tableCellWrappers))
                        {
                            var result = LoadTranslation(ProjectId, item, tableCellWrappers);
                            switch (result)
                            {
                                case ItemLoadResult.Success:
                                    break;
                                case ItemLoadResult.LengthMismatchError:
                                    RecordLoadError(item, "LoadTranslation produced LengthMismatchError", translationNodeGuid);
                                    break;
                                case ItemLoadResult.LengthMismatchWarning:
                                    WarnedLoads.Add(item);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        else
                        {
                            RecordLoadError(item, "Cannot get TableCellToBlocksConverter", translationNodeGuid);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from LoadTranslation, marks this unit as
                    // errored and lets traversal continue to the next node.
                    RecordLoadError(item, ex, translationNodeGuid);
                }
            }
        }

        /// <summary>
        /// Keeps the original's leading and trailing whitespace around the trimmed translation.
        /// Example: original "  Hello " and translation " Hola" give "  " + "Hola" + " " = "  Hola
        /// ". If the original is all whitespace, all of it counts as leading and the trailing part
        /// is empty.
        /// </summary>
        private static string RestoreWhitespace(string originalText, string translatedText)
        {
            string firstWhitespace = new string(originalText.TakeWhile(char.IsWhiteSpace).ToArray());
            originalText = originalText.TrimStart();

            string lastWhitespace = new string(originalText.Reverse().TakeWhile(char.IsWhiteSpace).Reverse().ToArray());

            return firstWhitespace + translatedText.Trim() + lastWhitespace;
        }

        /// <summary>
        /// Table-cell path: a count mismatch between original and translated cells is only a
        /// warning, and the text is still applied. For non-document formats only the first
        /// wrapper's block texts are concatenated; an empty list yields an empty string.
        /// </summary>
        internal static ItemLoadResult LoadTranslation(string projectId, ITranslationTextUnit item,
            List<TableCellToBlocksConverter> translatedTextWrappers)
        {
            var result = ItemLoadResult.Success;

            if (TranslationUnitFormatHelper.IsRtfOrDocument(item.TranslationUnitFormat))
            {
                var originalDocument = Serializer.LoadDocument(item.SourceDocument);

                var originalBlockToTableCellConverters = BlockToTableCellConverter.ConvertContent(originalDocument.Content).ToList();

                if (originalBlockToTableCellConverters.Count < translatedTextWrappers.Count)
                {
                    result = ItemLoadResult.LengthMismatchWarning;
                }
                else if (originalBlockToTableCellConverters.Count > translatedTextWrappers.Count)
                {
                    result = ItemLoadResult.LengthMismatchWarning;
                }

                var newBlocks = new List<Block>();
                // Pairs translated wrappers with original cells in order, reusing the last
                // original when translations outnumber them. With 3 translated and 2 original the
                // pairs are (t1,o1), (t2,o2), (t3,o2). Extra originals are dropped, and if there
                // are no originals no blocks are produced.
                foreach (var (translated, original) in ZipWithRepetitionOfTheSecondCollectionIfNeeded(translatedTextWrappers, originalBlockToTableCellConverters, (translated, original) => (translated, original)))
                {
                    // Span style comes from the original cell's first span and is null when the
                    // cell has no spans; whitespace handling uses its last span.
                    translated.ApplyReferenceSpanStyle(original.Spans.FirstOrDefault()?.Style);                    
                    translated.ApplyReferenceBlockStyle(original.Block);
                    translated.FixUpWhitespace(original.Spans.LastOrDefault());

                    newBlocks.AddRange(translated.Blocks);
                }

                SetTargetDocument(item, newBlocks);
            }
            else
            {
                item.TargetText = string.Concat(translatedTextWrappers.FirstOrDefault()?.Blocks.Select(block => block.Text) ?? Enumerable.Empty<string>());
            }

            return result;
        }

        /// <summary>
        /// Yields one result per element of first. The second sequence advances alongside it until
        /// it runs out, and after that its last element is repeated. An empty second sequence
        /// yields nothing, however long first is.
        /// </summary>
        private static IEnumerable<TResult> ZipWithRepetitionOfTheSecondCollectionIfNeeded<TFirst, TSecond, TResult>(
            IEnumerable<TFirst> first,
            IEnumerable<TSecond> second,
            Func<TFirst, TSecond, TResult> resultSelector)
        {
            using var enumerator1 = first.GetEnumerator();
            using var enumerator2 = second.GetEnumerator();
            if (!enumerator2.MoveNext())
            {
                yield break;
            }

            var currentInSecond = enumerator2.Current;

            while (enumerator1.MoveNext())
            {
                yield return resultSelector(enumerator1.Current, currentInSecond);
                if (enumerator2.MoveNext())
                {
                    currentInSecond = enumerator2.Current;
                }
            }
        }

        /// <summary>
        /// Span path: every non-whitespace span across all blocks must receive exactly one
        /// translation, in order. If the counts differ, the method returns LengthMismatchError and
        /// leaves the item unchanged. Whitespace-only spans are kept as they are.
        /// </summary>
        internal static ItemLoadResult LoadTranslation(string projectId, ITranslationTextUnit item,
            List<LoadableTranslation> newText)
        {
            if (TranslationUnitFormatHelper.IsRtfOrDocument(item.TranslationUnitFormat))
            {
                var document = Serializer.LoadDocument(item.SourceDocument);
                var spanTextList = document.Content.Blocks.SelectMany(block => block.Spans).Where(span => !string.IsNullOrWhiteSpace(span.Text)).ToList();

                if (spanTextList.Count != newText.Count)
                {
                    return ItemLoadResult.LengthMismatchError;
                }

                var i = 0;
                var newBlocks = new List<Block>();
                foreach (var block in document.Content.Blocks)
                {
                    var newBlock = new Block
                    {
                        style = new BlockStyle(block.Style)
                    };

                    var spans = new List<Zaldaren.Text.Xml.Span>();
                    foreach (var span in block.Spans)
                    {
                        if (string.IsNullOrWhiteSpace(span.Text))
                        {
                            spans.Add(new Zaldaren.Text.Xml.Span(span));
                        }
                        else
                        {
                            // Each translated span keeps the original span's style and surrounding
                            // whitespace; i advances only on non-whitespace spans, matching how
                            // spanTextList was counted.
                            var newSpan = new Zaldaren.Text.Xml.Span(RestoreWhitespace(span.Text, newText[i].Text), span.Style);
                            spans.Add(newSpan);

                            // Set once per translated span, so the block takes the flow direction
                            // of its last translated span; blocks with only whitespace spans are
                            // not changed here.
                            newBlock.style.FlowDirection = newText[i].FlowDirection;

                            i++;
                        }
                    }

                    newBlock.spans = spans.ToArray();

                    newBlocks.Add(newBlock);
                }

                SetTargetDocument(item, newBlocks);
            }
            else
            {
                // Only the first translation is used. An empty list makes the indexer throw
                // ArgumentOutOfRangeException, which Visit catches and records as an error.
                item.TargetText = RestoreWhitespace(item.SourceText, newText[0].Text);
            }

            return ItemLoadResult.Success;
        }

        /// <summary>
        /// Wraps the new blocks in a fresh document, serializes it, and stores the resulting string
        /// as the unit's target document.
        /// </summary>
        private static void SetTargetDocument(ITranslationTextUnit item, List<Block> newBlocks)
        {
            var newDocumentString = Serializer.SaveDocument(new Document(new StringContent(new Zaldaren.Text.Xml.Content { blocks = newBlocks.ToArray() })));

            item.TargetDocument = newDocumentString;
        }
    }
}
