namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// The 360 desktop service's and app's JSON-RPC configuration: the 360 stream, whatever the
/// channel (the channel-bound streams are the authoring program's, see
/// StorylineJsonRpcConfigurationFactory).
/// </summary>
public sealed class JsonRpcConfigurationFactory : IJsonRpcConfigurationFactory
{
    public IJsonRpcConfiguration Create()
    {
        return new JsonRpcConfiguration();
    }
}
