namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// Marks an object written as one node of a shape's JSON drawing (a path, a fill, a
    /// definition).
    /// </summary>
    public interface IJsonCommand
    {
    }
}
