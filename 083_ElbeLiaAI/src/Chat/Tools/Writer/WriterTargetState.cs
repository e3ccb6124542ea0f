/*
 * Captures a text box's display text and its exported layout as one record, compared by value.
 */
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Tools.Writer.Document;

namespace ElbeLia.AI.Chat.Tools.Writer;

internal sealed record WriterTargetState(string DisplayText, WriterTextBoxLayout Layout)
{
	public static WriterTargetState Create (ITextBoxBase textBox) => new (textBox.DisplayText, WriterDocumentConverter.ExportLayout (textBox));
}
