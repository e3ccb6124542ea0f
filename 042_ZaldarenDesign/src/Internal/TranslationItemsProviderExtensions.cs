/*
 * Flattens the text units of many translation providers for one target and language into one
 * lazily evaluated sequence, keeping provider order.
 */
using Zaldaren.Globalization;
using Zaldaren.Translation;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Internal;

internal static class TranslationItemsProviderExtensions
{
	public static IEnumerable<ITranslationTextUnit> GetNestedTranslationUnits(this IEnumerable<ITranslationItemsProvider> providers, TranslationTarget target, ILanguage language)
		=> from provider in providers
		   from textUnit in provider.GetTranslationTextItemsForTarget(target, language)
		   select textUnit;
}
