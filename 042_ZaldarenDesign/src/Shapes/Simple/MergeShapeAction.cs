/*
 * Ways to merge shapes: union, exclude, fragment, intersect or subtract. Each is written to XML as
 * its lowercase name.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Shapes.Simple
{
    public enum MergeShapeAction
    {
        [XmlEnum("union")]
        Union,

        [XmlEnum("exclude")] 
        Exclude,

        [XmlEnum("fragment")] 
        Fragment,

        [XmlEnum("intersect")]
        Intersect,

        [XmlEnum("subtract")]
        Subtract
    }
}
