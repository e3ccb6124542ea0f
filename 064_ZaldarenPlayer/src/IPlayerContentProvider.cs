/*
 * Bundles what a writer needs to publish content: the content itself, publish type, cache, publish
 * settings, frame data and rendering engine. It also has a factory for a progress count provider
 * bound to a player service.
 */
using Zaldaren.Configuration;
using Zaldaren.Enums;

namespace Zaldaren.Player;

public interface IPlayerContentProvider
{
    IPlayerContent PlayerContent { get; }

    PlayerWriterType PublishType { get; }

    IPlayerCache Cache { get; }

    IPlayerPublishSettings PlayerPublishSettings { get; }

    IPlayerFrameData PlayerFrameData { get; }

    RenderingEngineType RenderingEngineType { get; }

    IPlayerContentProgressCountProvider CreateContentProgressCountProvider(IPlayerService playerService);
}
