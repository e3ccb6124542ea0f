/*
 * Groups voices into a read-only locale dictionary, orders locales, and maps locales to default
 * voices.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.TextToSpeech;

internal interface IVoicesSorter
{
    IReadOnlyDictionary<Locale, IEnumerable<IVoice>> Sort(IEnumerable<IVoice> voices);

    IEnumerable<Locale> Sort(IEnumerable<Locale> locales);

    IDictionary<Locale, IVoice> GetDefaultVoice(IEnumerable<IVoice> voices); 
}
