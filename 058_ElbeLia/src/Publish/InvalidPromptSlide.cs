/*
 * Builds the player message box shown for an invalid answer, with a title, body text and one close
 * button that closes the "MessageWnd" window. When every language goes into one output folder, the
 * texts are passed as functions of the language, so one slide carries each language's string.
 * Otherwise each string is resolved once before the box is built.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace ElbeLia.Publish
{
	internal sealed class InvalidPromptSlide: PromptSlide
	{
		public const string SlideId = "InvalidPromptSlide";

		public override string Id => SlideId;

		public override bwSlide GetSlideObject( IPlayerService playerService, bwISlideContainer slideContainer )
		{
			// In combined-folder output the message box gets functions of language rather than
			// fixed strings, and the per-language lookup happens inside PlayerPromptCreator.
			if ( playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder )
			{
				return PlayerPromptCreator.CreateMessageBox( playerService, SlideId, lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.InvalidAnswer ), lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.InvalidAnswerText ), new[] { new MessageBoxButton( lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.BtnClose ), new bwActCloseWindow( "MessageWnd" ) ) } );
			}

			// Single-folder output: a multi-language project looks up the string for the publish
			// settings language, and any other project takes the plain known string. The two lines
			// below follow the same rule.
			string title = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.InvalidAnswer ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.InvalidAnswer );

			string message = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.InvalidAnswerText ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.InvalidAnswerText );

			string okButtonText = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.BtnClose ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.BtnClose );

			// The button gets a fresh close action, so this slide holds no action group of its
			// own.
			return PlayerPromptCreator.CreateMessageBox( playerService, SlideId, title, message, new[] { new MessageBoxButton( okButtonText, new bwActCloseWindow( "MessageWnd" ) ) } );
		}
	}
}
