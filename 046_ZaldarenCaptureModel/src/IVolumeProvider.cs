/*
 * Asynchronous queries for maximum and current speaker and microphone volume.
 */
using System.Threading.Tasks;

namespace Zaldaren.Capture.Model
{
    public interface IVolumeProvider
    {
        Task<int> GetMaxSpeakerVolumeAsync();
        Task<int> GetCurrentSpeakerVolumeAsync();

        Task<int> GetMaxMicVolumeAsync();
        Task<int> GetCurrentMicVolumeAsync();
    }
}
