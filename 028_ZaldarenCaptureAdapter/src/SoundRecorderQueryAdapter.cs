/*
 * Two factories that pass the logger to Logging.Initialize and return a SoundRecorder: the query
 * one with the sound-input query enabled and the other without it.
 */
using Zaldaren.Capture.Model;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Adapter
{
    public static class SoundRecorderQueryAdapter
    {
        public static ISoundRecorder New(ILogger logger, JoinableTaskFactory jtf)
        {
            Logging.Initialize(logger);
            return new SoundRecorder(true, jtf);
        }
    }

    public static class SoundRecorderAdapter
    {
        public static ISoundRecorder New(ILogger logger, JoinableTaskFactory jtf)
        {
            Logging.Initialize(logger);
            return new SoundRecorder(false, jtf);
        }
    }
}
