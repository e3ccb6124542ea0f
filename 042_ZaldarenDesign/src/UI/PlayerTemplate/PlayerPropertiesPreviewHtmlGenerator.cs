/*
 * Creates preview.html in the output folder from the player's own index.html. Html.CopyFile
 * applies a hashtable built from the player data for the properties preview.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using System.IO;

namespace Zaldaren.Design.UI.PlayerTemplate;
internal sealed class PlayerPropertiesPreviewHtmlGenerator : IPlayerPropertiesPreviewHtmlGenerator
{
    public void GeneratePreviewHtml(
        IPlayerData playerData,
        string outputFolder,
        string playerSourceDirectoryPath)
    {
        var hashtable = PlayerHashHelper.GetHtmlHashForPlayerPropertiesPreview(playerData);
        var previewHtml = Path.Combine(outputFolder, "preview.html");
        Html.CopyFile(Path.Combine(playerSourceDirectoryPath, "index.html"), previewHtml, hashtable);
    }
}
