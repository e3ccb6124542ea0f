/*
 * Describes voices, synthesizes speech and fetches speech marks, each in an obsolete form and a
 * current form. Every method takes a cancellation token and returns a string through the
 * completion source. All other inputs are strings, sample rate included, except the speech-mark
 * types array.
 */
using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ITextToSpeech
    {
        /// <summary>
        /// Calls compile with an obsolete warning. DescribeAllVoicesAsync has the same parameters
        /// under a different name.
        /// </summary>
        [Obsolete("Legacy method used before Neural Voice was introduced")]
        void DescribeVoicesAsync(
            string languageCode,
            string nextToken,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void DescribeAllVoicesAsync(
            string languageCode,
            string nextToken,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        void SynthesizeSpeechAsync(
            string outputFormat,
            string sampleRate,
            string text,
            string voiceId,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// Differs from the obsolete overload only by a leading engine string. A call with four
        /// strings therefore binds to the obsolete overload, and a call with five binds to this
        /// one.
        /// </summary>
        void SynthesizeSpeechAsync(
            string engine,
            string outputFormat,
            string sampleRate,
            string text,
            string voiceId,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        void GetSpeechMarksAsync(
            string[] speechMarkTypes,
            string outputFormat,
            string text,
            string voiceId,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// Here engine comes second, after the speech-mark types, whereas the synthesize overload
        /// puts it first.
        /// </summary>
        void GetSpeechMarksAsync(
            string[] speechMarkTypes,
            string engine,
            string outputFormat,
            string text,
            string voiceId,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);
    }
}
