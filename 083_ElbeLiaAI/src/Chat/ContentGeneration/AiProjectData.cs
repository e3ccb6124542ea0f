/*
 * Collects the text of AI-eligible slides into one AiInputChunk per slide, each tagged with its
 * slide and scene IDs. Every public constructor gathers IAiSlideInput slides from its source and
 * hands them to BuildInputs. Sources are a project, scenes, one scene, a slide list, or GUIDs
 * looked up in the current project. Constructor chaining runs the private constructor first in
 * every case, so the notes setting is known before any sub-input is filtered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Model.Player;

#nullable enable

namespace ElbeLia.AI.Chat.ContentGeneration;

internal sealed class AiProjectData
{
    /// <summary>
    /// Holds the transcript control state and decides whether note sub-inputs are kept.
    /// </summary>
    private readonly bool includeNotes;

    public IEnumerable<AiInputChunk> AiInputChunks { get; private set; }

    public AiProjectData(IProject project)
        : this(project.Scenes)
    {
    }

    public AiProjectData(IEnumerable<IScene> scenes)
        : this()
    {
        var inputs = new List<IAiSlideInput>();

        foreach (var scene in scenes)
        {
            inputs.AddRange(scene.Slides.OfType<IAiSlideInput>());
        }

        BuildInputs(inputs);
    }

    public AiProjectData(Guid[]? slideGuids)
        : this()
    {
        var inputs = new List<IAiSlideInput?>();

        // A null array throws here; unknown GUIDs are skipped, and slides that are not
        // IAiSlideInput are skipped too.
        foreach (var guid in slideGuids!)
        {
            var slide = ProjectProvider.Current.GetSlide(guid);

            if (slide is IAiSlideInput aiSlide)
                inputs.Add(aiSlide);
        }

        BuildInputs(inputs);
    }

    public AiProjectData(IScene scene)
        : this()
    {
        // A null scene produces no chunks.
        var inputs = scene?.Slides.OfType<IAiSlideInput>() ?? [];

        BuildInputs(inputs);
    }

    public AiProjectData(IEnumerable<ISlide> slides)
        : this()
    {
        var inputs = slides.OfType<IAiSlideInput>();

        BuildInputs(inputs);
    }

    private AiProjectData()
    {
        // Reads the "transcript" player control state from the current project, once per instance.
        includeNotes = ProjectProvider.Current.PlayerData.GetControlState("transcript", null);
    }

    private void BuildInputs(IEnumerable<IAiSlideInput?> slideInputs)
    {
        var inputs = new List<AiInputChunk>();

        foreach (var input in slideInputs!)
        {
            // Only slides whose input type is None are kept. Each kept slide gets a chunk before
            // its text is added, so a slide with no text still gets a chunk at first.
            if (!IncludeSlideInputType(input!.AiSlideInputType))
                continue;

            var inputChunk = new AiInputChunk(input.AiSlideId, input.AiSceneId);
            inputs.Add(inputChunk);

            foreach (var provider in input.AiSubInputProviders)
            {
                foreach (var subInput in provider.AiSubInputs)
                {
                    // Note sub-inputs are skipped unless the transcript setting is on. All other
                    // sub-input types pass.
                    if (!IncludeSubInputType(subInput.AiSubInputType))
                        continue;

                    foreach (var text in subInput.AiSubInputText)
                    {
                        inputChunk.AddText(text);
                    }
                }
            }
        }

        // Chunks with no words after de-duplication are dropped here. The Where is lazy, so it is
        // re-evaluated on each enumeration of the already built list.
        AiInputChunks = inputs.Where(input => input.WordCount > 0);
    }

    private bool IncludeSlideInputType(AiSlideInputType slideInputType)
    {
        return slideInputType == AiSlideInputType.None;
    }

    private bool IncludeSubInputType(AiSubInputType subInputType)
    {
        return subInputType != AiSubInputType.Note || includeNotes;
    }
}
