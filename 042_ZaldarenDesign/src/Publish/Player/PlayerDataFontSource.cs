/*
 * Exposes the two font names stored on a player data object, the main font and the closed captions
 * font. It replaces either name inside one undo group, so the change can be undone as a unit.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Collections.Generic;

    using Zaldaren.Diagnostics;
    using Zaldaren.Undo;

    using Microsoft.Extensions.Logging;

    using Properties;

    /// <summary>
    /// Defines a data source for replacing/querying/overriding fonts specified on <see cref="IPlayerData"/>
    /// </summary>
    public sealed class PlayerDataFontSource : IFontSource
    {
        private readonly IPlayerData playerData;
        private readonly IUndoManager undoManager;

        public PlayerDataFontSource(IPlayerData playerData, IUndoManager undoManager)
        {
            this.playerData = playerData;
            this.undoManager = undoManager;
        }

        /// <summary>
        /// Logs only the main font name, then returns both names in a fixed order; either entry may
        /// be null when unset.
        /// </summary>
        public IEnumerable<string> GetFontFaces()
        {
            Loggers.CheckMissingFonts.LogInformation(nameof(PlayerDataFontSource) + "." + nameof(GetFontFaces) + " {FontName}", this.playerData.FontName ?? string.Empty);
            return new[] { this.playerData.FontName, this.playerData.ClosedCaptionsFontName };
        }

        public void ReplaceFont(string oldFontName, string newFontName)
        {
            // Checking first, ignoring case, keeps an undo group from being opened when neither
            // font matches.
            if (string.Equals(this.playerData.FontName, oldFontName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(this.playerData.ClosedCaptionsFontName, oldFontName, StringComparison.OrdinalIgnoreCase))
            {
                using (var transaction = this.undoManager.BeginUndoGrouping(Resources.ReplaceFontTransactionName))
                {
                    transaction.Add(this.playerData);

                    // Both names are checked separately, so when both use the old font, both
                    // change within the same group.
                    if (string.Equals(this.playerData.FontName, oldFontName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.playerData.FontName = newFontName;
                    }

                    if (string.Equals(this.playerData.ClosedCaptionsFontName, oldFontName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.playerData.ClosedCaptionsFontName = newFontName;
                    }
                }
            }
        }
    }
}
