using System;
using Zaldaren.Enums;

namespace Zaldaren.Attributes
{
  /// <summary>
  /// Links a ResultButtons field to the player string it shows.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class ResultButtonsAttribute : Attribute
  {
    public KnownPlayerString PlayerString { get; }

    public ResultButtonsAttribute(KnownPlayerString playerString)
    {
      PlayerString = playerString;
    }

    /// <summary>
    /// Returns null when the enum value has no attribute; a value that matches no named field
    /// throws.
    /// </summary>
    public static ResultButtonsAttribute GetResultButton(ResultButtons resultButton)
    {
      var attributes = (ResultButtonsAttribute[])resultButton.GetType().GetField(resultButton.ToString()).GetCustomAttributes(typeof(ResultButtonsAttribute), false);
      return attributes.Length == 0 ? null : attributes[0];
    }
  }
}
