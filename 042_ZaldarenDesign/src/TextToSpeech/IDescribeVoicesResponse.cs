/*
 * Pairs a batch of voices with a NextToken for fetching any further results.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.TextToSpeech;

internal interface IDescribeVoicesResponse
{
    string NextToken { get; }

    IEnumerable<IVoice> Voices { get; }
}
