/*
 * Loads player data of type T from XML files or streams, checks it against the loader's product
 * code and prepares it for use. For a file path, LoadPlayer calls LoadFromFile. LoadFromFile
 * deserializes through LoadPlayerFromStream, then applies version and default-font changes,
 * records the file name and calls OnLoaded. LoadPlayer then optionally checks the product code,
 * attaches the project and appends known strings. Most failures produce null instead of an
 * exception: a missing file, a root the serializer does not recognize, or a read or
 * deserialization error. Only a null path or stream argument throws. ProbePlayersInPath uses the
 * same file path to list matching players found in the built-in and user folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Diagnostics;
using Zaldaren.Model.Player;
using Zaldaren.Runtime.Serialization;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.Publish.Player;

internal sealed class PlayerLoader<T>
    where T : class, IPlayerData, new()
{
    /// <summary>
    /// Product code that ValidatePlayer compares with each loaded player's ProductCode.
    /// </summary>
    private readonly eProductCode product;

    public PlayerLoader(eProductCode product)
    {
        this.product = product;
    }

    public eProductCode Product => this.product;

    /// <summary>
    /// Returns null if the file is missing or unreadable, or if validation is requested and the
    /// product code differs. The project is attached only after validation passes.
    /// </summary>
    public T LoadPlayer(string playerPath, IPlayerProject playerProject, bool enforceProductCodeValidation)
    {
        var playerData = LoadFromFile(playerPath);
        if (playerData == null)
        {
            return null;
        }

        if (enforceProductCodeValidation)
        {
            if (!ValidatePlayer(playerData))
            {
                return null;
            }
        }

        playerData.Project = playerProject;

        CheckKnownPlayerStrings(playerData);

        return playerData;
    }

    /// <summary>
    /// Returns the deserialized object as is, without version or font changes, FileName, OnLoaded,
    /// product validation or known-string appending.
    /// </summary>
    public T LoadPlayer(Stream stream, IXContext context)
    {
        return LoadPlayerFromStream(stream, context);
    }

    private static T LoadFromFile(string fileName)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException(nameof(fileName));
        }


        // A missing file gives null instead of throwing, so folder probing just skips it.
        if (!File.Exists(fileName))
        {
            return null;
        }

        try
        {
            using var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            var playerData = LoadPlayerFromStream(stream);
            if (playerData != null)
            {
                // Post-load steps run only when deserialization succeeded, and OnLoaded runs last,
                // after FileName is set.
                playerData.ApplyVersionChanges();
                playerData.ApplyDefaultFontChanges();
                playerData.FileName = fileName;
                playerData.OnLoaded();
            }
            return playerData;
        }
        catch (Exception ex)
        {
            // Any exception from opening the file, deserializing or the post-load steps is logged
            // and turned into null.
            Loggers.Player.LogCritical(ex, "Failed to load player data from file {FileName}", fileName);
            return null;
        }
    }

    internal static T LoadPlayerFromStream(Stream stream, IXContext context = null)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        var xmlSerializerFactory = new XmlSerializerFactory();
        var serializer = xmlSerializerFactory.CreateSerializer(typeof(T));

        using (var reader = new XmlTextReader(stream))
        {
            // If the document root is not one the serializer for T recognizes, the method returns
            // null without attempting deserialization.
            if (!serializer.CanDeserialize(reader))
            {
                return null;
            }
            try
            {
                return (T)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                Loggers.Player.LogCritical(ex, "Failed to deserialize player data from stream");
                return null;
            }
        }
    }

    public IEnumerable<PlayerDataDefinition> GetBuiltInPlayerDefinitions()
    {
        return this.ProbePlayersInPath(FileEnvironmentSettings.BuiltInPlayersPath);
    }

    public IEnumerable<PlayerDataDefinition> GetUserPlayerDefinitions()
    {
        return this.ProbePlayersInPath(FileEnvironmentSettings.UserPlayersPath);
    }

    /// <summary>
    /// A null input gives null. An instance that is already T is returned unchanged. Any other type
    /// is converted into a new T.
    /// </summary>
    public IPlayerData UpdatePlayer(IPlayerData playerData, IPlayerProject project)
    {
        if (playerData == null)
        {
            return null;
        }

        if (playerData is T data)
        {
            return data;
        }

        var newData = new T();
        // The project is assigned before Load copies data from the other player object.
        newData.Project = project;
        newData.Load(playerData);

        return newData;
    }

    /// <summary>
    /// Returns an empty list when the folder does not exist. Files that fail to load or whose
    /// product code differs are skipped silently.
    /// </summary>
    private IEnumerable<PlayerDataDefinition> ProbePlayersInPath(string path)
    {
        var playerDataDefinitions = new List<PlayerDataDefinition>();
        var dir = new DirectoryInfo(path);

        if (!dir.Exists) return playerDataDefinitions;

        // Only .xml files directly in the folder are read, not those in subfolders.
        var fileInfos = dir.GetFiles("*.xml", SearchOption.TopDirectoryOnly);

        foreach (var fileInfo in fileInfos)
        {
            var playerData = LoadFromFile(fileInfo.FullName);

            if (playerData == null) continue;

            if (this.ValidatePlayer(playerData))
            {
                playerDataDefinitions.Add(new PlayerDataDefinition(playerData.Name, fileInfo.FullName, playerData.Guid));
            }
        }

        return playerDataDefinitions;
    }

    private bool ValidatePlayer(T playerData)
    {
        return playerData.ProductCode == this.Product;
    }

    private static void CheckKnownPlayerStrings(IPlayerData playerData)
    {
        // Known strings are appended to every table in StringTables, and to the main StringTable
        // only when it is not null.
        foreach (var stringTable in playerData.StringTables.Tables)
        {
            stringTable.AppendKnownStrings();
        }

        playerData.StringTable?.AppendKnownStrings();

        // If we have FrameDefaultData AND StringTable update the player name strings
        // to use the loaded player names. 
        if (playerData.FrameDefaultData != null && playerData.StringTable != null)
        {
            playerData.FrameDefaultData.UpdatePlayerStringNames(playerData.StringTable);
        }
    }
}
