/*
 * Static lookup of the three player buttons (next, previous and submit) that triggers can target,
 * keyed by fixed trigger guids. Each entry pairs a localized title and inline description with a
 * control name and a test of whether the button exists on a slide. The lookup methods return false
 * or an empty string for an unknown guid, and the slide-taking ones also do so for a null slide.
 * StatesForPlayerControls exposes state keys with their localized names.
 */
using Zaldaren.Design.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Triggers.UI;

public static class TriggerPlayerControls
{
    public const string PlayerControlTriggerWizardTypeName = "PlayerControlButton";

    public static IEnumerable<KeyValuePair<Guid, string>> GetPlayerControlsEnabledForSlide(ISlide slide)
    {
        // The query is lazy, so each slide flag is tested only when the result is enumerated; it
        // yields the guid and title of every enabled button.
        return from k in playerControlKeysAndNames
               where k.Value.ControlEnabledOnSlide(slide)
               select new KeyValuePair<Guid, string>(k.Key, k.Value.Title);
    }

    private sealed class TriggerPlayerControlInfo
    {
        public string Title { get; set; }
        public string InlineDescription { get; set; }
        public string ControlName { get; set; }
        /// <summary>
        /// Reads the slide's own button flag, so availability depends on the slide and not only on
        /// the guid.
        /// </summary>
        public Func<ISlide, bool> ControlEnabledOnSlide { get; set; }
    }

    private static readonly Dictionary<Guid, TriggerPlayerControlInfo> playerControlKeysAndNames = new()
    {
        { TriggerCollection.nextbuttonTriggerGuid, new TriggerPlayerControlInfo
            {
                Title = Properties.Resources.NextButton,
                InlineDescription = Properties.Resources.TriggerTheNextButton,
                ControlName = "next",
                ControlEnabledOnSlide = slide => slide.HasNextButton
            }
        },
        { TriggerCollection.PrevButtonTriggerGuid, new TriggerPlayerControlInfo
            {
                Title = Properties.Resources.PreviousButton,
                InlineDescription = Properties.Resources.TriggerThePreviousButton,
                ControlName = "previous",
                ControlEnabledOnSlide = slide => slide.HasPreviousButton
            }
        },
        { TriggerCollection.submitbuttonTriggerGuid, new TriggerPlayerControlInfo
            {
                Title = Properties.Resources.SubmitButton,
                InlineDescription = Properties.Resources.TriggerTheSubmitButton,
                ControlName = "submit",
                ControlEnabledOnSlide = slide => slide.HasSubmitButton
            }
        }
    };

    public static IEnumerable<KeyValuePair<string, string>> StatesForPlayerControls => statesForPlayerControls;
    /// <summary>
    /// Maps each state key to its localized display name.
    /// </summary>
    private static readonly Dictionary<string, string> statesForPlayerControls = new()
    {
        { "Normal", Properties.Resources.StateDefaultName },
        { "Hidden", Properties.Resources.StateHiddenName },
        { "Disabled", Properties.Resources.StateDisabledName }
    };

    public static bool IsPlayerControlAvailableOnSlide(ISlide? slide, Guid playerControlGuid)
    {
        if (slide == null || !playerControlKeysAndNames.TryGetValue(playerControlGuid, out TriggerPlayerControlInfo? info))
        {
            return false;
        }
        return info.ControlEnabledOnSlide(slide);
    }

    public static string GetPlayerButtonInlineDescription(Guid playerControlGuid)
    {
        // Ignores any slide, so it returns the description even when the button is not enabled on
        // the current slide.
        return !playerControlKeysAndNames.TryGetValue(playerControlGuid, out TriggerPlayerControlInfo? info) ? string.Empty : info.InlineDescription;
    }

    public static string GetPlayerButtonInlineDescription(ISlide? slide, Guid playerControlGuid)
    {
        // Empty when the slide is null, the guid is not a player control, or that button is not
        // enabled on the slide.
        if (slide == null || !playerControlKeysAndNames.TryGetValue(playerControlGuid, out TriggerPlayerControlInfo? info) || !info.ControlEnabledOnSlide(slide))
        {
            return string.Empty;
        }
        return info.InlineDescription;
    }

    public static string GetPlayerControlName(Guid playerControlGuid)
    {
        // Returns the short lowercase name, such as next for the next button's guid.
        return !playerControlKeysAndNames.TryGetValue(playerControlGuid, out TriggerPlayerControlInfo? info) ? string.Empty : info.ControlName;
    }

    public static bool IsPlayerControlGuid(Guid guid)
    {
        return playerControlKeysAndNames.ContainsKey(guid);
    }
}
