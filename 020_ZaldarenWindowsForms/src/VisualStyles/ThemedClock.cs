/*
 * Clock parts: don't-care 0, root 1 and normal time 2.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum ThemedClock
    {
        ClockDontCare = 0,
        ClockRoot = 1,
        TimeNormal = 2
    }
}
