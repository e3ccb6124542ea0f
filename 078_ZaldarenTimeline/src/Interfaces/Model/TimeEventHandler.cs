/*
 * Handler type for events carrying ITimeEventArgs with an object sender.
 */
namespace Zaldaren.Timeline.Interfaces.Model
{
    public delegate void ITimeEventHandler(object sender, ITimeEventArgs e);
}
