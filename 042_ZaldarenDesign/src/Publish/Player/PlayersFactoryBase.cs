using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Configuration;
using static Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// The base class for managing players in <see cref="IPlayersFactory"/>.
/// </summary>
public sealed class PlayersFactoryBase<T> : IPlayersFactory where T : class, IPlayerData, new()
{
    /// <summary>
    /// Stamped on every player assigned to CurrentPlayer.
    /// </summary>
    private readonly eProductCode product;
    private readonly IPlayerProject project;
    /// <summary>
    /// When true, product code validation is always switched off, whatever the caller asks for.
    /// </summary>
    private readonly bool allowEmptyPlayerCode;

    /// <summary>
    /// Runs once per closed generic type, before first use, so the user players folder exists
    /// before any loader reads it.
    /// </summary>
    static PlayersFactoryBase()
    {
        // Verify the Users Template folder exists. - Users/<Username>/Documents/My Zaldaren Templates/Players/
        var userTemplateFolder = Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.UserPlayersPath;
        if (!Directory.Exists(userTemplateFolder))
        {
            // CreateDirectory also creates missing parent folders.
            Directory.CreateDirectory(userTemplateFolder);
        }
    }

    /// <summary>
    /// Initialize a new default instance of <see cref="PlayersFactoryBase{T}"/>.
    /// </summary>
    public PlayersFactoryBase(IPlayerProject project, eProductCode product, bool allowEmptyPlayerCode)
        : this(project, product)
    {
        // The chained constructor runs first, so the frame unload also happens here.
        this.allowEmptyPlayerCode = allowEmptyPlayerCode;
    }

    /// <summary>
    /// Initialize a new default instance of <see cref="PlayersFactoryBase{T}"/>.
    /// </summary>
    public PlayersFactoryBase(IPlayerProject project, eProductCode product)
    {
        this.product = product;
        this.project = project;

        // Clearing the resources frame.
        // This is excessive but forcing a refresh of the frames. Needed when swapping players.
        PlayerFrameFactory.Unload();
    }

    string IPlayersFactory.Folder => Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.UserPlayersPath;

    /// <summary>
    /// Gets the built in player path list.
    /// </summary>
    /// <returns>The built in player path list.</returns>
    public IEnumerable<PlayerDataDefinition> GetBuiltInPlayerDefinitions()
    {
        return this.PlayerLoader.GetBuiltInPlayerDefinitions();
    }

    /// <summary>
    /// Gets the user player path list.
    /// </summary>
    /// <returns>The user player path list.</returns>
    public IEnumerable<PlayerDataDefinition> GetUserPlayerDefinitions()
    {
        return this.PlayerLoader.GetUserPlayerDefinitions();
    }

    /// <summary>
    /// Loads a player from a path.
    /// </summary>
    /// <param name="playerPath">The player path.</param>
    /// <param name="enforceProductCodeValidation">Flag to determine if product code validation should be run.</param>
    /// <returns>The player data.</returns>
    private T LoadPlayer(string playerPath, bool enforceProductCodeValidation)
    {
        // Callers cannot turn validation back on when allowEmptyPlayerCode is set.
        var forceProductCodeValidation = allowEmptyPlayerCode ? false : enforceProductCodeValidation;
        return this.PlayerLoader.LoadPlayer(playerPath, project, forceProductCodeValidation);
    }

    /// <summary>
    /// Loads a player from a <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The player stream.</param>
    /// <param name="context">The serialization context.</param>
    /// <returns>The player data.</returns>
    public IPlayerData LoadPlayer(Stream stream, IXContext context)
    {
        return this.PlayerLoader.LoadPlayer(stream, context);
    }

    /// <summary>
    /// Updates a player's inherited properties.
    /// </summary>
    /// <param name="playerData">Player to update.</param>
    /// <returns>The player data.</returns>
    public IPlayerData UpdatePlayer(IPlayerData playerData)
    {
        return this.PlayerLoader.UpdatePlayer(playerData, project);
    }

    /// <summary>
    /// Loads the player.
    /// </summary>
    /// <param name="playerPath">The player path.</param>
    /// <returns>The loaded player.</returns>
    IPlayerData IPlayersFactory.LoadPlayer(string playerPath)
    {
        // The plain-path interface overload validates by default.
        return LoadPlayer(playerPath, enforceProductCodeValidation: true);
    }

    /// <summary>
    /// Loads the player.
    /// </summary>
    /// <param name="playerPath">The player path.</param>
    /// <param name="enforceProductCodeValidation">The product code validation flag.</param>
    /// <returns>The loaded player.</returns>
    IPlayerData IPlayersFactory.LoadPlayer(string playerPath, bool enforceProductCodeValidation)
    {
        return LoadPlayer(playerPath, enforceProductCodeValidation);
    }

    public void ApplyPlayerVersionFixes(string playerPath)
    {
        PlayerFactoryUpdater.ApplyPlayerVersionFixes(playerPath);
    }
    
