/*
 * Synthesizes speech through four PostAsync overloads. Two take an output format and a sample rate
 * and return a string. The other two take speech mark types instead of a sample rate and return a
 * JSON response. In each pair, the second overload adds an engine argument.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface ISynthesizeSpeechClient : IJsonClient<string>
    {
        /// <summary>
        /// Synthesizes speech using AWS Polly
        /// https://docs.aws.amazon.com/polly/latest/SSMLReference/speech-synthesis-markup-language-ssml-reference.html
        /// </summary>
        Task<string> PostAsync (string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken);

        Task<string> PostAsync (string engine, string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken);

        Task<IJsonResponse<string>> PostAsync (string [] speechMarkTypes, string outputFormat, string text, string voiceId, CancellationToken cancellationToken);

        Task<IJsonResponse<string>> PostAsync (string [] speechMarkTypes, string engine, string outputFormat, string text, string voiceId, CancellationToken cancellationToken);
    }
}
