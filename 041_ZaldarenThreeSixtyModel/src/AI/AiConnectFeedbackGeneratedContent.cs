/*
 * Holds generated input and output as plain strings, plus a string map of metadata.
 */
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectFeedbackGeneratedContent
{
    public string Input { get; set; }
    public string Output { get; set; }
    public Dictionary<string, string> Metadata { get; set; }
}
