/*
 * Builds the expression tiles for one illustrated character on first enumeration. It takes every
 * IllustratedCharacterExpression value that SupportsRendered reports for the current perspective.
 * For each, it creates a configuration with that expression and the given character, pose and
 * perspective, and wraps it in an item with its own executer, head-bitmap provider and
 * configuration comparer. The list is built once and reused by later enumerations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

    internal sealed class IllustratedCharacterExpressions : IEnumerable<IItem>
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        public IllustratedCharacterExpressions(INotifier notifier,
            ISelection selection, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ICharacterFactory characterFactory,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration)
        {
            // The first ToList fixes the configurations before the items are made, and the second
            // keeps the same item instances across enumerations.
            items = new Lazy<IEnumerable<IItem>>(() => Enum.GetValues(typeof(IllustratedCharacterExpression)).Cast<IllustratedCharacterExpression>().Where(expression => expression.SupportsRendered(illustratedCharacterConfiguration.Perspective))
                .Select(expression => characterFactory.CharacterConfigurationFactory.CreateIllustrated(illustratedCharacterConfiguration.CharacterId, expression, illustratedCharacterConfiguration.Pose, illustratedCharacterConfiguration.Perspective)).ToList()
                .Select(IItem (configuration) => new IllustratedCharacterExpressionItem(new IllustratedCharacterExpressionExecuter(notifier), new IllustratedCharacterExpressionCachingBitmapPrimitiveProvider(
                    cacheFactory, cacheKeyCalculator, characterFactory, configuration), selection, characterFactory, configuration, new CharacterConfigurationComparer())).ToList());
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            return items.Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
