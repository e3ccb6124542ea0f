/*
 * Holds a campaign's name, date window and engagements as a MessagePack record keyed by member
 * names.
 */
using System;
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Growth;

[MessagePackObject(true)]
public sealed record Campaign(
    DateTime EndDate,
    List<EngagementEntity> Engagements,
    string Name,
    DateTime StartDate
);
