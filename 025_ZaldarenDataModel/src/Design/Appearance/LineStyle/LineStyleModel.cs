/*
 * Line styling under schema "lineStyle": an arrow child element plus width, width scale, cap,
 * compound, dash and join values under short attribute names. The nested Defaults class repeats
 * each starting value as a constant. Its Arrow section matches ArrowModel's scale of 1f and the
 * Default type and size of both arrow ends.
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

namespace Zaldaren.DataModel.Design.Appearance.LineStyle
{
  [ChildElementInfo(typeof(ArrowModel))]
  [Schema("lineStyle")]
  public sealed class LineStyleModel : ModelCompositeElement
  {
    /// <summary>
    /// These constants mirror the initializers below, and nothing here links them, so changing a
    /// starting value means editing both places.
    /// </summary>
    public static class Defaults
    {
      public static class Arrow
      {
        public const Single Scale = 1f;

        public static class Begin
        {
          public const Enums.ArrowType Type = Enums.ArrowType.Default;
          public const Enums.ArrowSize Size = Enums.ArrowSize.Default;
        }

        public static class End
        {
          public const Enums.ArrowType Type = Enums.ArrowType.Default;
          public const Enums.ArrowSize Size = Enums.ArrowSize.Default;
        }
      }
      public const Single LineWidthScale = 1f;
      public const Single LineWidth = 0f;
      public const Enums.CapType LineCapType = Enums.CapType.Default;
      public const Enums.CompoundType LineCompoundType = Enums.CompoundType.Custom;
      public const Enums.DashType LineDashType = Enums.DashType.Custom;
      public const Enums.JoinType LineJoinType = Enums.JoinType.Default;
    }
    public ArrowModel Arrow
    {
      set { SetElement(value); }
      get { return GetElement<ArrowModel>(); }
    }

    /// <summary>
    /// This "scale" belongs to the line style itself and is separate from the "scale" on the
    /// ArrowModel child.
    /// </summary>
    [Schema("scale")]
    public SingleValue LineWidthScale { get; set; } = 1f;

    [Schema("w")]
    public SingleValue LineWidth { get; set; } = 0f;

    [Schema("cap")]
    public EnumValue<CapType> LineCapType { get; set; } = Enums.CapType.Default;

    /// <summary>
    /// Compound and dash start at Custom, while cap and join start at Default.
    /// </summary>
    [Schema("cmpnd")]
    public EnumValue<CompoundType> LineCompoundType { get; set; } = Enums.CompoundType.Custom;

    [Schema("dash")]
    public EnumValue<DashType> LineDashType { get; set; } = Enums.DashType.Custom;

    [Schema("join")]
    public EnumValue<JoinType> LineJoinType { get; set; } = Enums.JoinType.Default;

    /// <summary>
    /// Neither constructor creates the Arrow child; it comes only from assignment or from
    /// base(element).
    /// </summary>
    public LineStyleModel()
    {
    }

    public LineStyleModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<LineStyleModel>(deep);
  }
}
