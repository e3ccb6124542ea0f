/*
 * Lists where a web object is shown. With no XmlEnum tokens, XmlSerializer writes the member
 * names.
 */
using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.WebObjectDisplayModeInfo, Zaldaren.Design")]
    public enum WebObjectDisplayMode
    {
        InSlide,
        InNewBrowserWindow
    }
}
