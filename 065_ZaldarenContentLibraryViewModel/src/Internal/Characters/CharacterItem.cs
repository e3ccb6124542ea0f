/*
 * Abstract base for character tiles. It keeps the shared selection and character factory that
 * subclasses use to select and label themselves, and it switches off the border that CachedItem
 * would otherwise draw.
 */
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal abstract class CharacterItem : CachedItem
    {
        public override bool DrawBorder => false;

        protected ISelection Selection { get; }
        protected ICharacterFactory CharacterFactory { get; }

        protected CharacterItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider, ISelection selection,
            ICharacterFactory characterFactory) : base(executer, bitmapPrimitiveProvider)
        {
            Selection = selection;
            CharacterFactory = characterFactory;
        }
    }
}
