/*
 * Narrows a list of text-to-speech voices to a fixed allowlist and expands each kept voice into
 * one entry per usable engine. Filter walks the input and asks IsAllowed whether the voice matches
 * an entry in whiteList. For each kept voice it then creates a new Voice for each supported engine
 * and sets RunningEngine on it. Neural and standard engines are always expanded, generative only
 * while the generative-voices feature reports itself available, and any other engine name is
 * dropped. Both lists are per-instance fields filled at construction and only read afterwards, so
 * Filter keeps no state between calls.
 */
using System.Collections.Generic;
namespace Zaldaren.Design.TextToSpeech;

using Zaldaren.Configuration;

/// <summary>
/// The output for a given input depends only on the whitelist contents and on the feature flag at
/// the moment Filter runs.
/// </summary>
internal sealed class VoicesFilter : IVoicesFilter
{
    /// <summary>
    /// Returns one entry per (allowed voice, usable engine) pair. For example, a whitelisted voice
    /// with engines "neural", "standard" and "long-form" yields two entries, one with RunningEngine
    /// "neural" and one with "standard", and "long-form" is skipped. With the feature unavailable,
    /// a voice whose only engine is "generative" yields nothing. A voice with an empty engine list
    /// also yields nothing.
    /// </summary>
    public IEnumerable<IVoice> Filter(List<IVoice> voices)
    {
        // The result is filled eagerly and returned as a list, so the whitelist lookups and the
        // feature check all happen during this call, not later when the caller enumerates the
        // result.
        List<IVoice> allowed = new List<IVoice>();

        // Output order follows input order, then each voice's engine order. Nothing removes
        // duplicates, so a voice that appears twice in the input is expanded twice.
        foreach (IVoice voice in voices)
        {
            // A voice that fails the whitelist check contributes nothing, whatever engines it
            // supports, so its engines are never inspected.
            if (!this.IsAllowed(voice))
            {
                continue;
            }

            // Expand per supported engine. Generative variants are only added
            // when the feature is available; neural/standard variants are
            // always allowed.
            foreach (string engine in voice.SupportedEngines)
            {
                // The engine names are compared exactly and case-sensitively, so a value such as
                // "Neural" or "GENERATIVE" matches neither branch and is dropped. Because of the
                // short-circuit &&, the feature is queried only when the engine is "generative",
                // once for each such engine.
                if (engine == "generative" &&
                    Zaldaren.Configuration.Features.TextToSpeechGenerativeVoices.IsAvailable())
                {
                    // Each entry is a separate Voice built from the source voice. A voice with two
                    // usable engines therefore appears twice in the result, and the two entries
                    // differ by RunningEngine.
                    allowed.Add(new Voice(voice) { RunningEngine = engine });
                }
                else if (engine == "neural" || engine == "standard")
                {
                    // This is the same construction as the generative branch. The two branches
                    // differ only in whether the feature gate applies.
                    allowed.Add(new Voice(voice) { RunningEngine = engine });
                }
            }
        }

        // The list is empty when the input is empty, when no input voice is whitelisted, or when
        // no whitelisted voice lists a usable engine.
        return allowed;
    }

    /// <summary>
    /// The answer is whitelist membership alone. List.Contains compares entries through Equals, so
    /// whether an input voice matches depends on how the voice type defines equality. Each call
    /// scans the whitelist linearly.
    /// </summary>
    private bool IsAllowed(IVoice voice)
    {
        // This is evaluated once per input voice, before any engine expansion. A voice missing
        // from the list is rejected here no matter what its language or engines are.
        bool isWhitelisted = this.whiteList.Contains(voice);
        if (!isWhitelisted)
        {
            this.ignoredList.Contains(voice);
        }

        return isWhitelisted;
    }

