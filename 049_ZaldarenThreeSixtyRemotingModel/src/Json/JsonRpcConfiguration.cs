using MessagePack;
using MessagePack.Resolvers;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// The JSON-RPC link to the desktop service: the named stream it is opened over and the MessagePack
/// options both ends use. The 360 app's service uses the default stream; each Storyline channel's
/// service has a stream of its own.
/// </summary>
public sealed class JsonRpcConfiguration : IJsonRpcConfiguration
{
    /// <summary>
    /// Ends the names of the channel's JSON-RPC objects (the stream and the service's wait handles).
    /// </summary>
    public const string NameSuffix = ".JsonRpc";

    public const string StorylineLocalStreamName = "Zaldaren.Storyline.Local.DesktopService" + NameSuffix;
    public const string StorylineCanaryStreamName = "Zaldaren.Storyline.Canary.DesktopService" + NameSuffix;
    public const string StorylineDevStreamName = "Zaldaren.Storyline.Dev.DesktopService" + NameSuffix;
    public const string StorylineBetaStreamName = "Zaldaren.Storyline.Beta.DesktopService" + NameSuffix;
    public const string StorylineStableStreamName = "Zaldaren.Storyline.Stable.DesktopService" + NameSuffix;

    private const string ThreeSixtyStreamName = "Zaldaren.ThreeSixty.DesktopService" + NameSuffix;

    /// <summary>
    /// The formatters of every model the link carries: the culture and event-args formatters, then
    /// the generated resolvers of the remoting model, the 360 model, the configuration and the
    /// drawing parts, and the standard resolver for the rest.
    /// </summary>
    private static readonly MessagePackSerializerOptions SerializerOptions = MessagePackSerializerOptions.Standard.WithResolver(
        CompositeResolver.Create(
            CultureInfoResolver.Instance,
            EventArgsResolver.Instance,
            RemotingModelGeneratedMessagePackResolver.Instance,
            GeneratedMessagePackResolver.Instance,
            ConfigurationGeneratedMessagePackResolver.Instance,
            DrawingGeneratedMessagePackResolver.Instance,
            StandardResolver.Instance));

    public JsonRpcConfiguration()
        : this(ThreeSixtyStreamName)
    {
    }

    public JsonRpcConfiguration(string namedStreamName)
    {
        NamedStreamName = namedStreamName;
    }

    public string NamedStreamName { get; }

    public MessagePackSerializerOptions GetSerializerOptions()
    {
        return SerializerOptions;
    }
}
