namespace ElbeLia.AI.Chat.Tools.QuestionSettings;

/// <summary>
/// A requested question setting that the question cannot take: which setting, and the message the
/// result row shows for it.
/// </summary>
internal sealed record QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind Kind, string Message);
