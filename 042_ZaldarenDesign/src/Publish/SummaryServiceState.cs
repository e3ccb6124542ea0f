/*
 * Reports a player service state in which every flag is false, so code reading it sees no
 * scrubbing, previewing, interaction-only or special output mode.
 */
using Zaldaren.Player;

namespace Zaldaren.Design.Publish {
    public class SummaryServiceState : IPlayerServiceState {
        public bool Scrubbing => false;

        public bool Previewing => false;

        public bool InteractionOnly => false;

        public bool FrameOnly => false;

        public bool iOS => false;

        public bool Html5 => false;

        public bool MP4 => false;

        public bool HonorNextButtonNavigation => false;
    }
}
