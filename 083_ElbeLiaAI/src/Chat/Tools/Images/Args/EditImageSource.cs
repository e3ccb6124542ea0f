/*
 * Where an image edit tool takes its source image from.
 */
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Images.Args;

[UseOneOfForSchema]
internal enum EditImageSource
{
   Attachment,
   Shape,
   PreviousIteration
}
