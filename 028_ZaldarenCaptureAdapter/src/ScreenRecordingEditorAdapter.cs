/*
 * Creates the recording editor with the given JoinableTaskFactory, after routing engine logging to
 * the logger; an earlier adapter's logger stays if already initialized.
 */
using Zaldaren.Capture.Model;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Adapter
{
    public static class ScreenRecordingEditorAdapter
    {
        public static IScreenRecordingEditor New(ILogger logger, JoinableTaskFactory jtf)
        {
            Logging.Initialize(logger);
            return new ScreenRecordingEditor(jtf);
        }
    }
}
