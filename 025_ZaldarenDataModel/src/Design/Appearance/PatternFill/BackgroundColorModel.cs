/*
 * Theme color under schema "backClr", used as a pattern fill's background color. It adds nothing
 * beyond the schema name and the clone type.
 */
using System;
using Zaldaren.DataModel.Drawing;

namespace Zaldaren.DataModel.Design.Appearance.PatternFill
{
  [Schema("backClr")]
  public sealed class BackgroundColorModel : ThemeColorModel
  {
    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<BackgroundColorModel>(deep);
  }
}
