/*
 * Builds sectioned progress managers whose section keys are the download and install ids defined
 * by ProductProgressManager. Each section covers 0 to 100, and the proportions set how much each
 * section weighs in the whole.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zaldaren.Model;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProgressManagerFactory : IProgressManagerFactory
    {
        public IProgressManager<int> CreateInstall(ProductFamily productFamily)
        {
            // The Base product's install has only a download section, weighted 1, so
            // install-section reports have no section to land in.
            if (productFamily == ProductFamily.Base)
            {
                return new ProgressManager<int>(sections: new ReadOnlyDictionary<int, IProgressSection>(new Dictionary<int, IProgressSection>
                {
                    {ProductProgressManager.DownloadSectionId, new ProgressSection(proportion: 1, max: 100, min: 0)}
                }));
            }

            // Other families split their weight evenly between the download and install sections.
            return new ProgressManager<int>(sections: new ReadOnlyDictionary<int, IProgressSection>(new Dictionary<int, IProgressSection>
            {
                {ProductProgressManager.DownloadSectionId, new ProgressSection(proportion: 0.5f, max: 100, min: 0)},
                {ProductProgressManager.InstallSectionId, new ProgressSection(proportion: 0.5f, max: 100, min: 0)}
            }));
        }

        /// <summary>
        /// An uninstall has only the install section, so download reports during an uninstall
        /// target a section this manager does not have.
        /// </summary>
        public IProgressManager<int> CreateUninstall()
        {
            return new ProgressManager<int>(sections: new ReadOnlyDictionary<int, IProgressSection>(new Dictionary<int, IProgressSection>
            {
                {ProductProgressManager.InstallSectionId, new ProgressSection(proportion: 1, max: 100, min: 0)}
            }));
        }
    }
}
