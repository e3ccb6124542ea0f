/*
 * Formats each scene as "id | name | position" after a fixed heading, with entries joined by
 * semicolons, so validation messages can show the current scene inventory.
 */
using Zaldaren.Design;
#nullable enable

namespace ElbeLia.AI.Chat.Tools.Scenes;
using Design = Zaldaren.Design;

using System.Globalization;
using System.Linq;
using Design;

/// <summary>
/// Builds a human-readable scene inventory for validation errors and hints.
/// </summary>
internal static class SceneListFormatter
{
    internal static string FormatSceneList(IScenes scenes)
    {
        var builder = new System.Text.StringBuilder("Current scenes (id | name | 1-based position): ");
        // Index is zero-based, so the third scene shows position 3. An empty collection leaves
        // only the heading.
        builder.Append(string.Join(
            "; ",
            scenes.Select(scene => string.Format(
                CultureInfo.InvariantCulture,
                "{0} | {1} | {2}",
                scene.UniqueKey,
                scene.Name,
                scene.Index + 1))));
        return builder.ToString();
    }
}
