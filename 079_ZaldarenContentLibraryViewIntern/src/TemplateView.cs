/*
 * Runs the slide-template browser as a modal dialog and returns the slide metas the user chose to
 * insert. AddSlides first checks connectivity and factory validity, then builds a browser model
 * through the dependency injector. It wraps that model in a form from the template form factory.
 * When the dialog ends with OK, Consolidate splits the selection into built-in and remote metas.
 * Download then fetches any template packages not yet in the library, in a second modal runner
 * form, before returning them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TemplateView : View
    {
        private readonly ICacheFactory cacheFactory;
        private readonly ITemplateFactory templateFactory;
        private readonly IUsages<ISlideMeta> slideUsages;
        private readonly IDependencyInjector dependencyInjector;
        private readonly ITemplateFormFactory templateFormFactory;
        private readonly Func<bool> isUserInTrialFunc;
        private readonly ICachedBitmapPrimitiveChecksumValidator checksumValidator;
        private readonly IUrlHandler urlHandler;
        private readonly IInProductContent inProductContent;

        /// <summary>
        /// True when at least one template meta in the library is already downloaded; each read
        /// re-scans the whole library.
        /// </summary>
        private bool AreAnyTemplatesDownloaded
        {
            get { return templateFactory.Library.Metas.Any(templateMeta => templateFactory.Library.IsDownloaded(templateMeta.Id)); }
        }

        public TemplateView
        (
            ICacheFactory cacheFactory,
            IMetroColorTable metroColorTable,
            IMessageBox messageBox,
            IBuildConfiguration buildConfiguration,
            ITemplateFactory templateFactory,
            IUsages<ISlideMeta> slideUsages,
            IDependencyInjector dependencyInjector,
            ITemplateFormFactory templateFormFactory,
            IUrlHandler urlHandler,
            IInProductContent inProductContent,
            Func<bool> isUserInTrialFunc,
            ICachedBitmapPrimitiveChecksumValidator checksumValidator
        ) : base(metroColorTable, messageBox, buildConfiguration)
        {
            this.cacheFactory = cacheFactory;
            this.templateFactory = templateFactory;
            this.slideUsages = slideUsages;
            this.dependencyInjector = dependencyInjector;
            this.templateFormFactory = templateFormFactory;
            this.isUserInTrialFunc = isUserInTrialFunc;
            this.checksumValidator = checksumValidator;
            this.urlHandler = urlHandler;
            this.inProductContent = inProductContent;
        }

        /// <summary>
        /// Returns an empty sequence on every early exit, on cancel, and for remote slides whose
        /// packages fail to download; built-in selections are still returned in that last case.
        /// </summary>
        public IEnumerable<ISlideMeta> AddSlides
        (
            IWin32Window owner,
            ConnectionStatus connectionStatus,
            IEnumerable<SlideType> includedSlideTypes,
            IEnumerable<SlideType> includedSlideTypeFilters,
            IEnumerable<SlideType> appliedSlideTypeFilters,
            bool includeQuizzingFilter,
            IEnumerable<string> inUseTemplateIds,
            IEnumerable<IBuiltInSlide> builtInSlides,
            IBrowserContext browserContext,
            IContentLibraryViewOptions viewOptions)
        {
            // Materialised once because the sequence is tested with Any several times and passed
            // to the browser model.
            IBuiltInSlide[] builtInSlideArray = builtInSlides as IBuiltInSlide[] ?? builtInSlides.ToArray();

            // Any status other than Online, such as a blocked one, stops the browser only when
            // nothing can be shown offline: no downloaded templates and no built-in slides.
            if ( connectionStatus != ConnectionStatus.Online && !AreAnyTemplatesDownloaded && !builtInSlideArray.Any() )
            {
                ShowConnectionStatusWarning(owner, connectionStatus);
                return Enumerable.Empty<ISlideMeta>();
            }

            // Built-in slides alone are enough to open the browser even when the template factory
            // reports an invalid state.
            if ( !templateFactory.IsValid && !builtInSlideArray.Any() )
            {
                ShowInvalidStateWarning(owner);
                return Enumerable.Empty<ISlideMeta>();
            }

            IList<ISlideMeta> slideMetas;
            // The trial flag is read once here, so a trial state that changes while the dialog is
            // open is not seen by this browser.
            using ( ITemplateBrowserModel browserModel = dependencyInjector.Create(templateFactory, slideUsages, cacheFactory, connectionStatus, metroColorTable, includedSlideTypes, includedSlideTypeFilters, appliedSlideTypeFilters, includeQuizzingFilter, inUseTemplateIds, builtInSlideArray, browserContext, viewOptions,urlHandler,inProductContent,isUserInTrialFunc(), checksumValidator) )
            using ( IForm form = templateFormFactory.Create(browserModel) )
            {
                // The selection is copied while the model is still alive; the form is disposed
                // before the model because the using blocks are nested.
                slideMetas = form.ShowDialog(owner) != DialogResult.OK ? Enumerable.Empty<ISlideMeta>().ToList() : browserModel.Selection.Insertable.ToList();
            }

            return Consolidate(owner, slideMetas, builtInSlideArray);
        }

        /// <summary>
        /// A meta counts as local when its Id matches a built-in slide Id, ignoring case. Remote
        /// metas come first in the result and local ones follow, so selection order can change. For
        /// example, selecting built-in A and remote B and C yields B, C, A.
        /// </summary>
        private IEnumerable<ISlideMeta> Consolidate(IWin32Window owner, IEnumerable<ISlideMeta> slideMetas, IEnumerable<IBuiltInSlide> builtInSlides)
        {
            ISlideMeta[] slideMetaArray = slideMetas as ISlideMeta[] ?? slideMetas.ToArray();
            List<ISlideMeta> localSlideMetas = slideMetaArray.Where(slideMeta => builtInSlides.Any(builtInSlide => builtInSlide.Id.Equals(slideMeta.Id, StringComparison.OrdinalIgnoreCase))).ToList();
            // Except is a set operation, so duplicate remote metas are collapsed to one.
            List<ISlideMeta> remoteSlideMetas = slideMetaArray.Except(localSlideMetas).ToList();
            return remoteSlideMetas.Any() ? Download(owner, remoteSlideMetas).Concat(localSlideMetas) : localSlideMetas;
        }

        /// <summary>
        /// All remote metas are returned together or none are. A single failed package download
        /// drops every one of them.
        /// </summary>
        private IEnumerable<ISlideMeta> Download(IWin32Window owner, IEnumerable<ISlideMeta> slideMetas)
        {
            ISlideMeta[] slideMetaArray = slideMetas as ISlideMeta[] ?? slideMetas.ToArray();

            // Several slides can share one package; Distinct ensures each missing package is
            // requested only once.
            List<string> templateIdsToDownload = slideMetaArray.Select(slideMeta => slideMeta.PackageReference.Id).Distinct().Where(templateId => !templateFactory.Library.IsDownloaded(templateId)).ToList();
            if ( templateIdsToDownload.Any() )
            {
                if ( !DownloadPackages(owner, templateIdsToDownload) )
                {
                    return Enumerable.Empty<ISlideMeta>();
                }
            }

            return slideMetaArray;
        }

        /// <summary>
        /// Returns true only for an OK result. A No result also shows a localized error message,
        /// while any other result, such as Cancel, fails silently.
        /// </summary>
        private bool DownloadPackages(IWin32Window owner, IEnumerable<string> templateIds)
        {
            using ( IForm runner = templateFormFactory.Create(dependencyInjector.Create(templateFactory, templateIds)) )
            {
                DialogResult dialogResult = runner.ShowDialog(owner);
                if ( dialogResult == DialogResult.No )
                {
                    messageBox.Show(owner, templateFactory.Localizer.GetLocalization("TheTemplateDownloadDidNot"), templateFactory.Localizer.GetLocalization("DownloadFailed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return dialogResult == DialogResult.OK;
            }
        }

        /// <summary>
        /// A captcha block gets a message that includes a help URL; every other non-online status
        /// gets the plain offline message.
        /// </summary>
        private void ShowConnectionStatusWarning(IWin32Window owner, ConnectionStatus connectionStatus)
        {
            messageBox.Show(owner, connectionStatus == ConnectionStatus.CaptchaBlocked ? string.Format(Zaldaren.ContentLibrary.Resources.Properties.Resources.LandaraIsTemporarilyUnavailableWithNoDownloadedTemplates, inProductContent.GetUrl(InProductContentId.Forums360Help, false)) : Zaldaren.ContentLibrary.Resources.Properties.Resources.YouAreOfflineWithNoDownloadedTemplates, Zaldaren.ContentLibrary.Resources.Properties.Resources.ContentLibrary, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
