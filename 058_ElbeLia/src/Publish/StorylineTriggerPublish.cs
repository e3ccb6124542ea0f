/*
 * Publishes a "print quiz results" trigger as player actions. It finds the quiz through the
 * trigger's slide and assigns the quiz key to PrintPromptSlide's quiz variable. It then either
 * opens a name prompt or prints directly without a name, depending on the trigger's bool flag.
 * Each action goes through TriggerPublish.PublishConditions with the trigger and context. Finally,
 * a report.html found in the local content directory is copied into the published content folder
 * with its placeholder filled in, and the copy is registered.
 */
using Zaldaren.Windows.Forms.Configuration;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using static Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Publish
{
	/// <summary>
	/// Handles the publishing of Storyline triggers.
	/// </summary>
	public static class StorylineTriggerPublish
	{
		/// <summary>
		/// Creates the print quiz results trigger.
		/// </summary>
		/// <param name="actions">The actions.</param>
		/// <param name="service">The service.</param>
		/// <param name="bwObject">The object.</param>
		/// <param name="trigger">The trigger.</param>
		/// <param name="context">The context.</param>
		public static void CreatePrintQuizResultsTrigger( IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context )
		{
			// When the custom action data names a different slide Guid, the lookup switches to
			// that slide. If no quiz is found, the method returns before publishing any action or
			// copying the report.
			Zaldaren.Design.ISlide slide = TriggerPublish.FindSlideFromTrigger( trigger );
			if ( slide != null && trigger.Data.CustomActionData.Guid != slide.Guid )
			{
				slide = TriggerPublish.FindSlideFromGuid( trigger, trigger.Data.CustomActionData.Guid );
			}
			Zaldaren.Design.Publish.IQuiz quiz = exTriggerPublish.FindQuiz( slide );
			if ( quiz == null )
			{
				return;
			}
			// Stores the "_player" path of the quiz key as a string. The prompt's print action
			// later reads that variable as the quiz id.
			bwAction addQuizIdToPrintPrompt = new bwActAdjustVar( PlayerUtils.BuildPath( "_player", PrintPromptSlide.PrintPromptWindowQuizVar ) , eVarOperator.assign , eValueType.str , PlayerUtils.BuildPath( "_player", quiz.UniqueKey ) );

			TriggerPublish.PublishConditions( addQuizIdToPrintPrompt, service, bwObject, actions, trigger, context );

			// A true BoolData means the user is asked for a name before printing.
			if ( trigger.Data.CustomActionData.BoolData )
			{
				//show name prompt
				if( service.PlayerFrameData.PlayerType == "unified" )
				{
					TriggerPublish.PublishConditions( BuildPrintPrompt(service, quiz.UniqueKey), service, bwObject, actions, trigger, context );

				}
				else
				{
					bwActGotoAndPlay gotoAction = new bwActGotoAndPlay( PlayerUtils.BuildPath( "_player", slide.Project.MessageSceneName, PrintPromptSlide.SlideId ), eSlideMapLinkType.slide, "MessageWnd", eWndType.normal );

					TriggerPublish.PublishConditions( gotoAction, service, bwObject, actions, trigger, context );
				}
			}
			else
			{
				// Direct printing passes the quiz path as a literal string and shows no user name.
				bwActPrintResults printResultsAction = new bwActPrintResults
				{
						QuizIdType = eValueType.str ,
						QuizId = PlayerUtils.BuildPath( "_player" , quiz.UniqueKey ) ,
						DisplayUserName = false
				};
				TriggerPublish.PublishConditions( printResultsAction , service , bwObject , actions , trigger , context );
			}

			string htmlReportFile = "report.html";
			string reportPath = Path.Combine( Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.LocalContentDirectory, htmlReportFile );
			string dest = Path.Combine( service.ContentFolder, htmlReportFile );

			if ( File.Exists( reportPath ) )
			{
				// Any existing copy at the destination is deleted first, so Html.CopyFile writes a
				// fresh file.
				if ( File.Exists( dest ) )
				{
					File.Delete( dest );
				}
				// With the ThreeSixty part, the __SAVED_FROM__ placeholder becomes empty.
				// Otherwise the "saved from url" comment is inserted in its place.
				bool cloudAssets = service.Parts.HasFlag( PlayerParts.ThreeSixty );
				Hashtable ht = new Hashtable();
				ht.Add( @"__SAVED_FROM__", cloudAssets ? "" : "<!-- saved from url=(0014)about:internet -->" );

				Html.CopyFile( reportPath, dest, ht );
				service.AddFile( dest );
			}
		}

		/// <summary>
		/// Creates a print prompt and adds a content-level event on its closed event. That event
		/// copies "_ActPrintPromptUsername" into the prompt's user-name path and then prints the
		/// quiz results with that name. Each call adds one more event and registers the name
		/// variable under the quiz id. The returned prompt is the action that the caller publishes.
		/// </summary>
		internal static bwAction BuildPrintPrompt( IPlayerService service , string quizId )
		{
			var printPromptAction = new bwPrompt( bwPromptType.PrintPrompt );
			var actionGroup = new bwEvtCustomObject( printPromptAction.ClosedEventName );

			actionGroup.AddAction( new bwActAdjustVar( printPromptAction.PrintPromptUserNamePath , eVarOperator.assign , eValueType.var , "_ActPrintPromptUsername" ) );
			actionGroup.AddAction( new bwActPrintResults()
			{
					QuizIdType = eValueType.str,
					QuizId = PlayerUtils.BuildPath( "_player", quizId ),
					UserNameVariable = printPromptAction.PrintPromptUserNamePath,
					DisplayUserName = true,
			} );
			service.Content.Events.Add( actionGroup );
			service.AddVariable( quizId , printPromptAction.PrintPromptUserNameVariable , eVarType.str , string.Empty , true );
			return printPromptAction;
		}

	}
}
