/*
 * Page part states with explicit values: Up 2 to 5, Down 6 to 9, UpHorz 10 to 13 and DownHorz 14
 * to 17. Each block runs normal, hot, pressed, disabled.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    // Defining the page part and states
    public enum ThemedPage
    {
        PageDontCare = 0,
        PageRoot = 1,
        UpNormal = 2,
        UpHot = 3,
        UpPressed = 4,
        UpDisabled = 5,
        DownNormal = 6,
        DownHot = 7,
        DownPressed = 8,
        DownDisabled = 9,
        UpHorzNormal = 10,
        UpHorzHot = 11,
        UpHorzPressed = 12,
        UpHorzDisabled = 13,
        DownHorzNormal = 14,
        DownHorzHot = 15,
        DownHorzPressed = 16,
        DownHorzDisabled = 17,
    }
}
