/*
 * A print prompt variant whose variable names come from a key passed by the caller, and whose
 * print action can include the quiz review. The factory methods cache one instance per review
 * setting in static fields. The first request creates the instance, and later requests return it
 * and ignore the passed id. GetSlideObject builds a message box with one button that runs
 * "PrintOkButtonClick", which prints the results and closes "MessageWnd". It registers the quiz
 * variable and, when a scroll area exists, adds a text input that copies its text to the name
 * variable on losing focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Player;
using ElbeLia.Shared.Properties;

namespace ElbeLia.Publish
{
	/// <summary>
	/// Represents results print prompt slide
	/// </summary>
	/// <seealso cref="Zaldaren.Design.Publish.PromptSlide" />
	public sealed class QuizmakerPrintPromptSlide : PromptSlide
	{
		#region Properties

		/// <summary>
		/// This value is also PrintPromptSlide.SlideId. Id appends one of the two suffixes below,
		/// so the two variants get distinct slide ids.
		/// </summary>
		public const string SlideId = "PrintPromptSlide";

		public const string ShowQuizReviewSlideId = SlideId + "_ShowQuizReview";

		public const string DoNotShowQuizReviewSlideId = SlideId + "_DoNotShowQuizReview";

		private readonly bool showQuizReview;

		private static QuizmakerPrintPromptSlide showQuizReviewPrintPromptSlide;

		private static QuizmakerPrintPromptSlide doNotShowQuizReviewPrintPromptSlide;

		private static string PrintPromptVariable( string uniqueId ) => "PrintPromptUsername_" + uniqueId;

		public static string PrintPromptWindowQuizVar( string uniqueId ) => "PrintPromptWindowQuizVar_" + uniqueId;

		public static QuizmakerPrintPromptSlide CreateShowQuizReviewPrintPromptSlide( string uniqueId )
		{
			// The first call fixes the key. Calling with "A" and then "B" returns the same
			// instance, still keyed "A".
			return showQuizReviewPrintPromptSlide ?? ( showQuizReviewPrintPromptSlide = new QuizmakerPrintPromptSlide( true, uniqueId ) );
		}

		private readonly string uniqueKey;

		internal string UniqueKey => uniqueKey;

		public static QuizmakerPrintPromptSlide CreateDoNotShowQuizReviewPrintPromptSlide( string uniqueId )
		{
			return doNotShowQuizReviewPrintPromptSlide ?? ( doNotShowQuizReviewPrintPromptSlide = new QuizmakerPrintPromptSlide( false, uniqueId ) );
		}

		/// <summary>
		/// The review flag chooses the id, which also prefixes the input's id
		/// ("…_ShowQuizReview_Input").
		/// </summary>
		public override string Id => showQuizReview ? ShowQuizReviewSlideId : DoNotShowQuizReviewSlideId;

		public QuizmakerPrintPromptSlide( bool showQuizReview, string uniqueId )
		{
			this.showQuizReview = showQuizReview;
			this.uniqueKey = uniqueId;
		}

		#endregion

		public override bwSlide GetSlideObject( IPlayerService playerService, bwISlideContainer slideContainer )
		{
			// Despite its name, closeBtnText holds the prompt body and is passed as the message,
			// while okBtnText labels the button. All three strings come from GetKnownString with
			// no language argument.
			string closeBtnText = playerService.PlayerFrameData.GetKnownString( KnownPlayerString.PrintPromptText );
			string title = playerService.PlayerFrameData.GetKnownString( KnownPlayerString.PrintPromptTitle );
			string okBtnText = playerService.PlayerFrameData.GetKnownString( KnownPlayerString.BtnClose );
			var buttons = new List<MessageBoxButton>();
			// The "_parent" path targets the "PrintOkButtonClick" group that is attached to this
			// slide after the box is created.
			var printResultsAction = new bwActExeActionGroup( "_parent.PrintOkButtonClick" );
			buttons.Add( new MessageBoxButton( okBtnText , printResultsAction ) );

			bwActionGroup group = new bwActionGroup( "PrintOkButtonClick" );
			bwActPrintResults printPromptAction = new bwActPrintResults
			{
					QuizIdType = eValueType.var ,
					QuizId = PlayerUtils.BuildPath( "_player" , PrintPromptWindowQuizVar( uniqueKey ) ) ,
					UserNameVariable = PlayerUtils.BuildPath( "_player" , PrintPromptVariable( uniqueKey ) ) ,
					DisplayUserName = true ,
					ShowQuizReview = this.showQuizReview
			};
			group.AddAction( printPromptAction );
			bwSlide messageSlide = PlayerPromptCreator.CreateMessageBox( playerService , Id , title , closeBtnText , buttons.ToArray() );
			// The quiz variable is registered whether or not an input is added. The name variable
			// is registered only inside the scroll-area branch below.
			playerService.AddVariable( messageSlide.Id , PrintPromptWindowQuizVar( uniqueKey ) , eVarType.str , "" , true );
			group.AddAction( new bwActCloseWindow( "MessageWnd" ) );

			messageSlide.AddActionGroup( group );

			// Takes the first stage object that is a scroll area. If there is none, scrollArea
			// stays null.
			bwObjScrollArea scrollArea = null;
			foreach ( bwStageObject stageObject in messageSlide.Objects.Objects )
			{
				scrollArea = stageObject as bwObjScrollArea;
				if ( scrollArea != null )
					break;

			}

			if ( scrollArea != null )
			{
				var textInput = new bwObjTextInput();
				textInput.Id = Id + "_Input";
				textInput.XPos = scrollArea.XPos;
				textInput.YPos = scrollArea.YPos + 50;
				// The width is the scroll area width minus twice the input's X. For example, X 10
				// and width 400 give 380.
				textInput.Width = scrollArea.Width - (2 * textInput.XPos);
				textInput.Height = 27;
				textInput.Depth = 1000;
				textInput.FriendlyName = "Text Input";
				messageSlide.AddObject( textInput );
				// Only the lose-focus event copies the text into the name variable. This variant
				// attaches no Enter handler.
				var lose = new bwEvtLoseFocus();
				textInput.AddEvent( lose );

				bwTimeline timeline = messageSlide.Timeline;
				timeline.AddAction( 0 , PlayerUtils.GetShowAction( messageSlide.GetRelativeId( textInput ) , "" ) );
				timeline.AddAction( 1 , new bwActSetFocus( textInput.Id ) );
				playerService.AddVariable( messageSlide.Id , PrintPromptVariable( uniqueKey ) , eVarType.str , string.Empty , true );
				var setVarAction = new bwActAdjustVar( PlayerUtils.BuildPath( "_player" , PrintPromptVariable( uniqueKey ) ) , eVarOperator.assign , eValueType.property , "Text" );
				lose.AddAction( setVarAction );
			}
			return messageSlide;
		}
	}
}
