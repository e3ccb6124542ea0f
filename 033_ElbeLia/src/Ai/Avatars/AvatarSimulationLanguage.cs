using System.Collections.Generic;
namespace ElbeLia.Ai.Avatars;

/// <summary>
/// One target language offered by the video avatar simulation.
/// </summary>
/// <remarks>
/// Each entry pairs the target language the avatar should speak with its translated transcript and the
/// pregenerated poster/video resources.
/// </remarks>
internal sealed class AvatarSimulationLanguage(
    string displayName,
    string transcript,
    string filenameSlug,
    string posterResourceName,
    string videoResourceName)
{
    /// <summary>
    /// English, which needs no translation.
    /// </summary>
    public static readonly AvatarSimulationLanguage English = new(
        displayName: "English",
        transcript: "the fox jumped over the lazy dog, the fox jumped over the lazy dog, the fox jumped over the lazy dog",
        filenameSlug: "the-fox-jumped-over-the-lazy-dog",
        posterResourceName: "Resources.AvatarPoster.jpg",
        videoResourceName: "Resources.Avatar.mp4");

    /// <summary>
    /// German.
    /// </summary>
    public static readonly AvatarSimulationLanguage German = new(
        displayName: "German",
        transcript: "der Fuchs sprang über den faulen Hund, der Fuchs sprang über den faulen Hund, der Fuchs sprang über den faulen Hund",
        filenameSlug: "der-fuchs-sprang-uber-den-faulen-hund",
        posterResourceName: "Resources.AvatarPosterGerman.png",
        videoResourceName: "Resources.AvatarGerman.mp4");

    /// <summary>
    /// Spanish.
    /// </summary>
    public static readonly AvatarSimulationLanguage Spanish = new(
        displayName: "Spanish",
        transcript: "el zorro saltó sobre el perro perezoso, el zorro saltó sobre el perro perezoso, el zorro saltó sobre el perro perezoso",
        filenameSlug: "el-zorro-salto-sobre-el-perro-perezoso",
        posterResourceName: "Resources.AvatarPosterSpanish.png",
        videoResourceName: "Resources.AvatarSpanish.mp4");

    /// <summary>
    /// Every target language, in order.
    /// </summary>
    public static IReadOnlyList<AvatarSimulationLanguage> All { get; } =
    [
        English,
        German,
        Spanish
    ];

    /// <summary>
    /// Gets the display name of the language.
    /// </summary>
    public string DisplayName { get; } = displayName;

    /// <summary>
    /// Gets the full translated transcript the avatar speaks for this language.
    /// </summary>
    public string Transcript { get; } = transcript;

    /// <summary>
    /// Gets the hyphenated, filename-safe form of the spoken phrase.
    /// </summary>
    public string FilenameSlug { get; } = filenameSlug;

    /// <summary>
    /// Gets the embedded resource name of the language's pregenerated poster image.
    /// </summary>
    public string PosterResourceName { get; } = posterResourceName;

    /// <summary>
    /// Gets the embedded resource name of the language's pregenerated avatar video.
    /// </summary>
    public string VideoResourceName { get; } = videoResourceName;
}
