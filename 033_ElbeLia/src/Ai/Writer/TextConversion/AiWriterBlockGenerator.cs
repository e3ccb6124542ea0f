/*
 * Block generator for AI writer HTML whose constructors chain into one another. The parameterless
 * one uses a raw text span generator that strips invalid XML characters. Every path ends by
 * building a block style extractor that applies the AI writer style adjusters.
 */
using Zaldaren.Text.TextConversion.HtmlToDocumentState;

namespace ElbeLia.Ai.Writer.TextConversion
{
    internal sealed class AiWriterBlockGenerator : BlockGenerator
    {
        internal AiWriterBlockGenerator()
            : this(new RawTextSpanGenerator
                   {
                       StripInvalidXmlChars = true
                   })
        {
        }

        internal AiWriterBlockGenerator(ISpanGenerator spanGenerator)
            : this(spanGenerator, new SpanStyleExtractor())
        {
        }

        /// <summary>
        /// One span style extractor instance goes both into the block style extractor and to the
        /// base class.
        /// </summary>
        private AiWriterBlockGenerator(ISpanGenerator spanGenerator, ISpanStyleExtractor spanStyleExtractor)
            : base(spanGenerator, new BlockStyleExtractor(spanStyleExtractor, StyleAdjusters.AiWriterStyleAdjusters), spanStyleExtractor)
        {
        }
    }
}
