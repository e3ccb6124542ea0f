/*
 * Base for tiles that stand for one illustrated character configuration. It keeps that
 * configuration and a comparer that subclasses use to decide whether the tile matches the current
 * selection.
 */
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal abstract class IllustratedCharacterItem : CharacterItem
    {
        protected IIllustratedCharacterConfiguration CharacterConfiguration { get; }
        /// <summary>
        /// Supplied by the creator; IllustratedCharacterExpressions passes a new
        /// CharacterConfigurationComparer for each item.
        /// </summary>
        protected readonly IEqualityComparer<IIllustratedCharacterConfiguration> equalityComparer;

        protected IllustratedCharacterItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider, ISelection selection,
            ICharacterFactory characterFactory, IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            IEqualityComparer<IIllustratedCharacterConfiguration> equalityComparer) : base(executer,
            bitmapPrimitiveProvider, selection, characterFactory)
        {
            CharacterConfiguration = illustratedCharacterConfiguration;
            this.equalityComparer = equalityComparer;
        }
    }
}
