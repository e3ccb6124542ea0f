/*
 * Three gradient variations; None is value 0 and therefore the default.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public enum GradientVariation
    {
        None,
        Light,
        Dark
    }
}
