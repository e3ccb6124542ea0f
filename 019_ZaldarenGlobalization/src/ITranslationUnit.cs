/*
 * A translation unit identity plus its metadata and the ids of its groups.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationUnit : ITranslationUnitIdentity
    {
        TranslationMetaData MetaData { get; }
        IEnumerable<string> GroupIds { get; }
    }
}
