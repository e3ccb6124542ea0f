using System.Linq;
using System;
using Zaldaren.Design;
using ElbeLia.Quiz;
using Zaldaren.Undo;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Support for adding questions to a question bank. While a question bank has no draw slide, its questions never
/// appear in the course, so creating one also adds the question slide that draws from it.
/// </summary>
internal static class QuestionBankDrawSlides
{
    /// <summary>
    /// The draw slides that draw from the specified question bank.
    /// </summary>
    public static IReadOnlyList<ISlide> FindDrawSlides(IProject? project, IScene questionBank)
    {
        // A null project or bank yields an empty list rather than throwing, so callers can test
        // Count without a null check.
        if (project?.Scenes is null || questionBank is null)
        {
            return Array.Empty<ISlide>();
        }

        // Matches on the bank's Guid, so a draw slide in any scene counts, including one inside
        // another question bank.
        return project.Scenes.SelectMany(scene => scene.Slides).Where(slide => slide is IQuestionBankSlide draw
            && draw.QuestionBankID == questionBank.Guid).ToList();
    }

    /// <summary>
    /// The name of a question bank, or its display name when the name is empty.
    /// </summary>
    public static string GetQuestionBankName(IScene questionBank)
        => string.IsNullOrWhiteSpace(questionBank.Name) ? questionBank.DisplayName : questionBank.Name!;

    /// <summary>
    /// An empty question bank with no draw slide, if one already exists. Reusing it keeps the result
    /// deterministic when several are created in one run, and keeps retries from piling up duplicates.
    /// </summary>
    public static IScene? FindEmptyQuestionBank(IStory? story)
        => story?.QuizManager?.QuestionBanks?.FirstOrDefault(bank =>
            bank.Slides.Count == 0 && FindDrawSlides(story, bank).Count == 0);

    /// <summary>
    /// Gets the scene and slide a target denotes: a slide in a scene, or a scene itself.
    /// </summary>
    public static bool TryFindLocation(IProject? project, string? targetId, out IScene? scene, out ISlide? anchor)
    {
        // Both outputs are cleared first so a false result never leaves a stale scene or anchor
        // behind.
        scene = null;
        anchor = null;

        // A blank id or a project without scenes is not a location, so this returns false instead
        // of searching.
        if (string.IsNullOrWhiteSpace(targetId) || project?.Scenes is null)
        {
            return false;
        }

        // Ids are trimmed and compared ignoring case, so " abc " and "ABC" find the same scene or
        // slide.
        string id = targetId.Trim();
        foreach (IScene candidate in project.Scenes)
        {
            // A scene match wins and leaves anchor null, which callers read as "add to the end of
            // this scene".
            if (string.Equals(candidate.UniqueKey, id, StringComparison.OrdinalIgnoreCase))
            {
                scene = candidate;
                return true;
            }

            // The first scene holding a matching slide wins; later scenes are not searched.
            anchor = candidate.Slides.FirstOrDefault(slide => string.Equals(slide.UniqueKey, id, StringComparison.OrdinalIgnoreCase));
            if (anchor is not null)
            {
                scene = candidate;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates one scene named by an instructor, and records the change on the undo group.
    /// </summary>
    public static IScene CreateScene(IProject project, string name, IUndoGroup? undo)
    {
        // The scene list is recorded before New() changes it, so undo can restore the list as it
        // was.
        undo?.Add(project.Scenes);

        // A null from New() becomes an exception, so callers never receive a scene that was not
        // created.
        IScene scene = project.Scenes.New() ?? throw new InvalidOperationException("Could not create scene.");
        scene.Name = name;

        return scene;
    }

    /// <summary>
    /// Adds a draw slide for the specified question bank to a scene, and keeps Next and Previous pointing at
    /// the scene's natural neighbors: the new slide is spliced in just like any inserted slide.
    /// </summary>
    public static ISlide InsertDrawSlide(IScene scene, int? insertIndex, IScene questionBank, string? slideName, IUndoGroup? undo)
    {
        // The slide list is recorded before the insert so undo removes the draw slide again.
        undo?.Add(scene.Slides);

        var drawSlide = new QuestionBankSlide
        {
            Name = slideName,
            QuestionBankID = questionBank.Guid
        };

        // A null insertIndex is passed through unchanged to QuestionService.InsertSlide.
        QuestionService.InsertSlide(scene.Slides, drawSlide, insertIndex);
        // Linking runs after the insert, once the slide has its place in the scene and its
        // neighbors exist.
        SlideNavigationLinker.LinkInsertedSlides([drawSlide], undo);

        return drawSlide;
    }
}
