using System;
using Zaldaren.Enums;

namespace Zaldaren.Attributes
{
  /// <summary>
  /// Links a FeedBackButtons field to the player string it shows.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class FeedBackButtonsAttribute : Attribute
  {
    public KnownPlayerString PlayerString { get; }

    public FeedBackButtonsAttribute(KnownPlayerString playerString)
    {
      PlayerString = playerString;
    }

    /// <summary>
    /// Returns null when the enum value has no attribute. A value that matches no named field makes
    /// GetField return null, and the call then throws.
    /// </summary>
    public static FeedBackButtonsAttribute GetFeedbackButton(FeedBackButtons feedbackButton)
    {
      var attributes = (FeedBackButtonsAttribute[])feedbackButton.GetType().GetField(feedbackButton.ToString()).GetCustomAttributes(typeof(FeedBackButtonsAttribute), false);
      return attributes.Length == 0 ? null : attributes[0];
    }
  }
}
