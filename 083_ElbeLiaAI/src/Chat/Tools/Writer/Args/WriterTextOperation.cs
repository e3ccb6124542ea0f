/*
 * Whether writer text creates new text or replaces a shape's text.
 */
namespace ElbeLia.AI.Chat.Tools.Writer.Args;

internal enum WriterTextOperation
{
   Create,
   ReplaceShape
}
