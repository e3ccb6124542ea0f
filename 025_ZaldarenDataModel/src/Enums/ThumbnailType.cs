/*
 * Lists thumbnail sources with their XML tokens; Internal is 0.
 */
using System.Xml.Serialization;


using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The type is named by an assembly-qualified string, so this assembly needs no reference to
    /// it.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.ThumbnailTypeInfo, Zaldaren.Design")]
    public enum ThumbnailType
    {
        [XmlEnum("int")]
        Internal,
        [XmlEnum("cstm")]
        Custom
    }
}