    public void FixKnownPlayerStrings(IPlayerData playerData)
    {
        // A null player is ignored.
        if (playerData is { } data)
        {
            // Integrate the string validation done at load
            CheckKnownPlayerStrings(data);

            // Call the FrameDefaultData`s new string names update function after the CheckKnownPlayerStrings is called
            // This will update all the string names for the custom strings in the player file
            if (data.FrameDefaultData != null && data.StringTable != null)
            {
                // This must follow the known-string append so that the renamed entries exist in
                // the table.
                data.FrameDefaultData.UpdatePlayerStringNames(data.StringTable);
            }
        }
    }
    /// <summary>
    /// Reloads the default data from the inherited player path.
    /// </summary>
    public void ReloadDefaultData()
    {
        // An unsaved player, which has no file name, is rebuilt from the template it inherited
        // from, and a user template wins over a built-in one of the same name.
        IPlayerData data = null;
        var path = CurrentPlayer.FileName;

        if (string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(CurrentPlayer.InheritedFrom))
        {
            // Check to see if the player has been inherited from a user player.
            // This happens when a user player is loaded and saved with a different name
            var userPlayer = Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.UserPlayersPath, $"{CurrentPlayer.InheritedFrom}.xml");
            var builtPlayer = Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.BuiltInPlayersPath, $"{CurrentPlayer.InheritedFrom}.xml");
            // If neither file exists, the built-in path is used anyway and the load outcome is
            // left to the loader.
            var inheritPath = File.Exists(userPlayer) ? userPlayer : builtPlayer;
            data = PlayerLoader.LoadPlayer(inheritPath, this.project, false);
            path = inheritPath;
        }

        // Falls back to the saved file, or to the default template's file if that path is gone.
        if (data == null)
        {
            path = File.Exists(path) ? path : DefaultPlayerInternal.FileName;
            data = PlayerLoader.LoadPlayer(path, this.project, false);
        }

        // The reloaded data is unmodified and now inherits from the file it came from; assigning
        // it below raises CurrentPlayerChanged.
        data.Project = this.DefaultPlayerInternal.Project;
        data.FileName = path;
        data.Modified = false;
        data.InheritedFrom = Path.GetFileNameWithoutExtension(path);

        this.CurrentPlayer = (T)data;
    }

    /// <inheritdoc/>
    public event EventHandler CurrentPlayerChanged;

    /// <summary>
    /// The current player.
    /// </summary>
    public T CurrentPlayer
    {
        get
        {
            // The first read lazily takes a copy of the default player without raising the change
            // event.
            if (currentPlayer == null)
            {
                currentPlayer = DefaultPlayer;
            }

            return currentPlayer;
        }
        set
        {
            currentPlayer = value;
            // Throws if a null value is assigned.
            currentPlayer.ProductCode = product;

            ChangeCurrentPlayer();
        }
    }

    /// <summary>
    /// Gets or sets the CurrentPlayer or a default player if not specified.
    /// </summary>
    /// <value>The CurrentPlayer.</value>
    IPlayerData IPlayersFactory.CurrentPlayer
    {
        get => CurrentPlayer;
        // The cast throws if the player is of a different data type.
        set => CurrentPlayer = (T)value;
    }

    /// <summary>
    /// Check the data for known player strings.
    /// </summary>
    /// <param name="data">The data to evaulate.</param>
    private void CheckKnownPlayerStrings(IPlayerData data)
    {
        // Check if any of the player strings have changed and add them.
        // This is an update issue when a release has changes to the strings.
        // If we don't do this, the navigation button tool tips won't appear.
        foreach (var stringTable in data.StringTables.Tables)
        {
            // Every table gets the strings, not only the current one.
            stringTable.AppendKnownStrings();
        }

        if (data.StringTable != null)
        {
            data.StringTable.AppendKnownStrings();
        }
    }

    /// <summary>
    /// Changes the current player.
    /// </summary>
    private void ChangeCurrentPlayer()
    {
        OnCurrentPlayerChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Called when [current player changed].
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnCurrentPlayerChanged(EventArgs e)
    {
        this.CurrentPlayerChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Gets the default player.
    /// </summary>
    /// <returns>The default player.</returns>
    private T GetDefaultPlayer()
    {
        // Prefers the workspace default player; if it is not found, the first built-in definition
        // is used; with none at all, the result is null.
        PlayerDataDefinition first = null;

        foreach (var path in this.PlayerLoader.GetBuiltInPlayerDefinitions())
        {
            if (first == null)
            {
                first = path;
            }
            
            if (path.PlayerId == Workspace.DefaultPlayerGuid)
            {
                return LoadPlayer(path.Path, enforceProductCodeValidation: false);
            }
        }
        
        return first != null ? LoadPlayer(first.Path, enforceProductCodeValidation: false) : default(T);
    }

    /// <summary>
    /// Gets a copy of the default player.
    /// </summary>
    /// <returns>The default player.</returns>
    public T DefaultPlayer => (T)DefaultPlayerInternal?.Clone();

    /// <summary>
    /// Gets a copy of the default player.
    /// </summary>
    /// <returns>The default player.</returns>
    IPlayerData IPlayersFactory.DefaultPlayer
    {
        get
        {
            // Seeds the current player as a side effect but still returns a separate clone.
            if (currentPlayer == null)
            {
                currentPlayer = DefaultPlayer;
            }

            return DefaultPlayer;
        }
    }

    /// <summary>
    /// The current template default data.
    /// </summary>
    private T DefaultPlayerInternal => defaultPlayer ??= GetDefaultPlayer();

    /// <summary>
    /// The player loader instance to use to load players
    /// Cached
    /// </summary>
    internal PlayerLoader<T> PlayerLoader
    {
        get
        {
            // Created lazily once per factory, so repeated loads reuse a single loader.
            return playerLoader ??= CreatePlayerLoaderInstance();
        }
    }
    
    /// <summary>
    /// For each instance of this class we can potentially hold onto one added usage of a PlayerLoader<T> to not create a potential 
    /// large amount of cost usages of loading players over and over again
    /// </summary>
    private PlayerLoader<T> playerLoader;
    private T currentPlayer;
    private T defaultPlayer;
    
    private PlayerLoader<T> CreatePlayerLoaderInstance()
    {
        return new PlayerLoader<T>(product);
    }
}
