using System;
using System.ComponentModel;

namespace Zaldaren.Attributes
{
  /// <summary>
  /// Places a pictogram in a group with an optional order, offset and rotation; inherits
  /// DescriptionAttribute for its description text.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class PictogramAttribute : DescriptionAttribute
  {
    public readonly Enums.PictogramGroup Group;
    public readonly int XOffset;
    public readonly int YOffset;
    public readonly int Rotation;
    public readonly int Order;

    /// <summary>
    /// An Order of 0 or less falls back to the enum's numeric value. For example, Order 0 on a
    /// value equal to 7 sorts as 7.
    /// </summary>
    public int GetSortOrder(Enums.Pictogram pictoGram)
    {
      if (this.Order > 0) return this.Order;

      return (int) pictoGram;
    }

    public PictogramAttribute(Enums.PictogramGroup pictogramGroup, int order = 0 ,int xOffset = 0, int yOffset = 0, int rotation = 0)
    {
      this.Group = pictogramGroup;
      this.Order = order;
      this.XOffset = xOffset;
      this.YOffset = yOffset;
      this.Rotation = rotation;
    }

    /// <summary>
    /// Returns null when the enum value has no attribute.
    /// </summary>
    public static PictogramAttribute GetPictogram(Enums.Pictogram pictoGram)
    {
      var attributes = (PictogramAttribute[])pictoGram.GetType().GetField(pictoGram.ToString()).GetCustomAttributes(typeof(PictogramAttribute), false);
      return attributes.Length == 0 ? null : attributes[0];
    }
  }
}
