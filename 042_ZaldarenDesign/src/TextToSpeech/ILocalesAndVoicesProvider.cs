/*
 * Lists locales, indexes voices by locale, and gets or sets each locale's default voice; Load
 * returns a bool.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.TextToSpeech;

internal interface ILocalesAndVoicesProvider
{
    IEnumerable<Locale> Locales { get; }

    IEnumerable<IVoice> this[Locale locale] { get; }

    IVoice GetDefaultVoice(Locale locale);

    void SetDefaultVoice(Locale locale, IVoice voice);

    bool Load();
}
