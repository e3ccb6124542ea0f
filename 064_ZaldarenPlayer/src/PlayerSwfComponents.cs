using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;

namespace Zaldaren.Player
{
    /// <summary>
    /// Represents the Player SWF components needed to compile a player SWF file.
    /// </summary>
    internal sealed class PlayerSwfComponents : IEnumerable<string>
    {
        private const string PlayerSwfFileName = "player.swf";
        private readonly List<string> components;

        public PlayerSwfComponents(string installedContentFolder)
        {
            this.components = new List<string>();
            // The base player file from the installed content folder is always the first
            // component, ahead of any path added later.
            AddComponent(Path.Combine(installedContentFolder, PlayerSwfFileName));
        }

        /// <summary>
        /// Adds a component path to the components.
        /// </summary>
        /// <param name="componentPath">The component path.</param>
        public void AddComponent(string componentPath)
        {
            // Null paths are rejected when added, so every path handed out by enumeration is
            // non-null.
            if (componentPath == null) throw new ArgumentNullException("componentPath");
            this.components.Add(componentPath);
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Enumeration gives the paths in the order they were added, duplicates included.
            return this.components.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
