/*
 * Decides whether a name can be used for a user player, warning or asking the user through message
 * boxes. The checks run in a fixed order: empty name, a clash with the default player, a clash
 * with a listed user player, an existing XML file of that name in the factory folder, and then a
 * legal file name. The first check that decides returns the result.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.IO;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using Resources = Zaldaren.Resources.Properties.Resources;
    internal sealed class PlayerNameValidator
    {
        private readonly IPlayersFactory factory;
        public PlayerNameValidator(IPlayersFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>
        /// Validates the name of a player.
        /// </summary>
        /// <param name="playerName">Name of the player.</param>
        public bool NamePlayerValidator(string playerName)
        {

            if (string.IsNullOrEmpty(playerName)) return false;


            var file = Path.Combine(factory.Folder, playerName + ".xml");

            // The comparison is culture-invariant and case-sensitive, so "Abc" and "abc" do not
            // clash.
            if (string.Compare(factory.DefaultPlayer.Name, playerName, StringComparison.InvariantCulture) == 0)
            {
                MessageBoxEx.ShowWarning(Resources.PlayerPropertiesDuplicateNameWarningText);
                return false;
            }

            foreach (var userPlayer in factory.GetUserPlayerDefinitions())
            {
                // A matching user player whose file exists prompts the user, and any answer except
                // No accepts the name. If that player's file is missing, the name is accepted
                // without asking.
                if (string.Compare(userPlayer.Name, playerName, StringComparison.InvariantCulture) == 0)
                {
                    if (File.Exists(userPlayer.Path))
                    {
                        return MessageBoxEx.Show(string.Format(Resources.PlayerPropertiesPlayerExistsWarningText, playerName),
                                           Resources.PlayerPropertiesPlayerExistsWarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No;
                    }

                    return true;
                }
            }

            // A file of this name in the folder blocks the name even when no listed user player
            // claims it.
            if (File.Exists(file))
            {
                MessageBoxEx.ShowWarning(Resources.PlayerPropertiesDuplicateNameWarningText);
                return false;
            }

            // Legality is checked last, so a name that is both taken and illegal gets the
            // duplicate warning. Names containing "/" are rejected as well.
            if (!FileHelper.IsLegalName(playerName) || playerName.Contains("/", StringComparison.Ordinal))
            {
                MessageBoxEx.ShowWarning(string.Format(Resources.PlayerPropertiesInvalidNameWarningText, playerName));
                return false;
            }

            return true;
        }
    }
}
