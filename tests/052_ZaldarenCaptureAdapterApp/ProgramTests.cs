using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using StreamJsonRpc;
using Xunit;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    public class ProgramTests : IDisposable
    {
        private readonly List<Process> started = new List<Process>();

        // An adapter that has not exited when its test ends (a failed wait) is not left running.
        public void Dispose()
        {
            foreach (var process in started)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }

                process.Dispose();
            }
        }

        private Process Start(string arguments)
        {
            var process = CaptureAdapter.Start(arguments);
            started.Add(process);
            return process;
        }

        [Fact]
        public void WithoutArgumentsExitsWithInvalidArguments()
        {
            var process = Start(string.Empty);

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(1, process.ExitCode);
        }

        [Fact]
        public void WithoutClientExitsWithClientMissing()
        {
            var process = Start("--Type=SoundRecorderQuery --InstanceName=" + Connection.NewInstanceName(ConnectionType.SoundRecorderQuery));

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(2, process.ExitCode);
        }

        [Fact]
        public async Task ExitsWithClientDisconnectedWhenTheClientGoes()
        {
            var name = Connection.NewInstanceName(ConnectionType.SoundRecorder);
            var process = Start("--Type=SoundRecorder --InstanceName=" + name + " --ChannelId=test");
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
