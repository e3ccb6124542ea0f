/*
 * Event handler signature that receives a sender and ThemeResolveEventArgs.
 */
namespace Zaldaren.Design
{
    public delegate void ThemeResolveEventHandler(object sender, ThemeResolveEventArgs e);
}
