/*
 * Pattern fill under schema "patFill": a background color child fetched by type as
 * BackgroundColorModel, and a pattern type value under "type".
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Color = System.Drawing.Color;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
using LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.PatternFill
{
  [ChildElementInfo(typeof(BackgroundColorModel))]
  [Schema("patFill")]
  public sealed class PatternFillModel : ModelCompositeElement
  {
    public static class Defaults
    {
      /// <summary>
      /// Holds the same Default value as the property initializer below.
      /// </summary>
      public const PatternType PatternType = Enums.PatternType.Default;
    }

    public BackgroundColorModel BackColor
    {
      set { SetElement(value); }
      get { return GetElement<BackgroundColorModel>(); }
    }

    [Schema("type")]
    public EnumValue<PatternType> PatternType { get; set; } = Enums.PatternType.Default;

    /// <summary>
    /// Neither constructor assigns BackColor, so it exists only once set or supplied through
    /// base(element).
    /// </summary>
    public PatternFillModel()
    {
    }

    public PatternFillModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    protected override ModelElement CloneModel(Boolean deep)
    {
      return CloneModel<PatternFillModel>(deep);
    }
  }
}
