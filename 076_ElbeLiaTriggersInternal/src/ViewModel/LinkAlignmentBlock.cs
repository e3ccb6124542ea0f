/*
 * Combo box block for choosing a link alignment, listing the custom link groups from the player's
 * frame control options. Both the shown text and the checked option come from comparing the
 * trigger unit's current string with each group's Name.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Publish.Player;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Block to display the various options for link alignment.
    /// </summary>
    internal class LinkAlignmentBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<string> triggerUnit;

        private readonly List<PlayerControlValueTypeValue> playerControlValueTypeValues;

        public LinkAlignmentBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit, IPlayerData playerData) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            // The valid groups are read once here, and the out result of the call is discarded.
            playerControlValueTypeValues = playerData.FrameDefaultData.ControlOptions.GetCustomLinkValidGroups(out _);
        }

        /// <inheritdoc/>
        public override string DisplayText
        {
            get
            {
                string value = triggerUnit.GetCurrent(Trigger);
                // Matching is by exact Name; a current value with no match, including null, shows
                // the Unsupported resource instead of a description.
                return playerControlValueTypeValues.FirstOrDefault(v => v.Name.Equals(value))?.Description
                    ?? Resources.Unsupported;
            }
        }

        public override bool IsAssigned => true;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return playerControlValueTypeValues.Select(value =>
                new TriggerOption(
                    value.Description,
                    string.Empty,
                    triggerUnit.GetCurrent(Trigger) == value.Name,
                    triggerUnit.CreateSetAction(Trigger, value.Name),
                    true));
        }

    }
}
