/*
 * Sends text-to-speech requests to the synthesize-speech endpoint, either as audio saved to a temp
 * file or as a JSON speech-mark response. The audio overloads stream the POST response into a new
 * temp file through the downloader and return its path. The speech-mark overloads go through the
 * authenticated client and return its response. All overloads build the same JSON body, and the
 * engine variants add an Engine key on top of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.IO;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed class SynthesizeSpeechClient : ISynthesizeSpeechClient
    {
        /// <summary>
        /// These are the JSON key names used in the request body.
        /// </summary>
        private const string EngineParameterName = "Engine";
        private const string OutputFormatParameterName = "OutputFormat";
        private const string SampleRateParameterName = "SampleRate";
        private const string TextParameterName = "Text";
        private const string VoiceIdParameterName = "VoiceId";
        private const string SpeechMarkTypesParameterName = "SpeechMarkTypes";
        private const string TextTypeParameterName = "TextType";

        private const string TextTypeSsml = "ssml";
        private const string SsmlOpenTag = "<speak>";
        private const string SsmlCloseTag = "</speak>";

        private readonly IAuthenticatedClient authenticatedClient;
        private readonly ISerializer serializer;
        /// <summary>
        /// The endpoint is read from apiUris on each call, so ApiVersion and every request use
        /// whatever SynthesizeSpeech holds at that moment.
        /// </summary>
        private readonly Func<VersionedUri> uriFactory;
        private readonly IDownloader downloader;
        private readonly IPathHelper pathHelper;

        public byte ApiVersion => uriFactory().ApiVersion;

        public SynthesizeSpeechClient(
            IAuthenticatedClient authenticatedClient,
            IApiUris apiUris,
            IDownloader downloader,
            IPathHelper pathHelper)
        {
            this.authenticatedClient = authenticatedClient;
            // The serializer is created here rather than injected, and it is used only for the
            // speech-mark posts.
            this.serializer = new DummySerializer();
            this.uriFactory = () => apiUris.SynthesizeSpeech;
            this.downloader = downloader;
            this.pathHelper = pathHelper;
        }

        /// <summary>
        /// GET is not available on this endpoint; use one of the POST overloads instead.
        /// </summary>
        public Task<IJsonResponse<string>> GetAsync() => throw new NotSupportedException();

        /// <summary>
        /// The temp file takes its extension from outputFormat, so "mp3" gives a path ending in
        /// ".mp3". The return sits inside the using block, so the stream is disposed before the
        /// returned task completes and the caller receives a closed file.
        /// </summary>
        public async Task<string> PostAsync(string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken)
        {
            var tempFilePath = pathHelper.GetTempFileName($".{outputFormat}");

            using (var fileStream = File.OpenWrite(tempFilePath))
            {
                var requestHeaders = new Dictionary<string, string> { { "Accept", "audio/mpeg" } };

                // The progress object has no handler, so download progress is ignored. An empty
                // speech-mark array keeps SpeechMarkTypes out of the body.
                await downloader.DownloadAsync(
                    uriFactory(),
                    fileStream,
                    new Progress<IDownloadProgress>(),
                    cancellationToken,
                    HttpMethod.Post,
                    MakeRequestBody(outputFormat, sampleRate, text, voiceId, Array.Empty<string>()),
                    requestHeaders)
                .ConfigureAwait(false);

                return tempFilePath;
            }
        }

        /// <summary>
        /// This works the same as the overload above, except that Engine is added to the request
        /// body.
        /// </summary>
        public async Task<string> PostAsync(string engine, string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken)
        {
            var tempFilePath = pathHelper.GetTempFileName($".{outputFormat}");

            using (var fileStream = File.OpenWrite(tempFilePath))
            {
                var requestHeaders = new Dictionary<string, string> { { "Accept", "audio/mpeg" } };

                await downloader.DownloadAsync(
                    uriFactory(),
                    fileStream,
                    new Progress<IDownloadProgress>(),
                    cancellationToken,
                    HttpMethod.Post,
                    MakeRequestBody(engine, outputFormat, sampleRate, text, voiceId, Array.Empty<string>()),
                    requestHeaders)
                .ConfigureAwait(false);

                return tempFilePath;
            }
        }

        /// <summary>
        /// Passing null for sampleRate leaves SampleRate out of the body, so speech-mark requests
        /// never send it.
        /// </summary>
        public async Task<IJsonResponse<string>> PostAsync(string[] speechMarkTypes, string outputFormat, string text, string voiceId, CancellationToken cancellationToken)
        {
            return await authenticatedClient.PostAsync<string>(
                uriFactory(),
                MakeRequestBody(outputFormat, null, text, voiceId, speechMarkTypes),
                serializer,
                cancellationToken)
            .ConfigureAwait(false);
        }

        public async Task<IJsonResponse<string>> PostAsync(string[] speechMarkTypes, string engine, string outputFormat, string text, string voiceId, CancellationToken cancellationToken)
        {
            return await authenticatedClient.PostAsync<string>(
                uriFactory(),
                MakeRequestBody(engine, outputFormat, null, text, voiceId, speechMarkTypes),
                serializer,
                cancellationToken)
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the body from the required keys, then adds optional keys only when they apply.
        /// For example, sampleRate "22050" adds SampleRate, while null or "" leaves it out.
        /// </summary>
        private static JObject MakeRequestBody(string outputFormat, string sampleRate, string text, string voiceId, string[] speechMarkTypes)
        {
            var requestBody = new JObject
            {
                { OutputFormatParameterName, outputFormat },
                { TextParameterName, text },
                { VoiceIdParameterName, voiceId }
            };

            if (!string.IsNullOrEmpty(sampleRate))
            {
                requestBody.Add(SampleRateParameterName, sampleRate);
            }

            // Text is marked as SSML only when it starts with "<speak>" and ends with "</speak>"
            // exactly, using an ordinal match. Leading whitespace or "<speak >" leaves it as plain
            // text. A null text throws here.
            if (text.StartsWith(SsmlOpenTag, StringComparison.Ordinal) && text.EndsWith(SsmlCloseTag, StringComparison.Ordinal))
            {
                requestBody.Add(TextTypeParameterName, TextTypeSsml);
            }

            // Null and empty arrays are both omitted, so ["word"] produces "SpeechMarkTypes":
            // ["word"].
            if (speechMarkTypes is not null && speechMarkTypes.Any())
            {
                requestBody.Add(SpeechMarkTypesParameterName, JArray.FromObject(speechMarkTypes));
            }

            return requestBody;
        }

        private static JObject MakeRequestBody(string engine, string outputFormat, string sampleRate, string text, string voiceId, string[] speechMarkTypes)
        {
            var requestBody = MakeRequestBody(outputFormat, sampleRate, text, voiceId, speechMarkTypes);

            // Engine is added after the shared keys, and the base builder never writes Engine, so
            // the key is not duplicated.
            requestBody.Add(EngineParameterName, engine);

            return requestBody;
        }
    }
}
