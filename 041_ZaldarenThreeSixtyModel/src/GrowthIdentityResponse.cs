/*
 * Holds a response whose engagement carries a name, a URL and a pair of integer X and Y
 * parameters, all serialized with MessagePack.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The true argument makes MessagePack key each member by its property name rather than by an
/// integer index.
/// </summary>
[MessagePackObject(true)]
public sealed class GrowthIdentityResponse {
    public StorylineEngagement Engagement {get;set;}
}

[MessagePackObject(true)]
public sealed class StorylineEngagement {
    public string Name {get;set;}
    public string Url {get;set;}
    public StorylineEngagementParameters Parameters {get;set;}
}

[MessagePackObject(true)]
public sealed class StorylineEngagementParameters
{
    public int X {get;set;}
    public int Y {get;set;}
}
