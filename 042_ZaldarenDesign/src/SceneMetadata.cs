using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;

namespace Zaldaren.Design;

/// <summary>
/// A scene as the project's metadata lists it, with the metadata of its slides in order.
/// </summary>
public sealed class SceneMetadata : ISceneMetadata
{
    public SceneMetadata(IScene scene)
    {
        Id = scene.Guid.ToString();
        Name = scene.DisplayName;
        SlideMetadatas = scene.GetSlides().Select(slide => (ISlideMetadata)new SlideMetadata(slide)).ToList();
    }

    public string Id { get; }

    public string Name { get; }

    public IList<ISlideMetadata> SlideMetadatas { get; }
}
