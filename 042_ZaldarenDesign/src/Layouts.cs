/*
 * Holds the layouts of one master slide in a history-tracked collection and links collection
 * changes to the owning project and slide. Inserts and removes are reported to the project reached
 * through the master slide. Any change made outside an update batch marks the slide dirty, and its
 * theme too if it has one. Static Copy and Cut move layouts through the clipboard as versioned
 * XML. Node enumeration and translation items cover only layouts whose use count is above zero.
 */
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class Layouts : HistoryCollectionBase<ILayout>, ILayouts, Zaldaren.Globalization.ITranslationItemsProvider
    {
        private IMasterSlide masterslide;

        public IMasterSlide MasterSlide
        {
            get => masterslide;
            set => masterslide = value;
        }

        protected override void OnInsertComplete(ILayout value)
        {
            base.OnInsertComplete(value);
            Project?.NotifyLayoutAdded(value);
        }

        protected override void OnRemoveComplete(ILayout value)
        {
            base.OnRemoveComplete(value);
            Project?.NotifyLayoutRemoved(value);
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, ILayout value)
        {
            base.OnChangeComplete(reason, value);
            if (IsUpdating)
                return;
            MasterSlide.MakeDirty();
            if (MasterSlide.Theme != null)
                MasterSlide.Theme.MakeDirty();
        }

        protected override void DisposeManagedResources()
        {
            DisposeChildResources();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Null when no master slide is set, in which case the add and remove notifications are
        /// skipped.
        /// </summary>
        private IProject Project => MasterSlide?.Project;

        public ILayout GetLayout(Guid guid)
        {
            return GetItem(guid);
        }

        /// <summary>
        /// Returns the first layout whose name matches exactly by ordinal string equality, or null
        /// when none does.
        /// </summary>
        public ILayout GetLayout(string name)
        {
            foreach (var master in AsReadOnly())
                if (master.Name == name)
                    return master;
            return null;
        }

        /// <summary>
        /// Copies the specified layouts to the clipboard.
        /// </summary>
        /// <param name="layouts">The <see cref="Layout"/> instances to copy.</param>
        public static void Copy(params ILayout[] layouts)
        {
            if (layouts == null)
                return;
            // The clipboard data takes its assets and variables from the current project rather
            // than from this collection's slide, and it is disposed once its XML has been
            // produced.
            using var clipboardData = new LayoutClipboardData(ProjectProvider.Current, layouts);
            var dataObject = new DataObject();
            dataObject.SetData(LayoutClipboardData.XmlDataFormat.Name, false, clipboardData.GenerateXmlData());
            ClipboardEx.SetDataObject(dataObject, true);
        }

        /// <summary>
        /// Cuts the specified layouts and copies them to the clipboard.
        /// </summary>
        public static void Cut(params ILayout[] layouts)
        {
            // Copy handles a null array itself, so the null check here only guards the removal
            // loop.
            Copy(layouts);
            if (layouts == null)
                return;
            // Each layout is removed from the collection it reports as its own, so the array may
            // mix layouts from different collections.
            foreach (var layout in layouts)
                layout.Layouts.Remove(layout);
        }

        public Layouts(IMasterSlide masterSlide)
        {
            this.masterslide = masterSlide;
        }

        /// <summary>
        /// Leaves the master slide unset until MasterSlide is assigned; until then no project is
        /// notified.
        /// </summary>
        public Layouts()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public Layouts(Layouts other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {

        }

        public Layouts(XElement xelement, IXContext context)
            : base(xelement, context)
        {

        }

        public void WriteXDocument(IXWriter writer)
        {
            foreach (var layout in this.AsReadOnly())
            {
                layout.WriteXDocument(writer);
            }
        }

        /// <summary>
        /// Marked obsolete with the error flag set, so any call to it fails to compile.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private Layouts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        public IEnumerable<IProjectNode> GetNodes()
        {
            return this.Where(layout => layout.UseCount > 0);
        }

        public Guid TranslationNodeGuid => Guid.Empty;

        IEnumerable<Zaldaren.Globalization.ITranslationTextUnit> Zaldaren.Globalization.ITranslationItemsProvider.GetTranslationTextItemsForTarget(Globalization.TranslationTarget target, Translation.ILanguage language)
        {
            return this.Where(layout => layout.UseCount > 0).Cast<Zaldaren.Globalization.ITranslationItemsProvider>().SelectMany(provider => provider.GetTranslationTextItemsForTarget(target, language));
        }
    }
}
