using System;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Evaluates all interactions in a slide
    /// </summary>
    public sealed class bwActTriggerSubmitAllSlide
        : bwActNavigation
    {
        /// <summary>
        /// Derives from bwActNavigation, so it is handled as a navigation action. It carries no
        /// data of its own.
        /// </summary>
        public bwActTriggerSubmitAllSlide() { }

        public const string XML_NODE_NAME = "trigger_submitall_slide";
    }
}
