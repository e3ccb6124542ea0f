/*
 * Three shape button actions; Insert is value 0 and therefore the default.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public enum ShapeButtonAction
    {
        Insert,
        Change,
        Picture
    }
}
