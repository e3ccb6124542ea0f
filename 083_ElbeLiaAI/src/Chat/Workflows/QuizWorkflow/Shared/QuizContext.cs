using System.Linq;
using YamlDotNet.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// The source content that quiz questions are written from, as the quiz agents read it (serialized
/// to YAML): the scenes, their slides, each slide's base layer and slide layers, and the text and alt
/// text of their shapes.
/// </summary>
internal sealed record QuizContext(QuizContext.SceneContext[] Scenes)
{
    /// <summary>
    /// Every slide of every scene, in order.
    /// </summary>
    [YamlIgnore]
    public SlideContext[] Slides => (Scenes ?? []).SelectMany(scene => scene.Slides ?? []).ToArray();

    internal sealed record SceneContext(string Id, string Name, SlideContext[] Slides);

    internal sealed record SlideContext(string Id, string Name, LayerContext BaseLayer, LayerContext[] Layers);

    internal sealed record LayerContext(string Id, string Name, ShapeContext[] Shapes);

    internal sealed record ShapeContext(string Id, string Name, string Type, string Text, string AltText);
}
