/*
 * Kinds of reference groups, and kinds of target a reference can navigate to.
 */
namespace ElbeLia.AI.Chat.Tools.References;

internal enum ProjectReferenceGroupKind
{
   Scene,
   ContentMaster,
   FeedbackMaster
}

internal enum ProjectReferenceNavigationTargetKind
{
   None,
   Shape,
   Trigger,
   SlideBase,
   Scene,
   SlideNotes
}
