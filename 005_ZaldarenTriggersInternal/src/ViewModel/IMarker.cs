/*
 * Describes a marker by its integer id and a time held as a double.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IMarker
    {
        int ID { get; }

        double Time { get; }
    }
}
