/*
 * Lists where a video is shown, with XML tokens; InSlide is 0.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The type is named as a string, so this assembly needs no reference to it.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.VideoDisplayModeInfo, Zaldaren.Design")]
    public enum VideoDisplayMode
    {
        [XmlEnum("sld")]
        InSlide,
        [XmlEnum("new")]
        InNewBrowserWindow
    }

}
