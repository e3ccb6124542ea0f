/*
 * Builds the built-in slide items lazily on first enumeration. Each slide gets a BuiltInSlideMeta
 * attached to one shared template meta per TemplateKey, and a caching bitmap provider. The list is
 * built once and then reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSlides : IEnumerable<IItem>
    {
        private readonly Lazy<IEnumerable<IItem>> items;
        /// <summary>
        /// Slides whose TemplateKey values are equal share one template meta. Keys are matched by
        /// the key object's own Equals and GetHashCode.
        /// </summary>
        private readonly Dictionary<object, BuiltInSlideContentLibraryPackageMeta> builtInTemplateMetas = new();

        public BuiltInSlides(
            IEnumerable<IBuiltInSlide> builtInSlides,
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            IExecuter executer,
            ISelection<ISlideMeta> selection,
            ILocalizer localizer)
        {
            // The default Lazy mode runs this factory only once. ToList then fixes the result, so
            // each slide is created and added to its template meta a single time. Re-running the
            // Select on every enumeration would add the same slides again.
            this.items = new Lazy<IEnumerable<IItem>>(() =>
                builtInSlides.Select(builtInSlide =>
                    {
                        var builtInSlideMeta = this.CreateBuiltInSlideMeta(builtInSlide);
                        return new BuiltInSlideMetaItem(executer, new BuiltInSlideCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, builtInSlide, builtInSlideMeta), selection, localizer, builtInSlideMeta, builtInSlide);
                    })
                    .ToList()
            );
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            return this.items.Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// The template meta comes first so the slide meta can point to it. The slide meta is then
        /// added back, linking the two both ways.
        /// </summary>
        private BuiltInSlideMeta CreateBuiltInSlideMeta(IBuiltInSlide builtInSlide)
        {
            var packageMeta = this.GetOrCreateTemplateMeta(builtInSlide);
            var builtInSlideMeta = new BuiltInSlideMeta(builtInSlide, packageMeta);
            packageMeta.Add(builtInSlideMeta);
            return builtInSlideMeta;
        }

        private BuiltInSlideContentLibraryPackageMeta GetOrCreateTemplateMeta(IBuiltInSlide builtInSlide)
        {
            if (this.builtInTemplateMetas.TryGetValue(builtInSlide.TemplateKey, out var builtInSlideContentLibraryPackageMeta))
            {
                return builtInSlideContentLibraryPackageMeta;
            }

            // A new template meta is created only for the first slide with a given TemplateKey,
            // and its type is chosen from that slide's type and legacy flag.
            builtInSlideContentLibraryPackageMeta = new BuiltInTemplateMetaFactory().Create(builtInSlide);
            this.builtInTemplateMetas.Add(builtInSlide.TemplateKey, builtInSlideContentLibraryPackageMeta);

            return builtInSlideContentLibraryPackageMeta;
        }
    }
}