    /// <summary>
    /// These are the only voices Filter can return. To offer another voice, add an entry here built
    /// with the same five-argument constructor as the others; a voice removed from here disappears
    /// from every result. Each filter instance builds its own copy of the list when it is
    /// constructed.
    /// </summary>
    private readonly List<IVoice> whiteList = new List<IVoice>
                                                  {
                                                      new Voice("Isabelle", "Female", "fr-BE", "Belgian French", "Isabelle"),
                                                      new Voice("Danielle", "Female", "en-US", "US English", "Danielle"),
                                                      new Voice("Gregory", "Male", "en-US", "US English", "Gregory"),
                                                      new Voice("Burcu", "Female", "tr-TR", "Turkish", "Burcu"),
                                                      new Voice("Jitka", "Female", "cs-CZ", "Czech", "Jitka"),
                                                      new Voice("Sabrina", "Female", "de-CH", "Swiss Standard German", "Sabrina"),
                                                      new Voice("Patrick", "Male", "en-US", "US English", "Patrick"),
                                                      new Voice("Alba", "Female", "es-ES", "Castilian Spanish", "Alba"),
                                                      new Voice("Raul", "Male", "es-ES", "Castilian Spanish", "Raul"),
                                                      new Voice("Joanna", "Female", "en-US", "US English", "Joanna"),
                                                      new Voice("Ruth", "Female", "en-US", "US English", "Ruth"),
                                                      new Voice("Lupe", "Female", "es-US", "US Spanish", "Lupe"),
                                                      new Voice("Jasmine", "Female", "en-SG", "Singaporean English", "Jasmine"),
                                                      new Voice("Kevin", "Male", "en-US", "US English", "Kevin"),
                                                      new Voice("Filiz", "Female", "tr-TR", "Turkish", "Filiz"),
                                                      new Voice("Elin", "Female", "sv-SE", "Swedish", "Elin"),
                                                      new Voice("Astrid", "Female", "sv-SE", "Swedish", "Astrid"),
                                                      new Voice("Tatyana", "Female", "ru-RU", "Russian", "Tatyana"),
                                                      new Voice("Maxim", "Male", "ru-RU", "Russian", "Maxim"),
                                                      new Voice("Carmen", "Female", "ro-RO", "Romanian", "Carmen"),
                                                      new Voice("Ines", "Female", "pt-PT", "Portuguese", "Inês"),
                                                      new Voice("Cristiano", "Male", "pt-PT", "Portuguese", "Cristiano"),
                                                      new Voice("Vitoria", "Female", "pt-BR", "Brazilian Portuguese", "Vitória"),
                                                      new Voice("Ricardo", "Male", "pt-BR", "Brazilian Portuguese", "Ricardo"),
                                                      new Voice("Camila", "Female", "pt-BR", "Brazilian Portuguese", "Camila"),
                                                      new Voice("Maja", "Female", "pl-PL", "Polish", "Maja"),
                                                      new Voice("Jan", "Male", "pl-PL", "Polish", "Jan"),
                                                      new Voice("Jacek", "Male", "pl-PL", "Polish", "Jacek"),
                                                      new Voice("Ewa", "Female", "pl-PL", "Polish", "Ewa"),
                                                      new Voice("Ola", "Female", "pl-PL", "Polish", "Ola"),
                                                      new Voice("Lisa", "Female", "nl-BE", "Belgian Dutch", "Lisa"),
                                                      new Voice("Ruben", "Male", "nl-NL", "Dutch", "Ruben"),
                                                      new Voice("Lotte", "Female", "nl-NL", "Dutch", "Lotte"),
                                                      new Voice("Laura", "Female", "nl-NL", "Dutch", "Laura"),
                                                      new Voice("Ida", "Female", "nb-NO", "Norwegian", "Ida"),
                                                      new Voice("Liv", "Female", "nb-NO", "Norwegian", "Liv"),
                                                      new Voice("Seoyeon", "Female", "ko-KR", "Korean", "Seoyeon"),
                                                      new Voice("Kazuha", "Female", "ja-JP", "Japanese", "Kazuha"),
                                                      new Voice("Tomoko", "Female", "ja-JP", "Japanese", "Tomoko"),
                                                      new Voice("Takumi", "Male", "ja-JP", "Japanese", "Takumi"),
                                                      new Voice("Mizuki", "Female", "ja-JP", "Japanese", "Mizuki"),
                                                      new Voice("Bianca", "Female", "it-IT", "Italian", "Bianca"),
                                                      new Voice("Giorgio", "Male", "it-IT", "Italian", "Giorgio"),
                                                      new Voice("Carla", "Female", "it-IT", "Italian", "Carla"),
                                                      new Voice("Karl", "Male", "is-IS", "Icelandic", "Karl"),
                                                      new Voice("Dora", "Female", "is-IS", "Icelandic", "Dóra"),
                                                      new Voice("Mathieu", "Male", "fr-FR", "French", "Mathieu"),
                                                      new Voice("Lea", "Female", "fr-FR", "French", "Léa"),
                                                      new Voice("Celine", "Female", "fr-FR", "French", "Céline"),
                                                      new Voice("Chantal", "Female", "fr-CA", "Canadian French", "Chantal"),
                                                      new Voice("Gabrielle", "Female", "fr-CA", "Canadian French", "Gabrielle"),
                                                      new Voice("Penelope", "Female", "es-US", "US Spanish", "Penélope"),
                                                      new Voice("Miguel", "Male", "es-US", "US Spanish", "Miguel"),
                                                      new Voice("Mia", "Female", "es-MX", "Mexican Spanish", "Mia"),
                                                      new Voice("Lucia", "Female", "es-ES", "Castilian Spanish", "Lucia"),
                                                      new Voice("Enrique", "Male", "es-ES", "Castilian Spanish", "Enrique"),
                                                      new Voice("Conchita", "Female", "es-ES", "Castilian Spanish", "Conchita"),
                                                      new Voice("Geraint", "Male", "en-GB-WLS", "Welsh English", "Geraint"),
                                                      new Voice("Salli", "Female", "en-US", "US English", "Salli"),
                                                      new Voice("Matthew", "Male", "en-US", "US English", "Matthew"),
                                                      new Voice("Kimberly", "Female", "en-US", "US English", "Kimberly"),
                                                      new Voice("Kendra", "Female", "en-US", "US English", "Kendra"),
                                                      new Voice("Justin", "Male", "en-US", "US English", "Justin"),
                                                      new Voice("Joey", "Male", "en-US", "US English", "Joey"),
                                                      new Voice("Aria", "Female", "en-NZ", "New Zealand English", "Aria"),
                                                      new Voice("Ayanda", "Female", "en-ZA", "South African English", "Ayanda"),
                                                      new Voice("Raveena", "Female", "en-IN", "Indian English", "Raveena"),
                                                      new Voice("Aditi", "Female", "en-IN", "Indian English", "Aditi"),
                                                      new Voice("Emma", "Female", "en-GB", "British English", "Emma"),
                                                      new Voice("Brian", "Male", "en-GB", "British English", "Brian"),
                                                      new Voice("Amy", "Female", "en-GB", "British English", "Amy"),
                                                      new Voice("Russell", "Male", "en-AU", "Australian English", "Russell"),
                                                      new Voice("Nicole", "Female", "en-AU", "Australian English", "Nicole"),
                                                      new Voice("Olivia", "Female", "en-AU", "Australian English", "Olivia"),
                                                      new Voice("Vicki", "Female", "de-DE", "German", "Vicki"),
                                                      new Voice("Marlene", "Female", "de-DE", "German", "Marlene"),
                                                      new Voice("Hans", "Male", "de-DE", "German", "Hans"),
                                                      new Voice("Naja", "Female", "da-DK", "Danish", "Naja"),
                                                      new Voice("Mads", "Male", "da-DK", "Danish", "Mads"),
                                                      new Voice("Sofie", "Female", "da-DK", "Danish", "Sofie"),
                                                      new Voice("Gwyneth", "Female", "cy-GB", "Welsh", "Gwyneth"),
                                                      new Voice("Zhiyu", "Female", "cmn-CN", "Chinese Mandarin", "Zhiyu"),
                                                      new Voice("Zeina", "Female", "arb", "Arabic", "Zeina"),
                                                      new Voice("Hala", "Female", "ar-AE", "Gulf Arabic", "Hala"),
                                                      new Voice("Arlet", "Female", "ca-ES", "Catalan", "Arlet"),
                                                      new Voice("Hannah", "Female", "de-AT", "Austrian German", "Hannah"),
                                                      new Voice("Stephen", "Male", "en-US", "US English", "Stephen"),
                                                      new Voice("Kajal", "Female", "en-IN", "Indian English", "Kajal"),
                                                      new Voice("Hiujin", "Female", "yue-CN", "Cantonese", "Hiujin"),
                                                      new Voice("Suvi", "Female", "fi-FI", "Finnish", "Suvi"),
                                                      new Voice("Niamh", "Female", "en-IE", "Irish English", "Niamh"),
                                                      new Voice("Arthur", "Male", "en-GB", "British English", "Arthur"),
                                                      new Voice("Daniel", "Male", "de-DE", "German", "Daniel"),
                                                      new Voice("Liam", "Male", "fr-CA", "Canadian French", "Liam"),
                                                      new Voice("Pedro", "Male", "es-US", "US Spanish", "Pedro"),
                                                      new Voice("Sergio", "Male", "es-ES", "Castilian Spanish", "Sergio"),
                                                      new Voice("Andres", "Male", "es-MX", "Mexican Spanish", "Andrés"),
                                                      new Voice("Remi", "Male", "fr-FR", "French", "Rémi"),
                                                      new Voice("Adriano", "Male", "it-IT", "Italian", "Adriano"),
                                                      new Voice("Thiago", "Male", "pt-BR", "Brazilian Portuguese", "Thiago"),
                                                      new Voice("Zayd", "Male", "ar-AE", "Gulf Arabic", "Zayd"),
                                                      new Voice("Jihye", "Female", "ko-KR", "Korean", "Jihye"),
                                                      new Voice("Tiffany", "Female", "en-US", "US English", "Tiffany"),
                                                      new Voice("Lennart", "Male", "de-DE", "German", "Lennart"),
                                                      new Voice("Ambre", "Female", "fr-FR", "French", "Ambre"),
                                                      new Voice("Florian", "Male", "fr-FR", "French", "Florian"),
                                                      new Voice("Beatrice", "Female", "it-IT", "Italian", "Beatrice"),
                                                      new Voice("Lorenzo", "Male", "it-IT", "Italian", "Lorenzo")
                                                  };

    private readonly List<IVoice> ignoredList = new List<IVoice>
                                                    {
                                                        new Voice("Ivy", "Female", "en-US", "US English", "Ivy")
                                                    };
}
