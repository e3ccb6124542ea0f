/*
 * A JSON command that reports its stroke width as an integer.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonStrokeWidthProvider : IJsonCommand
    {
        int GetStrokeWidth();
    }
}
