/*
 * Builds a player-properties preview in OutputFolder. Generate first finds the player source
 * directory from the entry assembly's folder and the player type. It then writes the frame script,
 * copies the player into an "html5" subfolder and writes a single font CSS rule. Finally the HTML
 * generator produces the preview page and preview-frame.html is copied beside it.
 */
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Player.PlayerStrings;
using System.IO;

namespace Zaldaren.Design.UI.PlayerTemplate;
internal sealed class PlayerPropertiesPreviewGenerator : IPlayerPropertiesPreviewGenerator
{
    private const string CssFontClass = ".fn-";
    private const string CssFontFamilyVariable = "--fn-font-family";
    /// <summary>
    /// Set at the start of each Generate call, before any step reads it.
    /// </summary>
    private string playerSourceDirectoryPath;

    public string OutputFolder { get; }

    public PlayerPropertiesPreviewGenerator()
    {
        // Fixed once per instance, so repeated Generate calls write into the same folder.
        OutputFolder = PathHelper.GetTempFolder().FullName;
    }


    public void Generate(
        IPlayerPropertiesFrameJsGenerator frameJsGenerator,
        IPlayerPropertiesPreviewHtmlGenerator previewHtmlGenerator,
        IPlayerData playerData)
    {
        var entryAssemblyPath = Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation());
        // For example, with player type "unified" this resolves to the entry assembly's folder
        // plus player/unified.
        playerSourceDirectoryPath = Path.Combine(entryAssemblyPath, "player", playerData.PlayerType);

        WriteFrame(frameJsGenerator, playerData);
        PlayerWriter.CopyPlayer(playerSourceDirectoryPath, Path.Combine(OutputFolder, "html5"));
        WriteCss(playerData);
        previewHtmlGenerator.GeneratePreviewHtml(playerData, OutputFolder, playerSourceDirectoryPath);
        // overwrite: true lets a second Generate into the same folder replace the earlier copy
        // instead of throwing.
        File.Copy(
            Path.Combine(playerSourceDirectoryPath, "preview-frame.html"),
            Path.Combine(OutputFolder, "preview-frame.html"),
            overwrite: true);
    }

    private void WriteCss(IPlayerData playerData)
    {
        var cssFolder = PlayerWriter.CreatePlayerDataOutputDirectory(OutputFolder, "css");
        var cssFile = Path.Combine(cssFolder, "output.min.css");
        // The rule sets the custom property only for the "unified" player with the
        // CssColorVariables feature available. Every other case gets a direct font-family rule
        // with common ligatures turned off.
        var css = playerData.PlayerType == "unified" && Features.CssColorVariables.IsAvailable()
            ? $"{CssFontClass} {{\n  {CssFontFamilyVariable}: '{playerData.FontName}';\n}}"
            : $".fn- {{\n  font-family: '{playerData.FontName}';\n  -webkit-font-variant-ligatures: no-common-ligatures;\n  font-variant-ligatures: no-common-ligatures;\n}}";
        File.WriteAllText(cssFile, css);
    }

    private void WriteFrame(
        IPlayerPropertiesFrameJsGenerator frameJsGenerator,
        IPlayerData playerData)
    {
        var frame = frameJsGenerator.CreateFrameObject();
        frameJsGenerator.WriteFrameJs(frame, OutputFolder);
    }
}
