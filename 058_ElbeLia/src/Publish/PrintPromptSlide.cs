/*
 * Builds the print-results prompt, a message box whose single button runs the slide's
 * "PrintOkButtonClick" action group. That group prints the quiz results with the entered user name
 * and then closes "MessageWnd". The slide registers two player string variables. One holds the
 * quiz to print, which StorylineTriggerPublish assigns before it navigates here. The other holds
 * the typed name. If the box contains a scroll area, a text input is placed over it, shown at
 * timeline frame 0 and focused at frame 1. Leaving the input or pressing Enter copies its text
 * into the name variable.
 */
using Zaldaren;
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Player;
using ElbeLia.Shared.Properties;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace ElbeLia.Publish
{
	/// <summary>
	/// Represents results print prompt slide
	/// </summary>
	/// <seealso cref="Zaldaren.Design.Publish.PromptSlide" />
	public sealed class PrintPromptSlide : PromptSlide
	{
		#region Properties

		public const string SlideId = "PrintPromptSlide";

		/// <summary>
		/// Static backing field for the generated key, shared by every instance in the process. An
		/// empty string means no key has been generated yet.
		/// </summary>
		private static string uniquekey = string.Empty;

		/// <summary>
		/// Generates a key from a new Guid on first read and returns that same value afterwards.
		/// This keeps the variable names registered here equal to those that the trigger publisher
		/// and the action group reference.
		/// </summary>
		private static string UniqueKey
		{
			get
			{
				if ( string.IsNullOrEmpty( uniquekey ) )
				{
					uniquekey = CommonUtils.GetUniqueKey( Guid.NewGuid() );
				}
				return uniquekey;
			}
		}

		private static string PrintPromptVariable => "PrintPromptUsername_" + UniqueKey;

		/// <summary>
		/// Public so that StorylineTriggerPublish can assign the quiz key to this same variable
		/// name before opening the prompt.
		/// </summary>
		public static string PrintPromptWindowQuizVar => "PrintPromptWindowQuizVar_" + UniqueKey;

		public override string Id => SlideId;

		#endregion

		#region Methods

		public override bwSlide GetSlideObject( IPlayerService playerService, bwISlideContainer slideContainer )
		{
			bwSlide messageSlide;
			// One instance is shared by the button and the Enter handler. The "_parent" path
			// resolves to the action group added to this slide below.
			bwActExeActionGroup okButtonAction = new bwActExeActionGroup( "_parent.PrintOkButtonClick" );
			if ( playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder )
			{
				messageSlide = PlayerPromptCreator.CreateMessageBox( playerService, Id, lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.PrintPromptTitle ), lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.PrintPromptText ), new[] { new MessageBoxButton( lang => playerService.PlayerFrameData.GetKnownStringForLanguage( lang, KnownPlayerString.BtnClose ), okButtonAction ) } );
			}
			else
			{
				string message = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.PrintPromptText ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.PrintPromptText );

				string title = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.PrintPromptTitle ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.PrintPromptTitle );

				string okButtonText = Zaldaren.Design.ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage( playerService.PublishSettings.Language, KnownPlayerString.BtnClose ) : playerService.PlayerFrameData.GetKnownString( KnownPlayerString.BtnClose );

				messageSlide = PlayerPromptCreator.CreateMessageBox( playerService, Id, title, message, new[] { new MessageBoxButton( okButtonText, okButtonAction ) } );
			}

			// Both variables are registered with the message slide's id, and each starts as an
			// empty string.
			playerService.AddVariable( messageSlide.Id, PrintPromptWindowQuizVar, eVarType.str, "", true );
			playerService.AddVariable( messageSlide.Id, PrintPromptVariable, eVarType.str, string.Empty, true );

			bwActionGroup group = BuildActionGroup();
			messageSlide.AddActionGroup( group );

			// The input is positioned from the first scroll area in the generated box. Without one
			// the slide is returned without an input, and the name variable keeps its empty
			// initial value.
			bwObjScrollArea scrollArea = messageSlide.Objects.Objects.OfType<bwObjScrollArea>().FirstOrDefault();
			if ( scrollArea == null )
			{
				return messageSlide;// exit early there is no scroll area
			}

			bwObjTextInput textInput = BuildTextInputControl( scrollArea, okButtonAction );
			messageSlide.AddObject( textInput );
			bwTimeline timeline = messageSlide.Timeline;
			// The input is shown on frame 0 and focused on frame 1, so it is already visible when
			// focus is requested.
			timeline.AddAction( 0 , PlayerUtils.GetShowAction( messageSlide.GetRelativeId( textInput ) , "" ) );
			timeline.AddAction( 1 , new bwActSetFocus( textInput.Id ) );
			return messageSlide;
		}

		/// <summary>
		/// Prints the results for the quiz whose key is read from the quiz variable (QuizIdType
		/// var) with the name from the user-name variable, then closes the message window.
		/// </summary>
		private static bwActionGroup BuildActionGroup()
		{
			bwActionGroup group = new bwActionGroup( "PrintOkButtonClick" );
			bwActPrintResults printPromptAction = new bwActPrintResults
			{
					QuizIdType = eValueType.var ,
					QuizId = PlayerUtils.BuildPath( "_player" , PrintPromptWindowQuizVar ) ,
					UserNameVariable = "_player." + PrintPromptVariable ,
					DisplayUserName = true
			};
			group.AddAction( printPromptAction );
			group.AddAction( new bwActCloseWindow( "MessageWnd" ) );
			return group;
		}

		private bwObjTextInput BuildTextInputControl( bwStageObject parentContainer , bwAction clickOkButtonAction )
		{
			bwObjTextInput textInput = new bwObjTextInput();
			textInput.Id = Id + "_Input";
			textInput.XPos = parentContainer.XPos;
			textInput.YPos = parentContainer.YPos + 50;
			// The input takes the container's X, so its width is the container width minus twice
			// that X. For example, X 10 and width 400 give a width of 380.
			textInput.Width = parentContainer.Width - 2 * textInput.XPos;
			textInput.Height = 27;
			textInput.Depth = 1000;
			textInput.FriendlyName = "Text Input";
			textInput.TabEnabled = true;

			// Assigns the input's Text property to the user-name variable.
			var setVarAction = new bwActAdjustVar( PlayerUtils.BuildPath( "_player" , PrintPromptVariable ) , eVarOperator.assign , eValueType.property , "Text" );

			bwEvtLoseFocus lose = new bwEvtLoseFocus();
			textInput.AddEvent( lose );
			lose.AddAction( setVarAction );

			// Enter first stores the text and then runs the OK action. The print therefore sees
			// the typed name even though the input has not lost focus.
			bwEvtKeyPressed enterKeyPressed = new bwEvtKeyPressed( ( int )Keys.Enter , false , false , false );
			enterKeyPressed.AddAction( setVarAction );
			enterKeyPressed.AddAction( clickOkButtonAction );
			textInput.AddEvent( enterKeyPressed );

			return textInput;
		}

		#endregion Methods
	}
}
