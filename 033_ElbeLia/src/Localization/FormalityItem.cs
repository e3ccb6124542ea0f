/*
 * Wraps a Formality value for display as its localized name.
 */
using System.Collections.Generic;
using Zaldaren.Resources.Properties;
using Zaldaren.Translation;

namespace ElbeLia.Localization;

public class FormalityItem(Formality formality)
{
    private static readonly Dictionary<Formality, string> DisplayNames = new()
    {
        { Formality.Less, Zaldaren.Resources.Properties.Resources.Informal },
        { Formality.Default, Zaldaren.Resources.Properties.Resources.Automatic },
        { Formality.More, Zaldaren.Resources.Properties.Resources.Formal }
    };

    public Formality Formality { get; } = formality;

    /// <summary>
    /// ToString supplies the shown text. A Formality outside Less, Default and More throws
    /// KeyNotFoundException.
    /// </summary>
    public override string ToString() => DisplayNames[Formality];
}
