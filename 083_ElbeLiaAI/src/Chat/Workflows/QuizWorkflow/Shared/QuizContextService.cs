/*
 * Turns a mix of scene, slide, slide-base and shape ids into a text context for quiz work, grouped
 * as scenes, slides, layers and shapes. Each id is first resolved to distinct root slide ids. The
 * slide text is then fetched from the context provider and grouped by the scene each slide belongs
 * to. The two-argument GetContext keeps slides that an earlier context already holds, fetches only
 * the missing ones, and merges both by scene id. Results are written as camel-case YAML through
 * one shared serializer guarded by a lock.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ShapeModel = ElbeLia.AI.Chat.ProjectModel.ShapeModel;
using System.Linq;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

internal sealed class QuizContextService
{
    /// <summary>
    /// Guards the single shared serializer; SerializeToYaml takes this lock around every call to
    /// it.
    /// </summary>
    private static readonly object YamlSerializerLock = new();
    private static readonly ISerializer YamlSerializer = new SerializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .ConfigureDefaultValuesHandling(DefaultValuesHandling.OmitNull)
        .WithEventEmitter(next => new AgencyYamlStringLiteralEventEmitter(next), @where => @where.OnBottom())
        .Build();
    /// <summary>
    /// Asks the provider for slide layers and shape text; CreateContext passes these same args on
    /// every fetch.
    /// </summary>
    private static readonly SlideBaseContextArgs ContextArgs = new()
    {
        SlideLayers = true,
        ShapeContextArgs = new ShapeContextArgs
        {
            Text = true,
        }
    };

    private readonly IContextProvider contextProvider;
    private readonly ProjectModelHelper projectModelHelper;

    public QuizContextService(IContextProvider contextProvider, ProjectModelHelper projectModelHelper)
    {
        this.contextProvider = contextProvider;
        this.projectModelHelper = projectModelHelper;
    }

    public QuizContext GetContext(IEnumerable<string> sourceIds)
    {
        var slideIds = ResolveSourceSlideIds(sourceIds);
        // If nothing resolves, an empty context is returned without calling the provider.
        return slideIds.Length == 0
            ? new QuizContext([])
            : CreateContext(slideIds);
    }

    public QuizContext GetContext(IEnumerable<string> sourceIds, QuizContext availableContext)
    {
        var slideIds = ResolveSourceSlideIds(sourceIds);
        if (slideIds.Length == 0)
        {
            return new QuizContext([]);
        }

        // Example: ids a, b and c are requested, and the available scene S holds a and x. S is
        // kept with only a, and b and c are fetched.
        var requestedSlideIds = slideIds.ToHashSet();
        var selectedAvailableScenes = (availableContext?.Scenes ?? [])
            .Select(scene => new QuizContext.SceneContext(scene.Id, scene.Name, scene.Slides.Where(slide => requestedSlideIds.Contains(slide.Id)).ToArray()))
            .Where(scene => scene.Slides.Length != 0)
            .ToArray();
        var availableSlideIds = selectedAvailableScenes
            .SelectMany(scene => scene.Slides)
            .Select(slide => slide.Id)
            .ToHashSet();
        var missingSlideIds = slideIds
            .Where(id => !availableSlideIds.Contains(id))
            .ToArray();
        // If nothing is missing, CreateContext returns an empty context and makes no provider
        // call.
        var missingContext = CreateContext(missingSlideIds).Scenes;

        // Scenes from both sources merge by id. The name comes from the first scene in each group,
        // so the available copy wins, and duplicate slide ids keep their first entry.
        return new QuizContext(selectedAvailableScenes
            .Concat(missingContext)
            .GroupBy(scene => scene.Id)
            .Select(group => new QuizContext.SceneContext(
                group.Key,
                group.First().Name,
                group.SelectMany(scene => scene.Slides).DistinctBy(slide => slide.Id).ToArray()))
            .ToArray());
    }

    public static string SerializeToYaml(object value)
    {
        lock (YamlSerializerLock)
        {
            return YamlSerializer.Serialize(value);
        }
    }

    public static string SerializeForQuizCreation(QuizContext context)
    {
        // A null context is written as an empty one.
        return SerializeToYaml(context ?? new QuizContext([]));
    }

    internal static QuizContext.ShapeContext? CreateShapeContext(ShapeModelBase shape)
    {
        // Only ShapeModel instances supply PlainText; other shapes contribute alt text alone.
        var text = NormalizeText((shape as ShapeModel)?.PlainText);
        var altText = NormalizeText(shape.AltText);
        // Returns null when neither text has any non-blank content, so callers can drop the shape.
        return text == null && altText == null
            ? null
            : new QuizContext.ShapeContext(shape.Id, shape.DisplayName, shape.Type, text, altText);
    }

    private QuizContext CreateContext(IEnumerable<string> slideIds)
    {
        var requestedSlideIds = slideIds.Distinct().ToArray();
        if (requestedSlideIds.Length == 0)
        {
            return new QuizContext([]);
        }

        var slides = contextProvider.GetSlidesContext(requestedSlideIds, ContextArgs);
        // Slides whose id maps to no slide or scene have a null key and are dropped.
        var scenes = slides
            .GroupBy(slide => projectModelHelper.GetSlideFromId(slide.Id)?.Scene)
            .Where(group => group.Key != null)
            .Select(group => new QuizContext.SceneContext(
                group.Key!.UniqueKey,
                group.Key.Name,
                group.Select(CreateSlideContext).ToArray()))
            .ToArray();

        return new QuizContext(scenes);
    }

    private string[] ResolveSourceSlideIds(IEnumerable<string> sourceIds)
    {
        // Removes blank ids and duplicates before and after resolution, so a scene plus one of its
        // own slides yields that slide only once.
        return (sourceIds ?? [])
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .Distinct()
            .SelectMany(ResolveSourceSlideIds)
            .Distinct()
            .ToArray();
    }

    private IEnumerable<string> ResolveSourceSlideIds(string sourceId)
    {
        // Checks run in the order scene, slide, slide base, shape, and the first match wins.
        // Anything below a scene maps to its root slide when one exists, and an unknown id yields
        // nothing.
        if (projectModelHelper.GetSceneFromId(sourceId) is IScene scene)
        {
            return scene.Slides.Select(sceneSlide => sceneSlide.UniqueKey);
        }

        if (projectModelHelper.GetSlideFromId(sourceId) is ISlide slide)
        {
            return [slide.RootSlide?.UniqueKey ?? slide.UniqueKey];
        }

        if (projectModelHelper.GetSlideBaseFromId(sourceId) is ISlideBase slideBase)
        {
            return [slideBase.RootSlide?.UniqueKey ?? slideBase.UniqueKey];
        }

        return projectModelHelper.GetShapeFromId(sourceId)?.Slide is { } shapeSlide
            ? [shapeSlide.RootSlide?.UniqueKey ?? shapeSlide.UniqueKey]
            : [];
    }

    private static QuizContext.SlideContext CreateSlideContext(SlideModel slide)
    {
        // The slide itself serves as the base layer, and a null SlideLayers counts as no layers.
        return new QuizContext.SlideContext(
            slide.Id,
            slide.DisplayName,
            CreateLayerContext(slide, "Base Layer"),
            (slide.SlideLayers ?? []).Select(layer => CreateLayerContext(layer, layer.DisplayName)).ToArray());
    }

    private static QuizContext.LayerContext CreateLayerContext(SlideModelBase layer, string name)
    {
        return new QuizContext.LayerContext(
            layer.Id,
            name,
            (layer.Shapes ?? []).Select(CreateShapeContext).Where(shape => shape != null).ToArray()!);
    }

    private static string NormalizeText(string? text)
    {
        // Blank text becomes null, and the OmitNull setting then leaves that field out of the
        // YAML.
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        return AgencyMultilineText.TrimTrailingWhitespacePerLine(
            AgencyMultilineText.NormalizeLineBreaks(text));
    }
}
