using Zaldaren.Collections;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Design
{
    /// <summary>
    /// The slide masters of a theme; inserts and removals are reported to the owning project and to the
    /// theme list, and changes mark the theme dirty.
    /// </summary>
    [Serializable]
    public sealed class MasterSlides : HistoryCollectionBase<IMasterSlide>, IMasterSlides
    {
        public ITheme Theme { get; set; }

        private IProject Project => Theme?.Project;

        protected override bool IsUndoManagerAvailable => true;

        protected override void OnInsertComplete(IMasterSlide value)
        {
            base.OnInsertComplete(value);
            Project?.NotifyLayoutAdded(value);
            ThemesProvider.Current.TemplatesChanged();
        }

        protected override void OnRemoveComplete(IMasterSlide value)
        {
            base.OnRemoveComplete(value);
            Project?.NotifyLayoutRemoved(value);
            ThemesProvider.Current.TemplatesChanged();
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, IMasterSlide value)
        {
            base.OnChangeComplete(reason, value);
            // Changes made during a batch update do not mark the theme dirty.
            if (!IsUpdating)
            {
                Theme?.MakeDirty();
            }
        }

        protected override void DisposeManagedResources()
        {
            DisposeChildResources();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Looks up by the collection's guid first, then by each master's guid or internal guid.
        /// </summary>
        public IMasterSlide GetMasterSlide(Guid guid)
        {
            return GetItem(guid)
                ?? AsReadOnly().FirstOrDefault(item => item.Guid.Equals(guid) || item.InternalGuid.Equals(guid));
        }

        public IList<IMasterSlide> GetMasterSlides(Guid guid)
        {
            return AsReadOnly()
                .Where(item => item.Guid.Equals(guid) || item.InternalGuid.Equals(guid) || item.CopyGuid.Equals(guid))
                .ToList();
        }

        public IMasterSlide GetMasterSlide(string name)
        {
            return AsReadOnly().FirstOrDefault(master => master.Name == name);
        }

        /// <summary>
        /// A master with the guid, or else the first layout of any master with it.
        /// </summary>
        public ISlide GetSlide(Guid guid)
        {
            if (GetMasterSlide(guid) is ISlide master)
            {
                return master;
            }
            return AsReadOnly().Select(masterSlide => masterSlide.GetLayout(guid, false)).FirstOrDefault(layout => layout != null);
        }

        /// <summary>
        /// Copies the specified masters to the clipboard.
        /// </summary>
        public static void Copy(params IMasterSlide[] masterSlides)
        {
            if (masterSlides == null)
                return;
            using var clipboardData = new MasterSlideClipboardData(ProjectProvider.Current, masterSlides);
            var dataObject = new DataObject();
            dataObject.SetData(MasterSlideClipboardData.XmlDataFormat.Name, false, clipboardData.GenerateXmlData());
            ClipboardEx.SetDataObject(dataObject, true);
        }

        /// <summary>
        /// Copies the specified masters to the clipboard, then removes them from their lists.
        /// </summary>
        public static void Cut(params IMasterSlide[] masterSlides)
        {
            Copy(masterSlides);
            foreach (var masterSlide in masterSlides)
            {
                masterSlide.MasterSlides.Remove(masterSlide);
            }
        }

        public MasterSlides()
        {
        }

        public MasterSlides(ITheme theme)
        {
            Theme = theme;
            ThemesProvider.Current.TemplatesChanged();
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public MasterSlides(MasterSlides other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public MasterSlides(XElement xelement, IXContext context)
            : base(xelement, context)
        {
            ThemesProvider.Current.TemplatesChanged();
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private MasterSlides(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ThemesProvider.Current.TemplatesChanged();
        }

        public override void Restore(IHistoryState state)
        {
            base.Restore(state);
            ThemesProvider.Current.NotifyCustomThemesChanged();
        }

        /// <summary>
        /// Each master writes its own part and, through it, its layouts' parts.
        /// </summary>
        public void WriteXDocument(IXWriter writer)
        {
            foreach (var masterSlide in AsReadOnly())
            {
                masterSlide.WriteXDocument(writer);
            }
        }

        public IEnumerable<IProjectNode> GetNodes() => this;

        public Guid TranslationNodeGuid => Guid.Empty;
    }
}
