namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Tells the user that an avatar video could not be generated.
/// </summary>
internal interface IAiAvatarErrorNotifier
{
    void NotifyGenerationFailed(Zaldaren.Design.Shapes.AiAvatars.IAiAvatarShape avatarShape, Zaldaren.Translation.ILanguage? targetLanguage);
}
