/*
 * Maps each ShapeGroup value to a localized display string taken from resource tables, failing for
 * any value outside the listed cases.
 */
using System;
namespace Zaldaren.Design;

public static class ShapeGroupInfo
{
    public static string GetDescription(this ShapeGroup shapeGroup)
    {
        // None reads from the shared Zaldaren.Resources table while the other groups use this
        // project's Properties.Resources; any unlisted value, including an undefined integer cast
        // to ShapeGroup, throws ArgumentOutOfRangeException naming the parameter.
        return shapeGroup switch
               {
                   ShapeGroup.None      => Zaldaren.Resources.Properties.Resources.None,
                   ShapeGroup.Line      => Properties.Resources.Line,
                   ShapeGroup.Rectangle => Properties.Resources.Rectangle,
                   ShapeGroup.Shape     => Properties.Resources.Shape,
                   ShapeGroup.Arrow     => Properties.Resources.Arrow,
                   ShapeGroup.Equation  => Properties.Resources.Equation,
                   ShapeGroup.Flowchart => Properties.Resources.Flowchart,
                   ShapeGroup.Star      => Properties.Resources.Star,
                   ShapeGroup.Callout   => Properties.Resources.Callout,
                   ShapeGroup.Caption   => Properties.Resources.Caption,
                   ShapeGroup.Button    => Properties.Resources.Button,
                   ShapeGroup.TextBox   => Properties.Resources.TextBox,
                   ShapeGroup.Hotspot   => Properties.Resources.Hotspot,
                   _                    => throw new ArgumentOutOfRangeException(nameof(shapeGroup))
               };
    }
}
