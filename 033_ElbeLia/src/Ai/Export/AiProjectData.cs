/*
 * Gathers AI input text into one AiInputChunk per slide, starting from a project, a set of scenes,
 * one scene, slide ids or slides. Every public constructor chains to the private one, which reads
 * the "transcript" player control state to decide whether notes sub-inputs are included. Each then
 * hands its slides to BuildInputs. Only slides whose input type is Slide get a chunk, and chunks
 * that end with no words are filtered out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Model.Player;

namespace ElbeLia.Ai.Export;

[SupportedOSPlatform("windows")]
internal sealed class AiProjectData
{
    private readonly bool includeNotes;

    public IEnumerable<AiInputChunk> AiInputChunks { get; private set; }

    public AiProjectData(IProject project)
        : this(project.Scenes)
    {
    }

    public AiProjectData(IEnumerable<IScene> scenes): this()
    {

        var slideInputs = new List<IAiSlideInput>();
        foreach (var scene in scenes)
        {
            slideInputs.AddRange(scene.Slides.OfType<IAiSlideInput>());
        }

        BuildInputs(slideInputs);
    }

    public AiProjectData(Guid[] slideGuids): this()
    {

        var slides = new List<IAiSlideInput>();
        foreach (var slideGuid in slideGuids)
        {
            var slide = ProjectProvider.Current.GetSlide(slideGuid);
            // A slide that does not implement IAiSlideInput is skipped.
            if (slide is IAiSlideInput aiSlide)
            {
                slides.Add(aiSlide);
            }
        }
        BuildInputs(slides);
    }

    public AiProjectData(IScene scene): this()
    {
        // A null scene yields an empty input set rather than throwing.
        IEnumerable<IAiSlideInput> slideInputs = scene?.Slides.OfType<IAiSlideInput>() ?? Enumerable.Empty<IAiSlideInput>();
        BuildInputs(slideInputs);
    }

    public AiProjectData(IEnumerable<ISlide> slides): this()
    {
        BuildInputs(slides.OfType<IAiSlideInput>());
    }

    /// <summary>
    /// Runs before every public constructor body, so includeNotes is set before BuildInputs
    /// consults it.
    /// </summary>
    private AiProjectData()
    {
        var controlState = ProjectProvider.Current.PlayerData.GetControlState("transcript", null, false);
        includeNotes = controlState;
    }

    private void BuildInputs(IEnumerable<IAiSlideInput> slideInputs)
    {
        var slideInputsList = new List<AiInputChunk>();
        foreach (var slideInput in slideInputs)
        {
            if (IncludeSlideInputType(slideInput.AiSlideInputType))
            {
                var slideInputChunk = new AiInputChunk(slideInput.AiSlideId, slideInput.AiSceneId);
                slideInputsList.Add(slideInputChunk);
                foreach (var inputProvider in slideInput.AiSubInputProviders)
                {
                    foreach (var input in inputProvider.AiSubInputs)
                    {
                        if (IncludeSubInputType(input.AiSubInputType))
                        {
                            foreach (var text in input.AiSubInputText)
                            {
                                slideInputChunk.AddText(text);
                            }
                        }
                    }
                }
            }
        }

        // This is a deferred LINQ filter over the built list, evaluated each time AiInputChunks is
        // enumerated. For example, a slide whose texts were all blank keeps WordCount 0 and is
        // dropped.
        AiInputChunks = slideInputsList.Where(input => input.WordCount > 0);
    }

    private bool IncludeSlideInputType(AiSlideInputType slideInputType)
    {
        return slideInputType == AiSlideInputType.Slide;
    }

    private bool IncludeSubInputType(AiSubInputType subInputType)
    {
        // Non-notes sub-inputs always pass; notes pass only when includeNotes is true.
        return subInputType != AiSubInputType.Notes || includeNotes;
    }
}
