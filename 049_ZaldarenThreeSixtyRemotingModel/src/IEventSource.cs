/*
 * Two parameterless, result-less calls that several interfaces in this namespace inherit,
 * including each one here that declares an event.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IEventSource
    {
        void BeginInit();

        void EndInit();
    }
}
