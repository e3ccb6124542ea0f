/*
 * Builds MetaItemState instances that share one library, state calculator and trial flag. Each
 * instance computes its initial state asynchronously through the calculating MetaItemState
 * constructor.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class MetaItemStateFactory : IMetaItemStateFactory
    {
        readonly IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library;

        readonly IStateCalculator stateCalculator;

        /// <summary>
        /// Lazy, so the JoinableTaskFactory is resolved only when the first item is created. Every
        /// item after that shares the same instance.
        /// </summary>
        readonly Lazy<JoinableTaskFactory> jtf;

        readonly bool isUserInTrial;

        public MetaItemStateFactory(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library,
            IStateCalculator stateCalculator,
            Lazy<JoinableTaskFactory> jtf,
            bool isUserInTrial)
        {
            this.library = library;
            this.stateCalculator = stateCalculator;
            this.jtf = jtf;
            this.isUserInTrial = isUserInTrial;
        }

        public IMetaItemState Create(IContentLibraryPackageMeta contentLibraryPackageMeta)
        {
            return new MetaItemState(library, contentLibraryPackageMeta, stateCalculator, jtf.Value, isUserInTrial);
        }
    }
}
