/*
 * Provides text and media units for a project under a unique key and name, exposes a root node,
 * and returns the text ranges that DoNotTranslate marks.
 */
using System.Collections.Generic;
using Zaldaren.Text;

namespace Zaldaren.Globalization
{
    public interface ITranslationUnitProvider : ITranslationItemsProvider, ITranslationMediaItemsProvider
    {
        string UniqueKey { get; }

        string Name { get; }

        bool ContainsUntranslatableClosedCaptions { get; }

        ITranslationNode RootNode { get; }

        IEnumerable<Range> DoNotTranslate(string text);
    }
}
