/*
 * Names the three kinds of content a generator can produce.
 */
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args.ContentGenerators;

internal enum ContentGenerationType
{
    Summary,
    Question,
    Quiz
}
