using System.Collections.Generic;

namespace Zaldaren.Player.Fonts
{
    /// <summary>
    /// The font embed definitions collected for a publish, in the order they were added.
    /// </summary>
    public sealed class PlayerFontEmbedDefinitionList : List<PlayerFontEmbedDefinition>
    {
    }
}
