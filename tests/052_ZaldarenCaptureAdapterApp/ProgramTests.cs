using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using StreamJsonRpc;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class ProgramTests
    {
        [Fact]
        public void WithoutArgumentsExitsWithInvalidArguments()
        {
            using var process = CaptureAdapter.Start(string.Empty);

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(1, process.ExitCode);
        }

        [Fact]
        public void WithoutClientExitsWithClientMissing()
        {
            using var process = CaptureAdapter.Start("--Type=SoundRecorderQuery --InstanceName=" + Connection.NewInstanceName(ConnectionType.SoundRecorderQuery));

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(2, process.ExitCode);
        }

        [Fact]
        public async Task ExitsWithClientDisconnectedWhenTheClientGoes()
        {
            var name = Connection.NewInstanceName(ConnectionType.SoundRecorder);
            using var process = CaptureAdapter.Start("--Type=SoundRecorder --InstanceName=" + name + " --ChannelId=test");
            using (var pipe = new NamedPipeClientStream(".", name, PipeDirection.InOut, PipeOptions.Asynchronous))
            {
                pipe.Connect(5000);
                var recorder = JsonRpc.Attach<ISoundRecorder>(pipe);
                Assert.NotEmpty(await recorder.GetSoundDevicesAsync());
            }

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(0, process.ExitCode);
        }
    }
}
