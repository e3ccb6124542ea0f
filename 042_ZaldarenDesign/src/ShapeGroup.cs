/*
 * Shape categories from lines to hotspots; LocalizableDescription points at ShapeGroupInfo for
 * their descriptions.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design;

[LocalizableDescription(typeof(ShapeGroupInfo))]
public enum ShapeGroup
{
    None,
    Line,
    Rectangle,
    Shape,
    Arrow,
    Equation,
    Flowchart,
    Star,
    Callout,
    Caption,
    Button,
    TextBox,
    Hotspot,
}
