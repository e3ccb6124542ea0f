/*
 * Holds the control names a player frame knows and builds the actions that switch those controls
 * on or off. A control can be set per slide, where EnableControl adds a pair of transition events
 * to the slide. It can also be set through a single action from CreateEnableControlAction. Each
 * path picks either the frame action type or the window action type.
 */
namespace Zaldaren.Design.Publish.Player
{
    using Zaldaren.Bridgewater.Player.Actions;
    using Zaldaren.Bridgewater.Player.Actions.Frame;
    using Zaldaren.Bridgewater.Player.Events;
    using Zaldaren.Bridgewater.Player.Events.Object;
    using Zaldaren.Bridgewater.Player.Objects;

    public static class PlayerFrameControls
    {
        public const string PreviousButtonControlName = "previous";
        public const string NextButtonControlName = "next";

        public const string PreviousGestureControlName = "swipeleft";
        public const string NextGestureControlName = "swiperight";

        public const string SubmitButtonControlName = "submit";
        public const string SeekBarControlName = "seekbar";
        public const string ReplayButtonControlName = "replay";
        public const string PlayPauseButtonControlName = "pauseplay";
        public const string OutlineTabControlName = "outline";
        public const string ResourcesTabControlName = "resources";
        public const string GlossaryTabControlName = "glossary";
        public const string TranscriptTabControlName = "transcript";
        public const string VolumeButtonControlName = "volume";
        public const string ClosedCaptionsControlName = "closed_captions";
        public const string AccessibilitySettings = "settings";
        public const string SearchBoxControlName = "search";
        public const string FinishButtonControlName = "finish";
        public const string SubmitAllButtonControlName = "submitall";
        public const string CloseLightBoxButtonControlName = "close_btn";
        public const string SideBarControlName = "sidebar";
        public const string LogoControlName = "logo";
        public const string FullscreenToggle = "fullScreenToggle";
        public const string PlaybackSpeedControl = "playbackSpeedControl";

        /// <summary>
        /// Builds the action that sets a named control to a given enabled state; the two public
        /// variants choose the action type.
        /// </summary>
        private delegate bwAction EnableControlHandler(string controlName, bool enable);

        /// <summary>
        /// The state applies only while the slide is shown: entering sets it to enable, and leaving
        /// sets the opposite. For example, enable false on the next button disables it on
        /// transition in and enables it again on transition out.
        /// </summary>
        private static void EnableControl(bwSlideBase slide, string controlName, bool enable, EnableControlHandler handler)
        {
            // enable on tranistion in
            var transitionIn = new bwEvtTransitionIn();
            transitionIn.AddAction(handler(controlName, enable));
            slide.AddEvent(transitionIn);

            // disable on transition out
            var transitionOut = new bwEvtTransitionOut();
            transitionOut.AddAction(handler(controlName, !enable));
            slide.AddEvent(transitionOut);
        }

        public static void EnableFrameControl(bwSlideBase slide, string controlName, bool enable)
        {
            EnableControl(slide, controlName, enable, (name, enableControl) => new bwActEnableFrameControl(name, enableControl));
        }

        public static void EnableWindowControl(bwSlideBase slide, string controlName, bool enable)
        {
            // Window actions take a third argument, passed as false here and in
            // CreateEnableControlAction.
            EnableControl(slide, controlName, enable, (name, enableControl) => new bwActEnableWindowControl(name, enableControl, false));
        }

        /// <summary>
        /// The window flag picks the window action type over the frame one; both set up the same in
        /// and out pair.
        /// </summary>
        public static void EnablePlayerControl(bwSlideBase slide, string controlName, bool enable, bool window)
        {
            if (window)
            {
                EnableWindowControl(slide, controlName, enable);
            }
            else
            {
                EnableFrameControl(slide, controlName, enable);
            }
        }

        /// <summary>
        /// Unlike the slide methods, this adds no events, so the caller decides when the returned
        /// action runs and no opposite action is made.
        /// </summary>
        public static bwAction CreateEnableControlAction(string controlName, bool enable, bool window)
        {
            if(window)
            {
                return new bwActEnableWindowControl(controlName, enable, false);
            }
            else
            {
                return new bwActEnableFrameControl(controlName, enable);
            }
        }
    }
}
