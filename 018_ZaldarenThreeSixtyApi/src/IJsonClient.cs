namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// A JSON client whose response is read as a plain object (its raw JSON is what callers use).
    /// </summary>
    public interface IJsonClient : IJsonClient<object>
    {
    }
}
