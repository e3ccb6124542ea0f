/*
 * Exposes a text-to-speech service to remoting clients by forwarding each call to the wrapped
 * service through RemoteWorker.Run. Clients pass a marshalable cancellation token and completion
 * source instead of getting a Task back. Each method hands RemoteWorker a lambda that takes a
 * cancellation token, so the string result and any cancellation travel back through those two
 * objects. The overloads marked obsolete lack the engine parameter; each newer overload forwards
 * engine to the matching service method.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TextToSpeech : MarshalByRefObject, ITextToSpeech
    {
        /// <summary>
        /// The wrapped service that every method forwards to; it is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly ThreeSixty.Model.ITextToSpeech textToSpeech;

        public TextToSpeech(ThreeSixty.Model.ITextToSpeech textToSpeech)
        {
            this.textToSpeech = textToSpeech;
        }

        /// <summary>
        /// Callers compiled against this member get a compiler warning. It stays callable and
        /// forwards to the engine-less service overload.
        /// </summary>
        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public void DescribeVoicesAsync(string languageCode, string nextToken, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            // The lambda receives its cancellation token from RemoteWorker, not from the
            // marshalable one, so the service sees an ordinary token.
            RemoteWorker.Run(
                cancellationToken => textToSpeech.DescribeVoicesAsync(languageCode, nextToken, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }

        /// <summary>
        /// Same parameters as the obsolete DescribeVoicesAsync, but forwards to the service's
        /// DescribeAllVoicesAsync.
        /// </summary>
        public void DescribeAllVoicesAsync(string languageCode, string nextToken, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellationToken => textToSpeech.DescribeAllVoicesAsync(languageCode, nextToken, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public void SynthesizeSpeechAsync(string outputFormat, string sampleRate, string text, string voiceId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellationToken => textToSpeech.SynthesizeSpeechAsync(outputFormat, sampleRate, text, voiceId, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }

        /// <summary>
        /// Differs from the obsolete overload only by the leading engine argument, which is passed
        /// through unchanged.
        /// </summary>
        public void SynthesizeSpeechAsync(string engine, string outputFormat, string sampleRate, string text, string voiceId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellationToken => textToSpeech.SynthesizeSpeechAsync(engine, outputFormat, sampleRate, text, voiceId, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public void GetSpeechMarksAsync(string[] speechMarkTypes, string outputFormat, string text, string voiceId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellationToken => textToSpeech.GetSpeechMarksAsync(speechMarkTypes, outputFormat, text, voiceId, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }
        /// <summary>
        /// Engine sits second here, after the mark types, matching the order of the service method
        /// it calls.
        /// </summary>
        public void GetSpeechMarksAsync(string[] speechMarkTypes, string engine, string outputFormat, string text, string voiceId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellationToken => textToSpeech.GetSpeechMarksAsync(speechMarkTypes, engine, outputFormat, text, voiceId, cancellationToken),
                marshalableCancellationToken,
                marshalableCompletionSource,
                true);
        }
    }
}
