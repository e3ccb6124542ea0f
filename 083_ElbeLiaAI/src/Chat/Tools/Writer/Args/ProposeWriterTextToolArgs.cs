/*
 * Defines the arguments for a tool call that previews one text change on a slide. The arguments
 * hold a slide id, a single change and optional source text that is used only when creating. Each
 * change carries an operation, a target given by a context id or a shape id, and a complete Writer
 * document. JsonRequired makes deserialization fail when SlideId, Change or Operation is missing
 * from the JSON, and the Description strings give guidance to the caller.
 */
#nullable enable
using ElbeLia.AI.Chat.Tools.Writer.Document;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Writer.Args
{
    internal sealed class ProposeWriterTextToolArgs
    {
        [JsonRequired]
        [Description("The exact id of the current slide base from context. It may be the root slide or active layer.")]
        public string? SlideId { get; set; }

        [JsonRequired]
        [Description("The single change to preview. Operation must be Create or ReplaceShape; formatting is expressed through the document.")]
        public WriterTextChangeModel? Change { get; set; }

        [Description("For Create only: verbatim excerpts of material the text was generated from that is not already attached as writer_text_contexts, such as other slide text, notes, or files. Never include the author's request. Leave empty when there is no such material. Ignored for edits.")]
        public string? SourceText { get; set; }
    }

    internal sealed class WriterTextChangeModel
    {
        /// <summary>
        /// Because Operation is required, a missing key fails deserialization instead of silently
        /// leaving the enum at its default member.
        /// </summary>
        [JsonRequired]
        [Description("Create adds a text box. ReplaceShape replaces the content of an existing text shape. Formatting is expressed through the document.")]
        public WriterTextOperation Operation { get; set; }

        [Description("The contextId from writer_text_contexts. Use it for that captured shape. Omit it for Create or a different shape.")]
        public string? ContextId { get; set; }

        [Description("The exact target shape id from slide context. Omit it when ContextId identifies the target. A single change may also omit it when exactly one selected editable text shape identifies the target.")]
        public string? ShapeId { get; set; }

        [Description("Required. Include the complete Writer document.")]
        public WriterDocument? Document { get; set; }
    }
}
