/*
 * Holds a player's name, path and id for creating PlayerData, and tells whether that player's path
 * lies in the application's folder.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Linq;

    using Zaldaren.Configuration;

    /// <summary>
    /// Data required to create <see cref="PlayerData"/>
    /// </summary>
    public sealed class PlayerDataDefinition
    {
        internal PlayerDataDefinition(string name, string path, Guid playerId)
        {
            this.Name = name;
            this.Path = path;
            this.PlayerId = playerId;
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public Guid PlayerId { get; set; }

        /// <summary>
        /// True when Path contains the entry assembly's folder, compared ignoring case; a null Path
        /// gives false.
        /// </summary>
        public bool BuiltIn => this.Path != null && this.Path.Contains(System.IO.Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), StringComparison.OrdinalIgnoreCase);
    }
}
