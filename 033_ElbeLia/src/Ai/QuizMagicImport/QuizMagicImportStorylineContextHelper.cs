/*
 * Supplies the slide ids for quiz import by reading the current Storyline slide from a state
 * provider resolved from the global container.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Zaldaren.Configuration;
using ElbeLia.Ai.ContentGeneration;

namespace ElbeLia.Ai.QuizMagicImport;

/// <summary>
/// Builds Storyline context arguments for AI quiz generation requests.
/// </summary>
internal static class QuizMagicImportStorylineContextHelper
{
    public static IEnumerable<Guid> GetSlideGuidsForQuizImport() {
        var stateProvider = ContainerFactoryBase.Container.Resolve<StorylineStateProvider>();
        var state = stateProvider.GetStorylineState();
        var currentSlideId = state.CurrentSlideId;
        // With no current slide the sequence is empty; otherwise it holds exactly that one slide
        // id.
        if (currentSlideId == Guid.Empty)
        {
            return Array.Empty<Guid>();
        }

        return new[] { currentSlideId };
    }

}
