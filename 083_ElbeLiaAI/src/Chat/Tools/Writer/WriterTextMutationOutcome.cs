/*
 * Result of applying writer text: applied, left unchanged, or rejected.
 */
namespace ElbeLia.AI.Chat.Tools.Writer;

internal enum WriterTextMutationOutcome
{
   Applied,
   Unchanged,
   Rejected
}
