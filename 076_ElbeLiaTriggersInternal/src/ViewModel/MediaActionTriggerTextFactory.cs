/*
 * Builds text for actions that play, pause or stop media. The action line always comes from
 * MediaEventStrings, while the panel sentence depends on whether the referenced media item can be
 * found. If it exists, ActionSubType chooses between audio and video wording; otherwise the
 * generic media wording is used. IsAssigned picks which of six media GUIDs to look up from the
 * action and subtype, and MediaExists resolves that GUID through FindMedia. Each lookup table
 * covers only the three media actions.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using Action = Zaldaren.Design.Triggers.Action;
using DesignResources = Zaldaren.Design.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class MediaActionTriggerTextFactory : ITriggerTextFactory
	{
		/// <summary>
		/// Wording used when the media item is found and the subtype is MediaSound.
		/// </summary>
		private static readonly Dictionary<Action, string> AudioStrings = new Dictionary<Action, string>
		                                                                  {
			                                                                  { Action.playMedia, PanelResources.PlayAudio },
			                                                                  { Action.pauseMedia, PanelResources.PauseAudio },
			                                                                  { Action.stopMedia, PanelResources.StopAudio }
		                                                                  };

		/// <summary>
		/// Generic wording used when no media item resolves, whatever the subtype.
		/// </summary>
		private static readonly Dictionary<Action, string> MediaStrings = new Dictionary<Action, string>
		                                                                  {
			                                                                  { Action.playMedia, PanelResources.PlayMedia },
			                                                                  { Action.pauseMedia, PanelResources.PauseMedia },
			                                                                  { Action.stopMedia, PanelResources.StopMedia }
		                                                                  };

		/// <summary>
		/// Wording used when the media item is found and the subtype is anything other than
		/// MediaSound.
		/// </summary>
		private static readonly Dictionary<Action, string> VideoStrings = new Dictionary<Action, string>
		                                                                  {
			                                                                  { Action.playMedia, PanelResources.PlayVideo },
			                                                                  { Action.pauseMedia, PanelResources.PauseVideo },
			                                                                  { Action.stopMedia, PanelResources.StopVideo }
		                                                                  };

		/// <summary>
		/// Create indexes this table with trigger.Action. GetFullText is evaluated first as the
		/// earlier argument, and its call to IsAssigned already throws ArgumentOutOfRangeException
		/// for any action other than play, pause or stop.
		/// </summary>
		private static readonly Dictionary<Action, string> MediaEventStrings = new Dictionary<Action, string>
		                                                                       {
			                                                                       { Action.playMedia, WizardResources.PlayMediaAction },
			                                                                       { Action.pauseMedia, WizardResources.PauseMediaAction },
			                                                                       { Action.stopMedia, WizardResources.StopMediaAction }
		                                                                       };

		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(GetFullText(trigger), new ActionTriggerWizardLineText(MediaEventStrings[trigger.Action], trigger.IsElseActionTrigger), new[] { new TriggerWizardLineText(WizardResources.Target, DesignResources.Media, ExampleText.Media) });
		}

		private static string GetFullText(ITrigger trigger)
		{
			// For example, playMedia with subtype MediaSound and a sound GUID that resolves gives
			// PlayAudio. If FindMedia returns null, the subtype is ignored and PlayMedia is used.
			// The result passes through AddElseToFullActionText with the else flag.
			return TriggerTextProvider.AddElseToFullActionText(IsAssigned(trigger) ? trigger.ActionSubType == ActionSubType.MediaSound ? AudioStrings[trigger.Action] : VideoStrings[trigger.Action] : MediaStrings[trigger.Action], trigger.IsElseActionTrigger);
		}

		/// <summary>
		/// Chooses the GUID from the action and the subtype: MediaVideo selects that action's video
		/// GUID, and any other subtype selects the sound GUID. Actions other than play, pause and
		/// stop throw ArgumentOutOfRangeException.
		/// </summary>
		private static bool IsAssigned(ITrigger trigger)
		{
			switch (trigger.Action)
			{
				case Action.playMedia:
					return MediaExists(trigger, trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.PlayVideoGuid : trigger.PlaySoundGuid);
				case Action.pauseMedia:
					return MediaExists(trigger, trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.PauseVideoGuid : trigger.PauseSoundGuid);
				case Action.stopMedia:
					return MediaExists(trigger, trigger.ActionSubType == ActionSubType.MediaVideo ? trigger.StopVideoGuid : trigger.StopSoundGuid);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// A media item counts as present when FindMedia returns a non-null result for the GUID.
		/// </summary>
		private static bool MediaExists(ITrigger trigger, Guid guid)
		{
			return trigger.FindMedia(guid) != null;
		}
	}
}
