/*
 * Delegate for events that carry SlidePageEventArgs.
 */
namespace Zaldaren.Design.Controls
{
    public delegate void SlidePageEventHandler(object sender, SlidePageEventArgs e);
}
