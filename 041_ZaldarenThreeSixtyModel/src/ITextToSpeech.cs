/*
 * Declares asynchronous text-to-speech calls that list voices, synthesize speech and fetch speech
 * marks. Each call returns a string and accepts a cancellation token. The overloads marked legacy
 * leave out the engine string that their replacements take. The Obsolete attribute makes calls to
 * them compile with a warning, not an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.ThreeSixty.Model
{
    public interface ITextToSpeech
    {
        [Obsolete("Legacy method used before Neural Voice was introduced")]
        Task<string> DescribeVoicesAsync(string languageCode, string nextToken, CancellationToken cancellationToken);
        
        /// <summary>
        /// Takes the same arguments as the obsolete DescribeVoicesAsync.
        /// </summary>
        Task<string> DescribeAllVoicesAsync(string languageCode, string nextToken, CancellationToken cancellationToken);
        
        [Obsolete("Legacy method used before Neural Voice was introduced")]
        Task<string> SynthesizeSpeechAsync(string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken);

        Task<string> SynthesizeSpeechAsync(string engine, string outputFormat, string sampleRate, string text, string voiceId, CancellationToken cancellationToken);

        [Obsolete("Legacy method used before Neural Voice was introduced")]
        Task<string> GetSpeechMarksAsync(string[] speechMarkTypes, string outputFormat, string text, string voiceId, CancellationToken cancellationToken);
        Task<string> GetSpeechMarksAsync(string[] speechMarkTypes, string engine, string outputFormat, string text, string voiceId, CancellationToken cancellationToken);
    }
}
