/*
 * Holds a theme's master slides as a serializable collection over a MasterSlidesModel, building
 * one MasterSlide per child model. Insert and remove hooks notify the owning project and the
 * themes provider, and other changes mark the theme dirty. Lookups search by name or by any of a
 * slide's guids, and GetSlide falls back to the layouts inside each master. Save binary-serializes
 * the whole collection into one zip entry, then lets each slide write its own data into the same
 * archive. Static Copy and Cut move slides through the clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using Zaldaren.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;

using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.Design.DataModel.Clipboard;
using Zaldaren.Design.DataModel.Themes;
using Zaldaren.Diagnostics;
using Zaldaren.DataModel.Design.Projects;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.Timeline.Model;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.DataModel.Themes
{
    [System.Serializable]
    public sealed class MasterSlides 
        : ModelCollectionBase<MasterSlidesModel, MasterSlideModel, IMasterSlide>, IMasterSlides
    {
        public ITheme Theme { get; set; }

        /// <summary>
        /// Derived from Theme rather than stored, so it is null whenever Theme is null or has no
        /// project.
        /// </summary>
        public IProject Project
        {

            get { return Theme?.Project; }
        }

        protected override void OnInsertComplete(int index, IMasterSlide value)
        {
            base.OnInsertComplete(index, value);
            // The null-conditional call skips the project notification when no project is
            // reachable, but the provider is still told templates changed.
            Project?.NotifyLayoutAdded(value);
            ThemesProvider.Current.TemplatesChanged();
        }

        protected override void OnRemoveComplete(int index, IMasterSlide value)
        {
            base.OnRemoveComplete(index, value);
            Project?.NotifyLayoutRemoved(value);
            ThemesProvider.Current.TemplatesChanged();
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, IMasterSlide value)
        {
            base.OnChangeComplete(reason, value);
            // Changes made while IsUpdating is true, or with reason Loading, leave the theme's
            // dirty state untouched.
            if(IsUpdating == false)
            {
                if (reason != CollectionChangeReason.Loading)
                {
                    Theme.MakeDirty();
                }
            }
        }

        protected override void DisposeManagedResources()
        {
            // Child slides are disposed before the base collection releases its own resources.
            DisposeChildResources();
            base.DisposeManagedResources();
        }

        public IMasterSlide GetMasterSlide(System.Guid guid)
        {
            // GetItem is tried first, and the linear scan runs only when it returns null; the scan
            // matches Guid or InternalGuid, returns the first hit in collection order, and ignores
            // CopyGuid.
            var same = GetItem(guid);
            if(same == null)
            {
                foreach (var item in AsReadOnly())
                {
                    if(item.Guid.Equals(guid))
                    {
                        return item;
                    }
                    if (item.InternalGuid.Equals(guid))
                    {
                        return item;
                    }
                }
                return null;
            }
            return same;
        }

        public IList<IMasterSlide> GetMasterSlides(System.Guid guid)
        {
            var retVal = new List<IMasterSlide>();
            // Unlike GetMasterSlide, this also matches CopyGuid; the else-if chain adds each slide
            // at most once, and an empty list comes back when nothing matches.
            foreach (var item in AsReadOnly())
            {
                if(item.Guid.Equals(guid))
                {
                    retVal.Add(item);
                }else if (item.InternalGuid.Equals(guid))
                {
                    retVal.Add(item);
                }
                else if (item.CopyGuid.Equals(guid))
                {
                    retVal.Add(item);
                }
            }

            return retVal;
        }

        public IMasterSlide GetMasterSlide(string name)
        {
            // String == is an ordinal, case-sensitive comparison; null is returned when no name
            // matches.
            return AsReadOnly().FirstOrDefault(master => master.Name == name);
        }

        public ISlide GetSlide(System.Guid guid)
        {
            var master = GetMasterSlide(guid) as ISlide;
            if(master == null)
            {
                // Each master's GetLayout is called in collection order until one returns
                // non-null, so the first master holding that layout guid wins; null if none does.
                return AsReadOnly().Select(masterSlide => masterSlide.GetLayout(guid, false)).FirstOrDefault(layout => layout != null); ;
            }
            return master;
        }

        /// <summary>
        /// True only while this collection is being passed to the BinaryFormatter in Save.
        /// </summary>
        public bool Saving { get; private set; }

        internal void Save(ZipFile zfile)
        {
            const string xmlFileName = "masterslides.xml";
            using (var ms = new NativeMemoryStream())
            {
                try
                {
                    Saving = true;
                    try
                    {
                        var formatter = new BinaryFormatter();
                        formatter.TypeFormat |= FormatterTypeStyle.XsdString;
                        formatter.Serialize(ms, this);
                    }
                    finally
                    {
                        // The finally resets the flag even when serialization throws.
                        Saving = false;
                    }

                    using (StaticDataSource dataSource = new StaticDataSource(ms))
                    {
                        zfile.BeginUpdate();
                        try
                        {
                            ZipEntry entry = zfile.GetEntry(xmlFileName);
                            // Removing the old entry first keeps a single masterslides.xml in the
                            // archive.
                            if (entry != null)  // Delete Old one
                            {
                                zfile.Delete(entry);
                            }

                            zfile.Add(dataSource, xmlFileName);
                        }
                        finally
                        {
                            // Runs even if Add throws, so BeginUpdate is always paired with a
                            // commit.
                            zfile.CommitUpdate();
                        }
                    }

                    // Slides save themselves in a second pass, after the collection entry has been
                    // committed.
                    foreach (var item in AsReadOnly())
                    {
                        item.Save(zfile);
                    }
                }
                catch (System.Exception ex)
                {
                    // The error is logged and then rethrown, so callers still see the failure.
                    Loggers.Themes.LogError(ex, ex.Message);
                    throw;
                }
            }
        }

        public static void Copy(params IMasterSlide[] masterSlides)
        {
            // A null array does nothing; an empty array still creates and places clipboard data.
            if (masterSlides != null)
            {
                using (var cd = new MasterSlideClipboardData(ProjectProvider.Current, masterSlides))
                {
                    ClipboardEx.SetDataObject(cd.GetDataObject(), true);
                }
            }
        }

        public static void Cut(params IMasterSlide[] masterSlides)
        {
            Copy(masterSlides);
            // Each slide is removed from whichever collection its MasterSlides property returns,
            // through the non-generic IList.
            foreach (var msl in masterSlides)
            {
                ((System.Collections.IList)msl.MasterSlides).Remove(msl);
            }
        }

        public MasterSlides(MasterSlidesModel model, ITheme theme)
            : base(model)
        {
            Theme = theme;
            // Creating a collection counts as a template change.
            ThemesProvider.Current.TemplatesChanged();
        }

        protected override bool IsUndoManagerAvailable
        {
            get
            {
                // Always true, so edits to this collection can be recorded for undo.
                return true;
            }
        }

        public void WriteXDocument(IXWriter writer)
        {

            // ToList takes a snapshot, and slides are written in collection order.
            this.AsReadOnly().ToList().ForEach(slide => slide.WriteXDocument(writer));
        }

        protected override IMasterSlide CreateChildItem(MasterSlideModel childModel)
        {
            return new MasterSlide(childModel);
        }

        /// <summary>
        /// ISerializable Constructor
        /// </summary>
        /// <param name="info">The Serialization Info</param>
        /// <param name="context">The StreamingContext for Serialization</param>
        MasterSlides(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Deserialized collections notify the provider just as constructed ones do.
            ThemesProvider.Current.TemplatesChanged();
        }

        public override void Restore(IHistoryState state)
        {
            base.Restore(state);
            // After an undo or redo restore, the provider gets the custom-themes notification
            // rather than TemplatesChanged.
            ThemesProvider.Current.NotifyCustomThemesChanged();
        }

        public IEnumerable<ITranslationNode> GetNodes()
        {
            // The collection itself is returned, so its slides are the translation nodes.
            return this;
        }

        /// <summary>
        /// The collection has no guid of its own as a translation node.
        /// </summary>
        public System.Guid TranslationNodeGuid => System.Guid.Empty;
    }
}
