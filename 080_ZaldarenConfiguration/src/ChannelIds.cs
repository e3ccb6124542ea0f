using System;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Configuration;

public static class ChannelIds
{
  public const string Local = "local";
  public const string Canary = "canary";
  public const string Dev = "dev";
  public const string Beta = "beta";
  public const string Stable = "stable";
  public const string Perpetual = "perpetual";
  public const string Enterprise = "enterprise";

  /// <summary>
  /// Matching is case-insensitive. Only local, canary and dev are non-production; null or any
  /// unknown channel counts as production.
  /// </summary>
  public static bool IsProductionChannel(string channelId)
    => channelId?.ToLowerInvariant() switch
    {
      Local => false,
      Canary => false,
      Dev => false,
      // Beta, Stable, Perpetual, Enterprise and any other channels are production channels (to be safe)
      _ => true
    };
}
