/*
 * A shape command that also exposes its path as a string.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonPathCommand : IJsonCreateShapeCommand, IJsonCommand
    {
        string Path { get; }
    }
}
