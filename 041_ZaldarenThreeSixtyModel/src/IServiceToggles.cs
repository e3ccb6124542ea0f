namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Feature switches for the current user. The same flags also appear on ISession.
  /// </summary>
  public interface IServiceToggles
  {
    /// <summary>
    /// Returns an indication of whether team slides are enabled
    /// </summary>
    bool IsTeamSlidesEnabled { get; }
    bool IsTeamMediaEnabled { get; }
    bool IsPublishToReviewEnabled { get; }
    bool IsReachEnabled { get; }
    bool IsRiseEnabled { get; }
    bool IsTextToSpeechEnabled { get; }
  }
}
