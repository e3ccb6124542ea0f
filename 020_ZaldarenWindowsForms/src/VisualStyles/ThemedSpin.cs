/*
 * Spin part states with explicit values: SpinDown 2 to 5, SpinDownHorz 6 to 9, SpinUp 10 to 13,
 * SpinUpHorz 14 to 17, each block ordered normal, hot, pressed, disabled; here Down comes before
 * Up, unlike ThemedPage.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum ThemedSpin
    {
        SpinDontCare = 0,
        SpinRoot = 1,
        SpinDownNormal = 2,
        SpinDownHot = 3,
        SpinDownPressed = 4,
        SpinDownDisabled = 5,
        SpinDownHorzNormal = 6,
        SpinDownHorzHot = 7,
        SpinDownHorzPressed = 8,
        SpinDownHorzDisabled = 9,
        SpinUpNormal = 10,
        SpinUpHot = 11,
        SpinUpPressed = 12,
        SpinUpDisabled = 13,
        SpinUpHorzNormal = 14,
        SpinUpHorzHot = 15,
        SpinUpHorzPressed = 16,
        SpinUpHorzDisabled = 17,
    }
}
