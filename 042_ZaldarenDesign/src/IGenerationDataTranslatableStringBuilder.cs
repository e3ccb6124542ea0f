/*
 * Builds a translation text unit for an asset and a given translation target.
 */
using Zaldaren.Globalization;

namespace Zaldaren.Design;

public interface IGenerationDataTranslatableStringBuilder
{
    #region methods
    ITranslationTextUnit Create(TranslationTarget target, IAsset asset);
    #endregion
}
