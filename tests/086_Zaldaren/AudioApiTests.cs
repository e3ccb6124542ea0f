using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;
using Zaldaren.Audio;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// The audio of a sound as the design part edits it (a timeline trim of the sound deletes the
    /// trimmed time from its audio), through the audio API and the editor's working file.
    /// </summary>
    public sealed class AudioApiTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "audioapi-" + Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>A 16-bit mono 44.1 kHz tone.</summary>
        private string Tone(int seconds)
        {
            var output = Path.Combine(dir, "tone.wav");
            using var process = Process.Start(new ProcessStartInfo("ffmpeg",
                $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate=44100:duration={seconds} -ac 1 -c:a pcm_s16le \"{output}\"")
            {
                UseShellExecute = false,
            });
            process!.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        [Fact]
        public void ASelectionDeletedIsUndoneRedoneAndSaved()
        {
            using var api = new AudioApi(dir);
            var events = 0;
            api.OnAudioApiEvent += e => events += e.MessageType == AudioApiEventType.AudioChanged ? 1 : 0;

            Assert.True(api.OpenFile(Tone(2)));
            Assert.Equal(2000, api.DurationInMs);
            Assert.NotNull(api.GetWaveGraphicsPathData(new Size(200, 40), 0, 2000));

            api.SelectionStartMilliseconds = 500;
            api.SelectionEndMilliseconds = 1000;
            api.Delete();
            Assert.Equal(1500, api.DurationInMs);
            Assert.True(api.NeedsToSaveMp3);
            Assert.Equal(1, events);

            api.Undo();
            Assert.Equal(2000, api.DurationInMs);
            api.Redo();
            Assert.Equal(1500, api.DurationInMs);

            var saved = api.SaveAsTempFile();
            using var reopened = new AudioApi(dir);
            Assert.True(reopened.OpenFile(saved));
            Assert.Equal(1500, reopened.DurationInMs);
        }
    }
}
