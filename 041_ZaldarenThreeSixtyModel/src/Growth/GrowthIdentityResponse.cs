/*
 * Pairs a storyline engagement with a list of campaigns for MessagePack serialization by member
 * name.
 */
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Growth;

[MessagePackObject(true)]
public sealed record GrowthIdentityResponse(
    StorylineEngagement Engagement,
    List<Campaign> Campaigns
);
