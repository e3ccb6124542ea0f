/*
 * Writer text enums: why a change was rejected, with None when it wasn't; whether a proposal
 * inserts or replaces; and the state of a replace.
 */
namespace ElbeLia.AI.Chat.Tools.Writer;

internal enum WriterTextRejectionReason
{
   None,
   UnsupportedView,
   WrongSlide,
   MissingContent,
   AmbiguousTarget,
   StaleContext,
   IneligibleTarget
}

internal enum WriterTextProposalAction
{
   Insert,
   Replace
}

internal enum WriterReplaceState
{
   Unavailable,
   Available,
   Replaced,
   AwayFromTarget
}
