/*
 * Holds a fixed catalogue of legacy voices and answers expiry questions about them; each voice has
 * one of two cutoff instants as its expiration date. The set is built on the first read of Voices,
 * and an id lookup dictionary is built from it on the first lookup. Both are then kept in static
 * fields for every later call. The two expiry checks take the current time as an argument instead
 * of reading the clock, so their results depend only on what the caller passes.
 */
using System.Linq;
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// The voice collections are not built until a member first needs them. Once built, they stay
/// cached for the rest of the process.
/// </summary>
internal static class LegacyVoices
{
    /// <summary>
    /// An instant with zero offset, so comparing it with a now value in any offset compares the
    /// same UTC moment. Every voice in the first group of the list takes this as its expiration
    /// date. Voices is a lazy property rather than a field initializer, so this cutoff is already
    /// set when the list is built.
    /// </summary>
    public static DateTimeOffset April2026Cutoff { get; } = new(2026, 4, 30, 5, 0, 0, TimeSpan.Zero);
    /// <summary>
    /// Midnight at zero offset, used as the expiration date of the second group of voices. It is
    /// the later of the two cutoffs, so AreAllExpired turns true only once this one has passed.
    /// </summary>
    public static DateTimeOffset December2026Cutoff { get; } = new(2027, 1, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// Cache for Voices, which stays null until its first read. It holds the voice objects
    /// themselves; lookups by id use _voicesById.
    /// </summary>
    private static HashSet<LegacyVoice>? _voices;
    /// <summary>
    /// Cache keyed by each voice's Id, built once by VoicesById. ToDictionary throws an
    /// ArgumentException on a repeated key, so two entries with the same id would make the first
    /// lookup fail rather than pick one of them.
    /// </summary>
    private static Dictionary<string, LegacyVoice>? _voicesById;

    /// <summary>
    /// Built on first read with ??=, and the same mutable set is returned afterwards. Each entry
    /// passes its values in the LegacyVoice constructor's order: id, name, description, descriptive
    /// word, accent, age, gender, language, use case, then expiration date. These are all strings,
    /// so a swapped pair still compiles and quietly files an attribute under the wrong field.
    /// Voices added to this set after VoicesById has been built are not found by id, because the
    /// dictionary is a snapshot.
    /// </summary>
    public static HashSet<LegacyVoice> Voices =>
        _voices ??= new HashSet<LegacyVoice>
        {
            new("ErXwobaYiN019PkySvjV", "Antoni", "", "well-rounded", "american", "young", "male", "", "narration", expirationDate: April2026Cutoff),
            new("9BWtsMINqrJLrRacOk9x", "Aria", "A middle-aged female with an African-American accent. Calm with a hint of rasp.", "husky", "american", "middle_aged", "female", "en", "informative_educational", expirationDate: April2026Cutoff),
            new("VR6AewLTigWG4xSOukaG", "Arnold", "", "crisp", "american", "middle_aged", "male", "", "narration", expirationDate: April2026Cutoff),
            new("XB0fDUnXU5powFXDhCwa", "Charlotte", "Sensual and raspy, she's ready to voice your temptress in video games.", "relaxed", "swedish", "young", "female", "en", "characters_animation", expirationDate: April2026Cutoff),
            new("2EiwWnXFnvU5JabPnv8n", "Clyde", "Great for character use-cases", "Great for character use-cases", "", "middle_aged", "male", "", "characters_animation", expirationDate: April2026Cutoff),
            new("CYw3kZ02Hs0563khs1Fj", "Dave", "", "conversational", "british", "young", "male", "", "characters", expirationDate: April2026Cutoff),
            new("AZnzlk1XvdvUeBnXmlld", "Domi", "", "strong", "american", "young", "female", "", "narration", expirationDate: April2026Cutoff),
            new("ThT5KcBeYPX3keUQqHPh", "Dorothy", "", "pleasant", "british", "young", "female", "", "narration", expirationDate: April2026Cutoff),
            new("29vD33N1CtxCmqQRPOHJ", "Drew", "", "well-rounded", "american", "middle_aged", "male", "", "news", expirationDate: April2026Cutoff),
            new("MF3mGyEYCl7XYWbV9V6O", "Elli", "", "emotional", "american", "young", "female", "", "narration", expirationDate: April2026Cutoff),
            new("LcfcDJNUP1GQjkzn1xUU", "Emily", "", "calm", "american", "young", "female", "", "meditation", expirationDate: April2026Cutoff),
            new("g5CIjZEefAph4nQFvHAz", "Ethan", "", "soft", "american", "young", "male", "", "ASMR", expirationDate: April2026Cutoff),
            new("D38z5RcWu1voky8WS1ja", "Fin", "", "sailor", "irish", "old", "male", "", "characters", expirationDate: April2026Cutoff),
            new("jsCqWAovK2LkecY7zXl4", "Freya", "", "expressive", "american", "young", "female", "", "characters", expirationDate: April2026Cutoff),
            new("jBpfuIE2acCO8z3wKNLl", "Gigi", "", "childlish", "american", "young", "female", "", "animation", expirationDate: April2026Cutoff),
            new("zcAOhNBS3c14rBihAFp1", "Giovanni", "", "foreigner", "italian", "young", "male", "", "narration", expirationDate: April2026Cutoff),
            new("z9fAnlkpzviPz146aGWa", "Glinda", "", "witch", "american", "middle_aged", "female", "", "characters", expirationDate: April2026Cutoff),
            new("oWAxZDx7w5VEj9dCyTzz", "Grace", "", "pleasant", "us-southern", "young", "female", "", "narration", expirationDate: April2026Cutoff),
            new("ZQe5CZNOzWyzPSCn5a3c", "James", "", "calm", "australian", "old", "male", "", "news", expirationDate: April2026Cutoff),
            new("bVMeCyTHy58xNoL34h3p", "Jeremy", "", "excited", "irish", "young", "male", "", "narration", expirationDate: April2026Cutoff),
            new("t0jbNlBVZ17f02VDIeMI", "Jessie", "", "raspy", "american", "old", "male", "", "characters", expirationDate: April2026Cutoff),
            new("Zlb1dXrM653N07WRdFW3", "Joseph", "", "zaldaren", "british", "middle_aged", "male", "", "news", expirationDate: April2026Cutoff),
            new("TxGEqnHWrfWFTfGW9XjX", "Josh", "", "deep", "american", "young", "male", "", "narration", expirationDate: April2026Cutoff),
            new("flq6f7yk4E4fJM5XTYuZ", "Michael", "", "calm", "american", "old", "male", "", "narration", expirationDate: April2026Cutoff),
            new("zrHiDhphv9ZnVXBqCLjz", "Mimi", "", "childish", "swedish", "young", "female", "", "animation", expirationDate: April2026Cutoff),
            new("piTKgcLEGmPE4e6mEKli", "Nicole", "", "soft", "american", "young", "female", "", "ASMR", expirationDate: April2026Cutoff),
            new("ODq5zmih8GrVes37Dizd", "Patrick", "", "shouty", "american", "middle_aged", "male", "", "characters", expirationDate: April2026Cutoff),
            new("5Q0t7uMcjvnagumLfvZi", "Paul", "", "authoritative", "american", "middle_aged", "male", "", "news", expirationDate: April2026Cutoff),
            new("21m00Tcm4TlvDq8ikWAM", "Rachel", "Matter-of-fact, personable woman. Great for conversational use cases.", "casual", "american", "young", "female", "en", "conversational", expirationDate: April2026Cutoff),
            new("yoZ06aMxZJJ28mfd3POQ", "Sam", "", "raspy", "american", "young", "male", "", "narration", expirationDate: April2026Cutoff),
            new("pMsXgVXv3BLzUgSXRplE", "Serena", "", "pleasant", "american", "middle_aged", "female", "", "narration", expirationDate: April2026Cutoff),
            new("GBv7mTt0atIp3Br8iCZE", "Thomas", "Soft and subdued male voice, optimal for narrations or meditations", "meditative", "american", "young", "male", "en", "narrative_story", expirationDate: April2026Cutoff),
            new("pNInz6obpgDQGcFmaJgB", "Adam - Dominant, Firm", "A bright tenor pitch that immediately cuts through. The delivery is brash and openly confident, speaking with unwavering certainty and a slightly aggressive self-assurance.", "", "american", "middle_aged", "male", "en", "social_media", expirationDate: December2026Cutoff),
            new("Xb7hH8MSUJpSbSDYk0k2", "Alice - Clear, Engaging Educator", "Clear and engaging, friendly woman with a British accent suitable for e-learning.", "professional", "british", "middle_aged", "female", "en", "informative_educational", expirationDate: December2026Cutoff),
            new("hpp4J3VqNfWAUOO0d1Us", "Bella - Professional, Bright, Warm", "This voice is warm, bright, and professional, characterized by a Standard American accent and a polished, narrative quality. It features a medium-high pitch with crisp diction and a deliberate, rhythmic pace that makes it highly intelligible and engaging for long-form listening.", "professional", "american", "middle_aged", "female", "en", "informative_educational", expirationDate: December2026Cutoff),
            new("pqHfZKP75CvOlQylNhV4", "Bill - Wise, Mature, Balanced", "Friendly and comforting voice ready to narrate your stories.", "crisp", "american", "old", "male", "en", "advertisement", expirationDate: December2026Cutoff),
            new("nPczCjzI2devNBz1zQrb", "Brian - Deep, Resonant and Comforting", "Middle-aged man with a resonant and comforting tone. Great for narrations and advertisements.", "classy", "american", "middle_aged", "male", "en", "social_media", expirationDate: December2026Cutoff),
            new("N2lVS1w4EtoT3dr4eOWO", "Callum - Husky Trickster", "Deceptively gravelly, yet unsettling edge.", "", "american", "middle_aged", "male", "en", "characters_animation", expirationDate: December2026Cutoff),
            new("IKne3meq5aSn9XLyUdCD", "Charlie - Deep, Confident, Energetic", "A young Australian male with a confident and energetic voice.", "hyped", "australian", "young", "male", "en", "conversational", expirationDate: December2026Cutoff),
            new("iP95p4xoKVk53GoZ742B", "Chris - Charming, Down-to-Earth", "Natural and real, this down-to-earth voice is great across many use-cases.", "casual", "american", "middle_aged", "male", "en", "conversational", expirationDate: December2026Cutoff),
            new("onwK4e9ZLuTAKqWW03F9", "Daniel - Steady Broadcaster", "A strong voice perfect for delivering a professional broadcast or news story.", "formal", "british", "middle_aged", "male", "en", "informative_educational", expirationDate: December2026Cutoff),
            new("cjVigY5qzO86Huf0OWal", "Eric - Smooth, Trustworthy", "A smooth tenor pitch from a man in his 40s - perfect for agentic use cases.", "classy", "american", "middle_aged", "male", "en", "conversational", expirationDate: December2026Cutoff),
            new("JBFqnCBsd6RMkjVDRZzb", "George - Warm, Captivating Storyteller", "Warm resonance that instantly captivates listeners.", "mature", "british", "middle_aged", "male", "en", "narrative_story", expirationDate: December2026Cutoff),
            new("SOYHLrjzK2X1ezoPC6cr", "Harry - Fierce Warrior", "An animated warrior ready to charge forward.", "rough", "american", "young", "male", "en", "characters_animation", expirationDate: December2026Cutoff),
            new("cgSgspJ2msm6clMCkdW9", "Jessica - Playful, Bright, Warm", "Young and popular, this playful American female voice is perfect for trendy content.", "cute", "american", "young", "female", "en", "conversational", expirationDate: December2026Cutoff),
            new("FGY2WhTYpPnrIDTdsKH5", "Laura - Enthusiast, Quirky Attitude", "This young adult female voice delivers sunny enthusiasm with a quirky attitude.", "sassy", "american", "young", "female", "en", "social_media", expirationDate: December2026Cutoff),
            new("TX3LPaxmHKxFdv7VOQHJ", "Liam - Energetic, Social Media Creator", "A young adult with energy and warmth - suitable for reels and shorts.", "confident", "american", "young", "male", "en", "social_media", expirationDate: December2026Cutoff),
            new("pFZP5JQG7iQjIQuC4Bku", "Lily - Velvety Actress", "Velvety British female voice delivers news and narrations with warmth and clarity.", "confident", "british", "middle_aged", "female", "en", "informative_educational", expirationDate: December2026Cutoff),
            new("XrExE9yKIg1WjnnlVkGX", "Matilda - Knowledgable, Professional", "A professional woman with a pleasing alto pitch. Suitable for many use cases.", "upbeat", "american", "middle_aged", "female", "en", "informative_educational", expirationDate: December2026Cutoff),
            new("SAz9YHcvj6GT2YYXdXww", "River - Relaxed, Neutral, Informative", "A relaxed, neutral voice ready for narrations or conversational projects.", "calm", "american", "middle_aged", "neutral", "en", "conversational", expirationDate: December2026Cutoff),
            new("CwhRBWXzGAHq8TQ4Fs17", "Roger - Laid-Back, Casual, Resonant", "Easy going and perfect for casual conversations.", "classy", "american", "middle_aged", "male", "en", "conversational", expirationDate: December2026Cutoff),
            new("EXAVITQu4vr4xnSDxMaL", "Sarah - Mature, Reassuring, Confident", "Young adult woman with a confident and warm, mature quality and a reassuring, professional tone.", "professional", "american", "young", "female", "en", "entertainment_tv", expirationDate: December2026Cutoff),
            new("bIHbv24MWmeRgasZH58o", "Will - Relaxed Optimist", "Conversational and laid back.", "chill", "american", "young", "male", "en", "conversational", expirationDate: December2026Cutoff),
        };

    /// <summary>
    /// Reading this forces Voices to be built first, then copies the set into the dictionary once.
    /// Later calls reuse the cached dictionary.
    /// </summary>
    private static Dictionary<string, LegacyVoice> VoicesById =>
        _voicesById ??= Voices.ToDictionary(v => v.Id);

    /// <summary>
    /// Returns null for an id that is not in the catalogue, and that voice's ExpirationDate
    /// otherwise. For example, an id from the first group returns April2026Cutoff. A null id makes
    /// TryGetValue throw ArgumentNullException.
    /// </summary>
    public static DateTimeOffset? GetExpirationDate(string id) =>
        VoicesById.TryGetValue(id, out var v) ? v.ExpirationDate : null;

    /// <summary>
    /// Returns false for unknown ids, since a null date fails the pattern. The comparison is
    /// inclusive: when now exactly equals a voice's cutoff, the voice is already expired, while one
    /// tick earlier it is not.
    /// </summary>
    public static bool IsExpired(string id, DateTimeOffset now) =>
        GetExpirationDate(id) is { } exp && exp <= now;

    /// <summary>
    /// True only when every voice in the set has a non-null expiration date at or before now, so a
    /// single voice with no date keeps the result false. When now falls between the two cutoffs the
    /// result is false, because the second group is still valid. At or after December2026Cutoff
    /// every listed entry has expired, so the result is true. On an empty set, All returns true.
    /// </summary>
    public static bool AreAllExpired(DateTimeOffset now)
        => Voices.All(v => v.ExpirationDate is { } exp && exp <= now);

}
