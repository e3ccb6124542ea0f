/*
 * Builds the prompt shown when a quiz's time limit runs out. Its single OK button closes the
 * prompt and jumps to the quiz's result slide when that slide exists. When output is split into
 * per-language folders, the title, text and button label are passed as functions of the language.
 * Otherwise they are resolved once, from the publish language or the default strings.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.Publishing;


namespace ElbeLia.Publish
{
    internal sealed class TimerPromptSlide : Zaldaren.Design.Publish.PromptSlide
    {
        private readonly Story story;
        private readonly IQuiz quiz;

        /// <summary>
        /// The id comes from the quiz, so the prompt is tied to the quiz that owns it.
        /// </summary>
        public override string Id => quiz.TimerPromptSlideId;

        public TimerPromptSlide(Story story, IQuiz quiz)
        {
            this.story = story;
            this.quiz = quiz;
        }

        public override Zaldaren.Bridgewater.Player.Objects.bwSlide GetSlideObject(IPlayerService playerService, Zaldaren.Bridgewater.Player.Objects.bwISlideContainer slideContainer)
        {
            // Stays empty when the quiz has no result slide that the story can find, so the OK
            // button then carries no actions.
            var actions = new Zaldaren.Bridgewater.Player.Actions.bwAction[0];
            // Looked up on each build, so a result slide removed from the story simply leaves the
            // button without navigation.
            var resultSlide = story.GetSlide(quiz.ResultSlideGuid);
            if (resultSlide != null)
            {
                actions = new Zaldaren.Bridgewater.Player.Actions.bwAction[]
                {
                    new Zaldaren.Bridgewater.Player.Actions.Navigation.bwActCloseWindowGotoAndPlay(
                        PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey),
                        Zaldaren.Bridgewater.Player.Objects.eValueType.str,
                        "_current",
                        Zaldaren.Bridgewater.Player.Windows.eWndType.normal)
                };
            }

            // Each language folder needs its own text, so the strings are deferred as lambdas that
            // take the language.
            if (playerService.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
            {

                return PlayerPromptCreator.CreateMessageBox(
                    playerService,
                    Id,
                    lang => playerService.PlayerFrameData.GetKnownStringForLanguage(lang, KnownPlayerString.TimeLimitExceeded),
                    lang => playerService.PlayerFrameData.GetKnownStringForLanguage(lang, KnownPlayerString.TimeLimitText),
                    new List<MessageBoxButton>
                    {
                        new MessageBoxButton(
                            lang => playerService.PlayerFrameData.GetKnownStringForLanguage(lang, KnownPlayerString.Ok),
                            actions)
                    });
            }

            // Multi-language projects take the string for the publish language, and
            // single-language projects take the default known string.
            var header = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, KnownPlayerString.TimeLimitExceeded) : playerService.PlayerFrameData.GetKnownString(KnownPlayerString.TimeLimitExceeded);
            var caption = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, KnownPlayerString.TimeLimitText) : playerService.PlayerFrameData.GetKnownString(KnownPlayerString.TimeLimitText);
            var okayButton = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, KnownPlayerString.Ok) : playerService.PlayerFrameData.GetKnownString(KnownPlayerString.Ok);

            // Unlike the branch above, this call gets already-resolved strings and a button array.
            return PlayerPromptCreator.CreateMessageBox(
                playerService,
                Id,
                header,
                caption,
                new List<MessageBoxButton>
                {
                    new MessageBoxButton(
                        okayButton,
                        actions)
                }.ToArray());
        }

    }
}
