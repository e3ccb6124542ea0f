/*
 * Starts and stops voice previews, clears a cache, raises ErrorPreviewing on failure, and is
 * disposable.
 */
using System;

namespace Zaldaren.Design.TextToSpeech
{
    internal interface IVoicePreviewer : IDisposable
    {
        event EventHandler<VoicePreviewErrorArgs> ErrorPreviewing;

        void StartVoicePreview(IVoice voice);
        void StopVoicePreview();
        void ClearCache();
    }
}
