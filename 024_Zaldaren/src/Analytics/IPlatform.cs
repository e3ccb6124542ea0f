/*
 * Read-only manufacturer and model strings, with no setters exposed.
 */
namespace Zaldaren.Analytics
{
    internal interface IPlatform
    {
        string Manufacturer { get; }

        string Model { get; }
    }
}
