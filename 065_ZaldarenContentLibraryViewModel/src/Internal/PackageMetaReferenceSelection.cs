/*
 * A selection of package meta references that counts as locked only when it is non-empty and the
 * package of every selected reference calculates to Locked.
 */
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class PackageMetaReferenceSelection<T> : Selection<T> where T : IContentLibraryPackageMetaReference
    {
        /// <summary>
        /// Any guards the empty case, because All over an empty sequence is true. Each read
        /// recalculates the state of every selected item.
        /// </summary>
        public override bool IsLocked => Current.Any() && Current.All(meta => StateCalculator.Calculate(meta.PackageReference) == State.Locked);

        protected IStateCalculator StateCalculator { get; }

        protected PackageMetaReferenceSelection(IStateCalculator stateCalculator)
        {
            StateCalculator = stateCalculator;
        }
    }
}
