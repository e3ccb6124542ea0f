using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// A shape that is not a picture, with its text when the shape holds text: the plain text (cut to the
/// agent's text limit), the rich text when <see cref="ShapeContextArgs.JsonText"/> is set, or in place
/// of both the whole Writer document when <see cref="ShapeContextArgs.WriterText"/> is set.
/// </summary>
internal class ShapeModel : ShapeModelBase
{
    /// <summary>
    /// Lets System.Text.Json build the model from the assistant's reply through the init setters.
    /// </summary>
    public ShapeModel()
    {
    }

    public ShapeModel(IShape shape, ShapeContextArgs args, bool? selected = null) :
        base(shape, args, selected)
    {
        if (args is not { Text: true } || shape is not ITextBoxBase textBox)
        {
            return;
        }

        if (args.WriterText)
        {
            WriterText = new WriterDocumentConverter().Export(textBox);
            return;
        }

        PlainText = Truncate(textBox.PlainText);
        if (args.JsonText)
        {
            TextContent = new TextContentModel(textBox, PlainText);
        }
    }

    [Description("The plain text of the shape")]
    public string? PlainText { get; init; }

    [Description("The text of the shape with its paragraphs, spans and their formatting")]
    public TextContentModel? TextContent { get; init; }

    [SchemaIgnore]
    [Description("The shape's complete formatted Writer document")]
    public WriterDocument? WriterText { get; init; }

    [SchemaIgnore]
    [JsonIgnore]
    public override bool NothingSet => base.NothingSet && PlainText == null && TextContent == null;
}
