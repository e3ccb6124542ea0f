/*
 * Kinds of content a content generator tool can produce.
 */
namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal enum ContentGenerationType
{
   Summary,
   Question,
   Quiz,
}
