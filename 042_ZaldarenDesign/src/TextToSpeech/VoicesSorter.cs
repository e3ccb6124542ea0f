/*
 * Groups voices by language code into locales and orders them. Sort uses
 * BuildLocaleToVoiceGroupings and orders each group by voice name. The locale overload orders
 * locales by name using the current culture. GetDefaultVoice picks the first voice of each locale.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace Zaldaren.Design.TextToSpeech;

using System.Collections.ObjectModel;

internal sealed class VoicesSorter : IVoicesSorter
{
    public IReadOnlyDictionary<Locale, IEnumerable<IVoice>> Sort(IEnumerable<IVoice> voices)
    {
        IDictionary<Locale, IEnumerable<IVoice>> localeToVoices = BuildLocaleToVoiceGroupings(voices);
        Dictionary<Locale, IEnumerable<IVoice>> sortedVoices = new Dictionary<Locale, IEnumerable<IVoice>>();
        foreach (KeyValuePair<Locale,IEnumerable<IVoice>> localeToVoicesGrouping in localeToVoices)
        {
            // OrderBy is deferred, so each group is sorted when the caller enumerates it, not
            // here.
            sortedVoices[localeToVoicesGrouping.Key] = localeToVoicesGrouping.Value.OrderBy(voice => voice.Name);
        }

        return new ReadOnlyDictionary<Locale, IEnumerable<IVoice>>(sortedVoices);
    }

    public IEnumerable<Locale> Sort(IEnumerable<Locale> locales)
    {
        return locales.OrderBy(locale => locale.Name, StringComparer.CurrentCulture);
    }

    public IDictionary<Locale, IVoice> GetDefaultVoice(IEnumerable<IVoice> voices)
    {
        IDictionary<Locale, IEnumerable<IVoice>> localeToVoices = BuildLocaleToVoiceGroupings(voices);
        // No name sort is applied here. Because OrderBy is stable, the default is the first voice
        // with that language code in input order.
        return localeToVoices.Keys.ToDictionary(locale => locale,
                                                locale => localeToVoices[locale].First());
    }

    private static IDictionary<Locale, IEnumerable<IVoice>> BuildLocaleToVoiceGroupings(IEnumerable<IVoice> voices)
    {
        Dictionary<Locale, IEnumerable<IVoice>> localeToVoices = new Dictionary<Locale, IEnumerable<IVoice>>();
        foreach (IGrouping<string, IVoice> groupedVoice in voices.OrderBy(voice =>voice.LanguageCode)
                                                                 .GroupBy(voice => voice.LanguageCode))
        {
            // The locale's language name is taken from the first voice in the group.
            localeToVoices.Add(new Locale(groupedVoice.Key, groupedVoice.First().LanguageName),
                               groupedVoice.ToList());
        }

        return localeToVoices;
    }
}
