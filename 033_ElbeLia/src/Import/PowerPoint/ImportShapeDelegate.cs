/*
 * Delegate turning one XML shape node on a slide into an IShape.
 */
using Zaldaren.Design;

namespace ElbeLia.Import.PowerPoint
{
    public delegate IShape ImportShapeDelegate(ISlide slide, System.Xml.XmlNode shapeNode);
}
