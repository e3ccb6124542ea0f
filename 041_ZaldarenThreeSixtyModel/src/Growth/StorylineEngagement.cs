/*
 * Defines MessagePack types, keyed by property name, that pair a name and URL with integer X and Y
 * parameters.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Growth;

[MessagePackObject(true)]
public sealed record StorylineEngagement(string Name,string Url, StorylineEngagementParameters Parameters);

[MessagePackObject(true)]
public sealed class StorylineEngagementParameters
{
    public int X { get; set; }
    public int Y { get; set; }
}
