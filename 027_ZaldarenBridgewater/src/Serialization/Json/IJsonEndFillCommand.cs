namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// A JSON command that ends the current fill.
    /// </summary>
    public interface IJsonEndFillCommand : IJsonCommand
    {
    }
}
