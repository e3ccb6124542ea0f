/*
 * Returns the raw window rectangle unscaled; used for Windows 7 and unrecognized versions.
 */
using System.Drawing;

namespace Zaldaren.Runtime.Remoting
{
    internal sealed class LegacyWindowRectCalculator : WindowRectCalculatorBase
    {
        protected override Rectangle ScaleWindowRectForCurrentDpi(IWindow window, Rectangle initialWindowRect)
        {
            return initialWindowRect;
        }
    }
}
