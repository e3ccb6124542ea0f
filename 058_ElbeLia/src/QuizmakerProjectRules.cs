/*
 * Supplies the fixed project rules for the quiz product. Capability flags switch features such as
 * states, triggers, cursors and multiple quizzes on or off, and the class names the
 * product-specific types and factories used to create files, packages, players and scenes.
 * Publishing calls GetScenes to place the prompt and message scenes around the base scenes, and
 * the table of contents asks GetTableOfContentsEntryTitle for a user-overridden slide title.
 */
using Bridgewater = Zaldaren.Bridgewater;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Package;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Quizmaker.Publish;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IPlayerQuizManager = ElbeLia.IQuizManager;

namespace ElbeLia
{
    public sealed class QuizmakerProjectRules : IProjectRules
    {
        #region fields

        /// <summary>
        /// One factory instance is shared across calls, unlike ResultSlideFilter, which builds a
        /// new filter on every read.
        /// </summary>
        private readonly ITocEntryFactory tocEntryFactory = new QuizmakerTocEntryFactory();

        #endregion

        #region IProjectRules Members

        public bool SupportsStates
        {
            get { return false; }
        }

        public bool SupportsTriggers
        {
            get { return false; }
        }

        public bool SupportsFinishQuizTrigger
        {
            get { return true; }
        }

        public bool SupportsUnassignedQuizTrigger
        {
            get { return false; }
        }

        public bool SupportsQuestionBankSlideQuizTrigger
        {
            get { return true; }
        }

        public bool SupportsSceneSlideQuizTrigger
        {
            get { return false; }
        }

        public bool SupportsDialShapes
        {
            get { return false; }
        }

        public bool SupportsMotionPaths
        {
            get { return false; }
        }

        public bool SupportsButtonSets
        {
            get { return false; }
        }

        public bool SupportsQuestionForceScroll
        {
            get { return true; }
        }

        public bool SupportsMultipleQuizzes
        {
            get { return false; }
        }

        public bool SupportsCursors
        {
            get { return false; }
        }

        public bool SupportsMenuResultIcons
        {
            get { return true; }
        }

        public bool SupportsCheckedButtonUpgrade
        {
            get { return false; }
        }

        public bool AlwaysPublishPrevButtonHandler
        {
            get { return true; }
        }

        public IResultSlideFilter ResultSlideFilter
        {
            get { return new QuizmakerResultSlideFilter(); }
        }

        public Type QuizzesObjectType
        {
            get
            {
                return typeof(QuizmakerQuizzes);
            }
        }

        public ITocEntryFactory TocEntryFactory
        {
            get { return tocEntryFactory; }
        }

        public Type ResultsInteractionType
        {
            get
            {
                return typeof(QuizmakerResultsInteraction);
            }
        }

        /// <summary>
        /// Returns a fixed file extension, leading dot included.
        /// </summary>
        public string ZaldarenOnlineExtension
        {
            get { return ".qm4"; }
        }

        /// <summary>
        /// Always a concrete color, never null.
        /// </summary>
        public Color? NotesPaneBackgroundColor
        {
            get
            {
                return Color.White;
            }
        }

        public bool SupportsSlideProperties
        {
            get { return false; }
        }

        public bool SupportsSlideNavigationDataSerialization
        {
            get { return false; }
        }

        public ProjectFile CreateProjectFile()
        {
            return new QuizFile();
        }

        public IPackage CreatePackage(string path)
        {
            // FileMode.Create overwrites any existing file at the path, and the package is opened
            // for both reading and writing.
            return new StoryPackage(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
        }

        public IPlayersFactory CreatePlayersFactory(IPlayerProject playerProject)
        {
            // Binds QuizmakerPlayerData and the Quizmaker product code to the shared players
            // factory base.
            return new PlayersFactoryBase<QuizmakerPlayerData>(playerProject, Bridgewater.Frame.eProductCode.Quizmaker, true);
        }

        public void CreatePrintQuizResultsTrigger(Bridgewater.Player.Events.IActionList actions, IPlayerService service, Bridgewater.Player.Objects.bwObject bwObject, ITriggerBase trigger, object context)
        {
            QuizmakerTriggerPublish.CreatePrintQuizResultsTrigger(actions, service, bwObject, trigger, context);
        }
        
        public IPlayerScene CreateMessageScene(string messageSceneName, object quizManager)
        {
            // quizManager must implement the interface aliased as IPlayerQuizManager; any other
            // object makes the cast throw.
            return new QuizMessageScene(messageSceneName, (IPlayerQuizManager)quizManager);
        }

        public void GetScenes(IProject project, IPlayerService playerService, List<IPlayerScene> playerScenes, Func<IList<IPlayerScene>> baseGetScenes)
        {
            // The project must be a Story; any other type makes the cast throw.
            var storyProject = (Story)project;

            // The Project publish bit decides the order. With the bit set, the list becomes
            // prompt, message, then the base scenes. Without it, the base scenes come first and
            // the prompt and message scenes follow. Scenes are appended to the caller's list, so
            // anything already in it stays in front.
            if ((playerService.PublishType & PlayerWriterType.Project) > 0)
            {
                playerScenes.Add(new PromptScene(storyProject.PlayerData));
                playerScenes.Add(CreateMessageScene(storyProject.MessageSceneName, storyProject.QuizManager));
                playerScenes.AddRange(baseGetScenes());
            }
            else
            {
                playerScenes.AddRange(baseGetScenes());
                playerScenes.Add(new PromptScene(storyProject.PlayerData));
                playerScenes.Add(CreateMessageScene(storyProject.MessageSceneName, storyProject.QuizManager));
            }
        }


        public string GetTableOfContentsEntryTitle(ISlide slide)
        {
            // Entries that are not QuizmakerTocSlideEntry become null through the as cast and are
            // skipped by the null check below.
            foreach (QuizmakerTocSlideEntry tocEntry in
                from object tocEntry in slide.Project.TableOfContents.GetToc(null)
                let quizmakerTocSlideEntry = tocEntry as QuizmakerTocSlideEntry
                select quizmakerTocSlideEntry)
            {
                if (tocEntry != null && tocEntry.Slide == slide)
                {
                    // Returns the text of the first entry for this slide whose name was
                    // overridden. If no entry qualifies, the result is null.
                    if (tocEntry.NameOverridden)
                    {
                        return tocEntry.Text;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
