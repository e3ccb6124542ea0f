/*
 * Supplies the target screen and background image for a splash window.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Internal
{
    internal interface ISplashConfiguration
    {
        Screen TargetScreen { get; }
        IImageContainer GetBackgroundImage();
    }
}
