using System.Threading.Tasks;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class SoundRecorderQueryTests
    {
        [Fact]
        public async Task ListsTheDeviceAndChoosingItsSourceSetsItsVolume()
        {
            var query = CaptureAdapter.Connect<ISoundRecorder>(ConnectionType.SoundRecorderQuery, out var stream);
            using (stream)
            {
                var device = Assert.Single(await query.GetSoundDevicesAsync());
                var source = Assert.Single(await query.GetSoundSourcesAsync(device));
                Assert.Equal(source, await query.GetDefaultSoundSourceAsync());
                Assert.True(source.IsMicrophone);
                Assert.Equal(device.Name, source.DeviceName);

                int maximum = await query.GetMaxMicVolumeAsync();
                int before = await query.GetCurrentMicVolumeAsync();
                await query.SetSoundSourceAsync(source);
                int after = await query.GetCurrentMicVolumeAsync();

                // The source starts at half volume; choosing it sets 80% of the volume range.
                Assert.InRange(after, before + 1, maximum);
                Assert.Equal(0.8 / 0.5, after / (double)before, 2);
            }
        }
    }
}
