/*
 * Slide item whose state and download progress come from its IMetaItemState, which the item owns.
 * It turns that object's events into item notifications. The constructor subscribes to those
 * events. Dispose unsubscribes and then disposes the state object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SlideMetaItem : SlideMetaItemBase
    {
        private readonly IMetaItemState metaItemState;

        public override bool DrawBorder => true;

        public override State State => this.metaItemState.State;

        public override int ProgressPercent => this.metaItemState.ProgressPercent;

        public SlideMetaItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider, ISelection<ISlideMeta> selection, ILocalizer localizer, ISlideMeta slideMeta, IMetaItemState metaItemState) : base(executer, bitmapPrimitiveProvider, selection, localizer, slideMeta)
        {
            this.metaItemState = metaItemState;
            RegisterForEvents();
        }

        public override void Dispose()
        {
            // The handlers are removed before the state object is disposed, so it can no longer
            // call into the item.
            base.Dispose();
            UnregisterForEvents();
            this.metaItemState.Dispose();
        }

        public override IEnumerator<IFilterValueReference> GetEnumerator()
        {
            // Yields the slide's own filter values, then its package's values, then one template
            // reference by package name and one category reference. Question and Result slides
            // both match "Quizzing".
            return Meta.FilterValues.Concat(Meta.PackageReference.FilterValues).Concat(new IFilterValueReference[] { new TemplateFilterValueReference(Meta.PackageReference.Name), new SlideCategoryFilterValueReference(Meta.Type.Category) }).GetEnumerator();
        }

        protected override string GetDisplayText() => Localizer.GetLocalization(Meta.Name);

        private void RegisterForEvents()
        {
            this.metaItemState.StateChanged += MetaItemStateOnStateChanged;
            this.metaItemState.DownloadProgressed += MetaItemStateOnDownloadProgressed;
        }

        private void UnregisterForEvents()
        {
            this.metaItemState.StateChanged -= MetaItemStateOnStateChanged;
            this.metaItemState.DownloadProgressed -= MetaItemStateOnDownloadProgressed;
        }

        /// <summary>
        /// A state change raises both StateChanged and Updated; download progress raises only
        /// Updated.
        /// </summary>
        private void MetaItemStateOnStateChanged(object sender, EventArgs eventArgs)
        {
            NotifyStateChanged();
            NotifyUpdated();
        }

        private void MetaItemStateOnDownloadProgressed(object sender, EventArgs eventArgs)
        {
            NotifyUpdated();
        }
    }
}
