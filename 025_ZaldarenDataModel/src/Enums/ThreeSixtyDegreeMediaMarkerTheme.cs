/*
 * Lists marker themes. With no XmlEnum attributes, XmlSerializer writes the member names.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum ThreeSixtyDegreeMediaMarkerTheme
    {
        Light,
        Dark
    }
}
