using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Design.Publish.Player;
using Zaldaren.IO;
using Zaldaren.Player;

namespace Zaldaren.Design.UI.PlayerTemplate;

/// <summary>
/// Builds the player frame of the current project with the player data being edited, through a
/// preview writer that writes the frame only, and writes it into the preview's player data folder.
/// </summary>
internal sealed class PlayerPropertiesFrameJsGenerator : IPlayerPropertiesFrameJsGenerator
{
    private const string FrameFileName = "frame.js";

    private readonly IPlayerData playerData;

    public PlayerPropertiesFrameJsGenerator(IPlayerData playerData)
    {
        this.playerData = playerData;
    }

    public bwFrame CreateFrameObject()
    {
        var project = ProjectProvider.Current;
        var settings = new PlayerWriterSettings(new List<string>(), project.PlayerPublishSettings.ContentName)
        {
            Parts = PlayerParts.Html5,
            PublishType = PlayerWriterType.Preview | PlayerWriterType.FrameOnly
        };

        // The writer's own files (a logo, for instance) go to a folder of their own; only the
        // frame object is taken from it.
        var writer = PlayerWriter.Create(PathHelper.GetTempFolder().FullName, settings);
        writer.ContentProvider = project;

        return playerData.GetFrameObject(writer, project, new bwContent());
    }

    /// <summary>
    /// The frame is written as JSON with the same contract resolver as the preview's navigation
    /// data and resources.
    /// </summary>
    public void WriteFrameJs(bwFrame frame, string outputFolder)
    {
        var json = JsonConvert.SerializeObject(frame, new JsonSerializerSettings
        {
            ContractResolver = bwJsonContractResolver.Instance
        });

        File.WriteAllText(Path.Combine(PlayerWriter.CreatePlayerDataOutputDirectory(outputFolder, "js"), FrameFileName), json);
    }
}
