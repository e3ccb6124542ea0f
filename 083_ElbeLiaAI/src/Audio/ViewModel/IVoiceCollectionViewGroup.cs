/*
 * Exposes a voice group's name, as a VoiceGroup value, and its item count.
 */
using ElbeLia.AI.Audio.AudioV2.ViewModel;
using Zaldaren.Collections.ObjectModel;

namespace ElbeLia.AI.Audio.ViewModel;

internal interface IVoiceCollectionViewGroup
{
    VoiceGroup Name { get; }
    int ItemCount { get; }
}
