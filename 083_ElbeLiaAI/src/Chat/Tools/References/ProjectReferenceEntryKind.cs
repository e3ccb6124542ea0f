/*
 * Kinds of entries a project reference listing can contain.
 */
namespace ElbeLia.AI.Chat.Tools.References;

internal enum ProjectReferenceEntryKind
{
   Location,
   Trigger,
   Shape,
   Other
}
