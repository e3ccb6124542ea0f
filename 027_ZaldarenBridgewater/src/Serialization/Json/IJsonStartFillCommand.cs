namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// A JSON command that starts a fill; the path commands after it are filled with it.
    /// </summary>
    public interface IJsonStartFillCommand : IJsonCommand
    {
    }
}
