using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// Scenes copied to the clipboard with the project data they need.
/// </summary>
public interface ISceneClipboardData : IClipboardDataBase
{
    List<IScene> Scenes { get; }
}
