/*
 * Declares the template browser factory. The browser model overload takes the template factory,
 * slide usages, a cache factory, a checksum validator, the connection status and a trial flag. It
 * also takes colors, the browser context, view options, URL handling and in-product content. Three
 * slide type lists set the included types, the included filters and the applied filters, alongside
 * a quizzing filter flag, the template ids in use and the built-in slides. The second overload
 * builds a batch downloader for templates given by id.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Templates;

public interface IDependencyInjector
{
    ITemplateBrowserModel Create(
        ITemplateFactory templateFactory,
        IUsages<ISlideMeta> slideUsages,
        ICacheFactory cacheFactory,
        ConnectionStatus connectionStatus,
        IMetroColorTable metroColorTable,
        IEnumerable<SlideType> includedSlideTypes,
        IEnumerable<SlideType> includedSlideTypeFilters,
        IEnumerable<SlideType> appliedSlideTypeFilters,
        bool includeQuizzingFilter,
        IEnumerable<string> inUseTemplateIds,
        IEnumerable<IBuiltInSlide> builtInSlides,
        IBrowserContext browserContext,
        IContentLibraryViewOptions viewOptions,
        IUrlHandler urlHandler,
        IInProductContent inProductContent,
        bool isUserInTrial,
        ICachedBitmapPrimitiveChecksumValidator checksumValidator);

    IBatchDownloader Create(
        ITemplateFactory templateFactory,
        IEnumerable<string> templateIds);
}
