/*
 * Slide selection that always reports itself initialized and exposes the subset of selected slides
 * that may be inserted.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class Selection : PackageMetaReferenceSelection<ISlideMeta>, ISelection
    {
        /// <summary>
        /// State is recalculated on every read, so a package that becomes Locked drops out of
        /// Insertable at once.
        /// </summary>
        public IEnumerable<ISlideMeta> Insertable => Current.Where(slideMeta => StateCalculator.Calculate(slideMeta.PackageReference) != State.Locked);

        public override bool IsInitialized => true;

        public Selection(IStateCalculator stateCalculator) : base(stateCalculator)
        {
        }
    }
}
