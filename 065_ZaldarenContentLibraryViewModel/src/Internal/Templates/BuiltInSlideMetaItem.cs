/*
 * List item for a built-in slide. It always reports Available at 100% with no border, and shows
 * the localized slide name. Its filter values are the meta's own values followed by a "BuiltIn"
 * template filter.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSlideMetaItem : SlideMetaItemBase
    {
        private readonly IBuiltInSlide builtInSlide;

        public override bool DrawBorder => false;
        public override State State => State.Available;
        public override int ProgressPercent => 100;

        public BuiltInSlideMetaItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider, ISelection<ISlideMeta> selection, ILocalizer localizer, ISlideMeta slideMeta, IBuiltInSlide builtInSlide) : base(executer, bitmapPrimitiveProvider, selection, localizer, slideMeta)
        {
            this.builtInSlide = builtInSlide;
        }

        protected override string GetDisplayText()
        {
            // The slide's Name is used as a localization key, not shown directly.
            return this.Localizer.GetLocalization(this.builtInSlide.Name);
        }

        public override IEnumerator<IFilterValueReference> GetEnumerator()
        {
            // Appending the extra filter means a filter on "BuiltIn" matches every built-in slide
            // as well as its type filter.
            return this.Meta.FilterValues.Concat(new IFilterValueReference[] { new TemplateFilterValueReference("BuiltIn") }).GetEnumerator();
        }
    }
}
