using System;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The object of the project (scene, slide, layer or shape) that a unique key names.
/// </summary>
internal sealed record ProjectItemInfo(string UniqueKey, Guid Guid, string? DisplayName);
