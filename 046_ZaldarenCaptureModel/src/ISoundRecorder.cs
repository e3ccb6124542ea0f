/*
 * Asynchronous contract, extending the volume queries, for listing devices and their sources,
 * reading the default source and setting up a source as mic or speaker.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Capture.Model
{
    public interface ISoundRecorder : IVolumeProvider
    {
        Task<SoundSource> GetDefaultSoundSourceAsync();

        Task SetSoundSourceAsync(SoundSource source);

        Task ConfigureAsMicAsync(SoundSource source);

        Task ConfigureAsSpeakerAsync(SoundSource source);

        Task<List<SoundDevice>> GetSoundDevicesAsync();

        Task<List<SoundSource>> GetSoundSourcesAsync(SoundDevice device);
    }
}
