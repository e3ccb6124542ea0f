/*
 * Builds text for play, pause and stop media actions. The wizard action line comes straight from
 * MediaEventStrings, keyed by the trigger's Action. The panel sentence depends on whether
 * IsAssigned finds the referenced media. If it does, the MediaSound subtype gets audio wording and
 * any other subtype gets video wording. If it does not, generic media wording is used. IsAssigned
 * picks the Guid that matches both the action and the video-or-sound subtype and asks FindMedia
 * for it. Panel text is built before the wizard line, so an Action outside the three media values
 * fails in IsAssigned with ArgumentOutOfRangeException.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;
using Action = Zaldaren.Design.Triggers.Action;
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class MediaActionTriggerTextFactory : ITriggerTextFactory
{
	private static readonly Dictionary<Action, string> AudioStrings = new()
	{
		{ Action.playMedia, PanelResources.PlayAudio },
		{ Action.pauseMedia, PanelResources.PauseAudio },
		{ Action.stopMedia, PanelResources.StopAudio },
	};
	private static readonly Dictionary<Action, string> MediaStrings = new()
	{
		{ Action.playMedia, PanelResources.PlayMedia },
		{ Action.pauseMedia, PanelResources.PauseMedia },
		{ Action.stopMedia, PanelResources.StopMedia },
	};
	private static readonly Dictionary<Action, string> VideoStrings = new()
	{
		{ Action.playMedia, PanelResources.PlayVideo },
		{ Action.pauseMedia, PanelResources.PauseVideo },
		{ Action.stopMedia, PanelResources.StopVideo },
	};
	private static readonly Dictionary<Action, string> MediaEventStrings = new()
	{
		{ Action.playMedia, WizardResources.PlayMediaAction },
		{ Action.pauseMedia, WizardResources.PauseMediaAction },
		{ Action.stopMedia, WizardResources.StopMediaAction },
	};

	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			GetFullText(trigger),
			new ActionTriggerWizardLineText(MediaEventStrings[trigger.Action], trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.Target, Zaldaren.Design.Properties.Resources.Media, ExampleText.Media) });
	}

	private static string GetFullText(ITrigger trigger)
	{
		// Example: pauseMedia with subtype MediaSound and a PauseSoundGuid that resolves gives
		// PauseAudio. The same trigger with an unresolved Guid gives PauseMedia.
		return TriggerTextProvider.AddElseToFullActionText(
			IsAssigned(trigger) ? trigger.ActionSubType == ActionSubType.MediaSound ? AudioStrings[trigger.Action] : VideoStrings[trigger.Action] : MediaStrings[trigger.Action],
			trigger.IsElseActionTrigger);
	}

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
		}

		throw new ArgumentOutOfRangeException();
	}

	private static bool MediaExists(ITrigger trigger, Guid guid) => trigger.FindMedia(guid) != null;
}
