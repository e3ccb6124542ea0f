using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.AttributeFilters;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Voices come from the describe clients (the legacy list or all voices), speech and speech
    /// marks from the synthesize client; each call returns the service's answer as it came.
    /// </summary>
    internal sealed class TextToSpeech : ITextToSpeech
    {
        private readonly IDescribeVoicesClient describeVoicesClient;
        private readonly IDescribeVoicesClient describeAllVoicesClient;
        private readonly ISynthesizeSpeechClient synthesizeSpeechClient;

        public TextToSpeech(
            [KeyFilter(DescribeVoicesClientKeys.Main)] IDescribeVoicesClient describeVoicesClient,
            [KeyFilter(DescribeVoicesClientKeys.All)] IDescribeVoicesClient describeAllVoicesClient,
            ISynthesizeSpeechClient synthesizeSpeechClient)
        {
            this.describeVoicesClient = describeVoicesClient;
            this.describeAllVoicesClient = describeAllVoicesClient;
            this.synthesizeSpeechClient = synthesizeSpeechClient;
        }

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public async Task<string> DescribeVoicesAsync(string languageCode, string nextToken, CancellationToken cancellationToken)
        {
            return (await describeVoicesClient.GetAsync(languageCode, nextToken, cancellationToken).ConfigureAwait(false)).Value;
        }

        public async Task<string> DescribeAllVoicesAsync(string languageCode, string nextToken, CancellationToken cancellationToken)
        {
            return (await describeAllVoicesClient.GetAsync(languageCode, nextToken, cancellationToken).ConfigureAwait(false)).Value;
        }

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public Task<string> SynthesizeSpeechAsync(string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken)
        {
            return synthesizeSpeechClient.PostAsync(outputFormat, sampleRate, text, voiceId, cancellationToken);
        }

        public Task<string> SynthesizeSpeechAsync(string engine, string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken)
        {
            return synthesizeSpeechClient.PostAsync(engine, outputFormat, sampleRate, text, voiceId, cancellationToken);
        }

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        public async Task<string> GetSpeechMarksAsync(string[] speechMarkTypes, string outputFormat, string text, string voiceId, CancellationToken cancellationToken)
        {
            return (await synthesizeSpeechClient.PostAsync(speechMarkTypes, outputFormat, text, voiceId, cancellationToken).ConfigureAwait(false)).Value;
        }

        public async Task<string> GetSpeechMarksAsync(string[] speechMarkTypes, string engine, string outputFormat, string text, string voiceId, CancellationToken cancellationToken)
        {
            return (await synthesizeSpeechClient.PostAsync(speechMarkTypes, engine, outputFormat, text, voiceId, cancellationToken).ConfigureAwait(false)).Value;
        }
    }
}
