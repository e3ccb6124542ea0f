using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Package;
using Zaldaren.Player;
using ElbeLia.Publish;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia;

/// <summary>
/// Rules for the program's own projects (stories): states, triggers, cursors, motion paths,
/// button sets and several quizzes are supported; the prompt and message scenes come with the
/// scenes themselves, and a table of contents keeps the slides' own titles.
/// </summary>
public sealed class StorylineProjectRules : IProjectRules
{
    private readonly ITocEntryFactory tocEntryFactory = new TocEntryFactory();

    public bool SupportsStates => true;

    public bool SupportsTriggers => true;

    public bool SupportsFinishQuizTrigger => true;

    public bool SupportsUnassignedQuizTrigger => true;

    public bool SupportsQuestionBankSlideQuizTrigger => true;

    public bool SupportsSceneSlideQuizTrigger => true;

    public bool SupportsDialShapes => true;

    public bool SupportsMotionPaths => true;

    public bool SupportsButtonSets => true;

    public bool SupportsQuestionForceScroll => false;

    public bool SupportsMultipleQuizzes => true;

    public bool SupportsCursors => true;

    public bool SupportsMenuResultIcons => false;

    public bool SupportsCheckedButtonUpgrade => true;

    public bool AlwaysPublishPrevButtonHandler => false;

    public IResultSlideFilter ResultSlideFilter => new StorylineResultSlideFilter();

    public Type QuizzesObjectType => typeof(Quizzes);

    public ITocEntryFactory TocEntryFactory => tocEntryFactory;

    public Type ResultsInteractionType => typeof(ResultsInteraction);

    public string ZaldarenOnlineExtension => ".story";

    public Color? NotesPaneBackgroundColor => null;

    public bool SupportsSlideProperties => true;

    public bool SupportsSlideNavigationDataSerialization => true;

    public ProjectFile CreateProjectFile() => new StoryFile();

    public IPackage CreatePackage(string path) => new StoryPackage(path, FileMode.Create, FileAccess.ReadWrite);

    public IPlayersFactory CreatePlayersFactory(IPlayerProject playerProject) =>
        new PlayersFactoryBase<StorylinePlayerData>(playerProject, eProductCode.Storyline, false);

    public void CreatePrintQuizResultsTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context) =>
        StorylineTriggerPublish.CreatePrintQuizResultsTrigger(actions, service, bwObject, trigger, context);

    public IPlayerScene CreateMessageScene(string messageSceneName, object quizManager) =>
        new exMessageScene(messageSceneName, (IQuizManager)quizManager);

    /// <summary>
    /// A story's scenes bring their own prompt and message scenes, so only the base scenes are
    /// listed.
    /// </summary>
    public void GetScenes(IProject project, IPlayerService playerService, List<IPlayerScene> playerScenes, Func<IList<IPlayerScene>> baseGetScenes) =>
        playerScenes.AddRange(baseGetScenes());

    /// <summary>
    /// Slides keep their own titles in the table of contents.
    /// </summary>
    public string GetTableOfContentsEntryTitle(ISlide slide) => null;
}
