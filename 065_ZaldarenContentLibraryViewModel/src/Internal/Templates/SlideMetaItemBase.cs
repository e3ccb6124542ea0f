/*
 * Base class for slide items. An item's selected state comes from a shared ISelection<ISlideMeta>.
 * Search strings and sorting text are localized from the package name, slide name and slide type
 * filter value. When the localizer is an IEnhancedFactory, these are fetched asynchronously by a
 * JoinableTask started in the constructor. SearchStrings and SortingText block on that task the
 * first time either is read. With any other localizer the values are computed in the constructor.
 * Subclasses supply state, progress and filter values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal abstract class SlideMetaItemBase : CachedItem, IMetaItem<ISlideMeta>
    {
        private IEnumerable<string> searchStrings;
        private string sortingText;
        private readonly ISelection<ISlideMeta> selection;
        private readonly ILocalizer localizer;
        private readonly ISlideMeta slideMeta;
        /// <summary>
        /// Stays null when localization is synchronous. isInitialized is already true in that case,
        /// so Join is never reached.
        /// </summary>
        private readonly JoinableTask initialization;
        private bool isInitialized;

        public abstract int ProgressPercent { get; }

        public abstract State State { get; }

        public abstract IEnumerator<IFilterValueReference> GetEnumerator();

        public event EventHandler StateChanged;

        public bool CanExecuteOnIndicatorClick => false;

        /// <summary>
        /// Returns a new empty dictionary on each read, so there are never context menu entries and
        /// changes made by callers are lost.
        /// </summary>
        public Dictionary<string, Tuple<bool, Action>> ContextMenu => new Dictionary<string, Tuple<bool, Action>>();

        public ISlideMeta Meta => this.slideMeta;

        public IEnumerable<string> SearchStrings
        {
            get
            {
                this.EnsureInitialized();
                return this.searchStrings;
            }
        }

        /// <summary>
        /// Not stored, so Select or Deselect on any item holding an equal meta changes this value
        /// as well.
        /// </summary>
        public override bool Selected => this.selection.Current.Contains(this.slideMeta);

        public override string SortingText
        {
            get
            {
                this.EnsureInitialized();
                return sortingText;
            }
        }

        protected ILocalizer Localizer => localizer;

        /// <summary>
        /// Waits on the calling thread through JoinableTask.Join, which lets the task finish even
        /// if it needs the main thread. An exception thrown by the localization work is rethrown
        /// here.
        /// </summary>
        private void EnsureInitialized()
        {
            if (this.isInitialized)
            {
                return;
            }
            this.initialization.Join();
            this.isInitialized = true;
        }

        protected SlideMetaItemBase(
            IExecuter executer,
            IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ISelection<ISlideMeta> selection,
            ILocalizer localizer,
            ISlideMeta slideMeta) : base(executer, bitmapPrimitiveProvider)
        {
            this.selection = selection;
            this.localizer = localizer;
            this.slideMeta = slideMeta;
            if (localizer is IEnhancedFactory enhanced)
            {
                // The factory comes from the static container rather than from a constructor
                // argument.
                var factory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
                this.initialization = factory.RunAsync(async () =>
                {
                    // The same three names are localized on both paths.
                    var names = new[] { this.slideMeta.PackageReference.Name, this.slideMeta.Name, this.slideMeta.Type.FilterValueReference.Value };
                    Dictionary<string, string> localizations = await enhanced.GetLocalizationsAsync(names);
                    this.searchStrings = localizations.Values.ToList();
                    // The returned dictionary must contain the package name as a key; if it does
                    // not, the indexer throws when the task runs.
                    this.sortingText = localizations[this.slideMeta.PackageReference.Name];
                });
            }
            else
            {
                // Search order is package, then slide name, then type. Sorting uses the localized
                // package name, so items sort by template.
                this.searchStrings = new List<string>
                {
                    localizer.GetLocalization(this.slideMeta.PackageReference.Name),
                    localizer.GetLocalization(this.slideMeta.Name),
                    localizer.GetLocalization(this.slideMeta.Type.FilterValueReference.Value)
                };
                this.sortingText = localizer.GetLocalization(this.slideMeta.PackageReference.Name);
                this.isInitialized = true;
            }
        }

        public override void Select()
        {
            this.selection.Add(this.slideMeta);
        }

        public override void Deselect()
        {
            this.selection.Remove(this.slideMeta);
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <summary>
        /// Gives subclasses a way to raise StateChanged with empty arguments.
        /// </summary>
        protected void NotifyStateChanged() => OnStateChanged(EventArgs.Empty);

        private void OnStateChanged(EventArgs args)
        {
            StateChanged?.Invoke(this, args);
        }
    }
}
