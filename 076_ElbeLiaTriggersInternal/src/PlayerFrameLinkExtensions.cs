using System;
using System.Reactive.Disposables;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Triggers.Internal;

internal static class PlayerFrameLinkExtensions
{
    /// <summary>
    /// Wizard behaviors call one or more methods defined in TriggerGroupWizard. These methods directly manipulate the design-time view model.
    /// When we're behaving as a player frame link, we don't want to modify the design-time object model.
    /// This method ensures that the trigger is the only one in the player frame link's list.
    /// When cloned, that trigger ends up on the view model as a single line.
    /// CreatedLines is accessed after calling the method, giving the modifications to the single line, which can then be re-parented back to the original trigger.
    /// </summary>
    public static IDisposable ReassignOwnerForWizardBehavior(this PlayerFrameLink playerFrameLink, ITriggerBase trigger)
    {
        // The trigger is moved onto a throwaway slide so wizard edits do not touch the player
        // frame link's design-time model.
        var temporarySlide = new DummySlide();

        temporarySlide.Triggers.Add(trigger);

        // Disposing hands the trigger back to the player frame link, then disposes the temporary
        // slide; wrap the wizard work in a using block.
        return Disposable.Create(() =>
        {
            playerFrameLink.Triggers.Add(trigger);
            temporarySlide.Dispose();
        });
    }

    /// <summary>
    /// Marked non-serializable and with no default triggers, so the edited trigger is its only
    /// trigger.
    /// </summary>
    private sealed class DummySlide : Slide, INonSerializable
    {
        protected override void AddDefaultTriggers()
        {
        }
    }
}
