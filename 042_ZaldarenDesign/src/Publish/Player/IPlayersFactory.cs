/*
 * Contract for the service that loads and tracks player definitions. It holds a folder, a
 * read-only DefaultPlayer, and a settable CurrentPlayer with a CurrentPlayerChanged event. It
 * lists built-in and user definitions and loads a player from a path, with an optional product
 * code validation flag, or from a stream with an optional IXContext. It also updates players and
 * applies version fixes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    public interface IPlayersFactory
    {

        string Folder { get; }

        IPlayerData DefaultPlayer { get; }

        IPlayerData CurrentPlayer { get; set; }

        event EventHandler CurrentPlayerChanged;

        void ReloadDefaultData();

        void FixKnownPlayerStrings( IPlayerData playerData );

        IEnumerable<PlayerDataDefinition> GetBuiltInPlayerDefinitions();

        IEnumerable<PlayerDataDefinition> GetUserPlayerDefinitions();

        IPlayerData LoadPlayer( string playerPath );

        IPlayerData LoadPlayer( string playerPath, bool enforceProductCodeValidation );

        IPlayerData LoadPlayer( Stream stream, IXContext context = null );

        IPlayerData UpdatePlayer( IPlayerData playerData );

        void ApplyPlayerVersionFixes( string playerPath );
    }
}
