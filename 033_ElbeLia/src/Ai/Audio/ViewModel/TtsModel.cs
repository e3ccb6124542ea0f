namespace ElbeLia.Ai.Audio.ViewModel;

/// <summary>
/// Immutable voice record; records compare equal when Id, Display and Description all match.
/// </summary>
internal record TtsModel(string Id, string Display, string Description);
