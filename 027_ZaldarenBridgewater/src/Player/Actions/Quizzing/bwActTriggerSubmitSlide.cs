using System;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Submits all question sets in the current quiz and triggers transition
    /// to NEXT_SLIDE if no open question sets where detected. In case open question sets
    /// are detected, a confirmation is shown first.
    /// </summary>
    public sealed class bwActTriggerSubmitSlide
        : bwAction
    {
        /// <summary>
        /// It has no fields, so every instance carries the same data.
        /// </summary>
        public bwActTriggerSubmitSlide() { }

        /// <summary>
        /// Unlike the submit-all action, this one derives from bwAction directly.
        /// </summary>
        public const string XML_NODE_NAME = "trigger_submit_slide";
    }
}
