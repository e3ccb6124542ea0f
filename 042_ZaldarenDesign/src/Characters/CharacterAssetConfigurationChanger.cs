/*
 * Declares internal contracts for changing a character shape's configuration and for reading a
 * consumer's configuration. Change takes a caller-supplied undo group. The expression, pose and
 * perspective variants instead take an undo manager and an illustrated configuration. All four
 * take the character usages. ICharacterAssetConsumer exposes only a read-only configuration.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Characters
{
    internal interface ICharacterConfigurationChanger
    {
        void Change(
            IUndoGroup undoGroup,
            ICharacterShape characterShape,
            ICharacterConfiguration characterConfiguration,
            ICharacterUsages characterUsages);

        void ChangeExpression(
            IUndoManager undoManager,
            ICharacterShape characterShape,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            ICharacterUsages characterUsages);

        void ChangePose(
            IUndoManager undoManager,
            ICharacterShape characterShape,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            ICharacterUsages characterUsages);

        void ChangePerspective(
            IUndoManager undoManager,
            ICharacterShape characterShape,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            ICharacterUsages characterUsages);
    }

    internal interface ICharacterAssetConsumer
    {
        ICharacterShapeConfiguration Configuration { get; }
    }
}
