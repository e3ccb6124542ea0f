/*
 * Lists the four voice tabs, Favorites through Community, for the view model layer.
 */
using ElbeLia.AI.Audio.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

internal enum VoiceTab
{
    Favorites,
    Zaldaren,
    Legacy,
    Community,
}
