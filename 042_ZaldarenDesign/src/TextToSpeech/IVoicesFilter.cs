/*
 * Takes a list of voices and returns the filtered sequence.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.TextToSpeech;

internal interface IVoicesFilter
{
    IEnumerable<IVoice> Filter(List<IVoice> voices);
}
