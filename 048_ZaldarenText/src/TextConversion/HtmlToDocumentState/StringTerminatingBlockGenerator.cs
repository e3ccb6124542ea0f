/*
 * Wraps another block generator and makes each block's text end with a given string, appending the
 * string to the last span when it is missing. The wrapped generator's blocks are materialised once
 * so the last block can be found. With terminateFinalBlock false, that last block is left as it
 * is.
 */
using System;
using Zaldaren.Text.Xml;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public sealed class StringTerminatingBlockGenerator : IBlockGenerator
    {
        private readonly IBlockGenerator subGenerator;
        private readonly string terminatingString;
        private readonly bool terminateFinalBlock;

        public StringTerminatingBlockGenerator(IBlockGenerator subGenerator,
            string terminatingString,
            bool terminateFinalBlock = true)
        {
            this.subGenerator = subGenerator;
            this.terminatingString = terminatingString;
            this.terminateFinalBlock = terminateFinalBlock;
        }

        public IEnumerable<IBlock> CreateBlocks(HtmlNode node, IBlockStyle parentStyle)
        {
            var blocks = subGenerator.CreateBlocks(node, parentStyle).ToList();

            // The last block is found by reference. An empty result yields no blocks, and Last is
            // never called.
            return blocks.Select(block => EnsureBlockTerminatesWithString(block, ReferenceEquals(block, blocks.Last())));
        }

        private IBlock EnsureBlockTerminatesWithString(IBlock block, bool isLastBlock)
        {
            var spans = (block.Spans ?? Enumerable.Empty<ISpan>()).ToList();

            if (spans.Count == 0)
            {
                // block has not spans at all.  Add one that contains only the terminating string.
                return new Block(block)
                {
                    spans = new[] { new Span(terminatingString, SpanStyles.None) }
                };
            }

            // The empty-spans case above runs before the final-block check, so an empty final
            // block gets the terminator even when terminateFinalBlock is false.
            var lastSpan = spans.Last();
            var lastSpanText = lastSpan.Text ?? "";
            // Example with "\n": a last span "abc" becomes "abc\n", while "abc\n" is returned
            // unchanged.
            if (lastSpanText.EndsWith(terminatingString, StringComparison.Ordinal) || (isLastBlock && !terminateFinalBlock))
                return block; // already terminated, or final block doesn't need termination, return an un-modified block
            else
                lastSpanText += terminatingString;
            var newLastSpan = new Span(lastSpanText, lastSpan.Style);

            return new Block(block)
            {
                spans = spans.Take(spans.Count - 1)
                            .Select(s => new Span(s))
                            .Concat(new[] { newLastSpan })
                            .ToArray()
            };
        }
    }
}
