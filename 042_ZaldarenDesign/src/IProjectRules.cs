/*
 * Declares per-project-kind rules. Feature flags say which editing and quiz features a project
 * supports. Factories create project files, packages, players, quiz result print triggers and
 * message scenes, and hooks supply scene lists and table-of-contents titles.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using Zaldaren.Package;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;
using System;
using System.Drawing;

namespace Zaldaren.Design
{
    public interface IProjectRules
    {
        bool SupportsStates { get; }
        bool SupportsTriggers { get; }
        bool SupportsFinishQuizTrigger { get;  }
        bool SupportsUnassignedQuizTrigger { get; }
        bool SupportsQuestionBankSlideQuizTrigger { get; }
        bool SupportsSceneSlideQuizTrigger { get; }
        bool SupportsDialShapes { get; }
        bool SupportsMotionPaths { get; }
        bool SupportsButtonSets { get; }
        bool SupportsQuestionForceScroll { get; }

        bool SupportsMultipleQuizzes { get;  }
        bool SupportsCursors { get;  }
        bool SupportsMenuResultIcons { get; }

        bool SupportsCheckedButtonUpgrade { get; }

        bool AlwaysPublishPrevButtonHandler { get; }

        IResultSlideFilter ResultSlideFilter { get; }
        /// <summary>
        /// These are given as Type objects, not instances.
        /// </summary>
        Type QuizzesObjectType { get; }
        ITocEntryFactory TocEntryFactory { get; }

        Type ResultsInteractionType { get; }

        string ZaldarenOnlineExtension { get; }
        /// <summary>
        /// Nullable, so a rule set can leave the notes pane color unset.
        /// </summary>
        public Color? NotesPaneBackgroundColor { get; }

        public bool SupportsSlideProperties { get; }
        public bool SupportsSlideNavigationDataSerialization { get; }

        // Methods
        ProjectFile CreateProjectFile();
        IPackage CreatePackage(string path);
        IPlayersFactory CreatePlayersFactory(IPlayerProject playerProject);
        void CreatePrintQuizResultsTrigger(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context); 
        IPlayerScene CreateMessageScene(string messageSceneName, object quizManager);

        /// <summary>
        /// Fills the supplied playerScenes list instead of returning one. baseGetScenes is passed
        /// in so an implementation can reuse the list that callback returns.
        /// </summary>
        void GetScenes(IProject project, IPlayerService playerService, List<IPlayerScene> playerScenes, Func<IList<IPlayerScene>> baseGetScenes);
        string GetTableOfContentsEntryTitle(ISlide slide);
    }
}
