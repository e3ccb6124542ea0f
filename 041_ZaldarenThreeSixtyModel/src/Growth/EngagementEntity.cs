/*
 * Records one engagement tied to a user and subscription, with optional times it was seen and
 * dismissed.
 */
using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Growth;

[MessagePackObject(true)]
public sealed record EngagementEntity(
    string Id,
    string Name,
    string UserId,
    string SubscriptionId,
    DateTime CreatedAt,
    DateTime? SeenAt,
    DateTime? DismissedAt
);
