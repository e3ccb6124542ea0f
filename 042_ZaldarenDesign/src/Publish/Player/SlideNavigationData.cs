using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// A slide's player controls: which of them the project's default features decide.
    /// </summary>
    public sealed partial class SlideNavigationData
    {
        /// <summary>
        /// The player controls that a slide's "default features" setting hands to the player's own
        /// options; the names are the control names GetControlState is asked with, matched
        /// case-sensitively.
        /// </summary>
        private static readonly List<string> DefaultFeatureNames = new() { "outline", "resources", "glossary", "transcript", "seekbar", "replay", "pauseplay", "logo", "volume", "search", "fullScreenToggle", "playbackSpeedControl" };

        public static bool IsPartOfDefaultFeatures(string name) =>
            DefaultFeatureNames.Any(controlName => string.Compare(name, controlName, StringComparison.InvariantCulture) == 0);
    }
}
