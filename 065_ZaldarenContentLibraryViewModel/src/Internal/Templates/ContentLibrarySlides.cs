/*
 * Turns the template library's slide metas into SlideMetaItem objects the first time it is
 * enumerated, and keeps that list. Each item gets its own state object, executer and caching
 * thumbnail provider. The connection status and included slide types are those passed to the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class ContentLibrarySlides : IEnumerable<IItem>
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        public ContentLibrarySlides(INotifier notifier, ISelection<ISlideMeta> selection, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ITemplateFactory templateFactory, IMetaItemStateFactory metaItemStateFactory, ConnectionStatus connectionStatus, IEnumerable<SlideType> includedSlideTypes, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
        {
            // When disconnected, every template is used; otherwise only templates the library
            // reports as downloaded. Within each template, only slides whose type is in
            // includedSlideTypes are kept, in template order then slide order. ToList makes sure
            // the items are created once, so later enumerations return the same instances and the
            // same event subscriptions.
            this.items = new Lazy<IEnumerable<IItem>>(() => templateFactory.Library.Metas.Where(templateMeta => connectionStatus == ConnectionStatus.Disconnected || templateFactory.Library.IsDownloaded(templateMeta.Id)).SelectMany(templateMeta => templateMeta.Slides.Where(slideMeta => includedSlideTypes.Contains(slideMeta.Type)).Select(slideMeta =>
            {
                // The executer and the item share one state object, so both see the same state for
                // the slide's package.
                IMetaItemState metaItemState = metaItemStateFactory.Create(slideMeta.PackageReference);
                return new SlideMetaItem(new SlideMetaItemExecuter(notifier, metaItemState), new SlideMetaCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, templateFactory.SlideMetaRenderer, slideMeta, checksumValidator), selection, templateFactory.Localizer, slideMeta, metaItemState);
            })).ToList());
        }

        public IEnumerator<IItem> GetEnumerator() => this.items.Value.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
