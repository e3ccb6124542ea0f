/*
 * Tile for one expression of an illustrated character, whose configuration differs from its
 * sibling tiles only in the expression.
 */
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class IllustratedCharacterExpressionItem : IllustratedCharacterItem
    {
        /// <summary>
        /// A selection that is not illustrated reaches the comparer as null through the as cast.
        /// </summary>
        public override bool Selected => equalityComparer.Equals(CharacterConfiguration, Selection.CharacterConfiguration as IIllustratedCharacterConfiguration);

        public IllustratedCharacterExpressionItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ISelection selection, ICharacterFactory characterFactory,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            IEqualityComparer<IIllustratedCharacterConfiguration> equalityComparer) : base(executer,
            bitmapPrimitiveProvider, selection, characterFactory, illustratedCharacterConfiguration, equalityComparer)
        {
        }

        public override void Select()
        {
            // Only the expression is set on the selection; the character, pose and perspective are
            // left as the selection has them.
            Selection.SetExpression(CharacterConfiguration.Expression);
        }

        protected override string GetDisplayText()
        {
            // The label comes from the factory's name for the expression, not from the character.
            return CharacterFactory.IllustratedCharacterFactory.GetName(CharacterConfiguration.Expression);
        }
    }
}
