/*
 * A voice tab that lists the manager's ZaldarenVoices and offers only the gender and age filters,
 * built by the base class's shared factories. Loading, search, favourites and the restoring of
 * filters on reload are inherited.
 */
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    internal sealed class ZaldarenVoicesTabViewModel : AccountVoicesTabViewModel
    {
        public override VoiceTab Tab => VoiceTab.Zaldaren;

        protected override IReadOnlyList<AccountVoice> SourceVoices => voicesManager.ZaldarenVoices;

        public ZaldarenVoicesTabViewModel(VoicesViewModel parent, IAiVoicesManager voicesManager)
            : base(parent, voicesManager)
        {
        }

        protected override List<VoiceFilter> BuildFilters()
        {
            return
            [
                CreateGenderFilter(),
                CreateAgeFilter(),
            ];
        }
    }
}
