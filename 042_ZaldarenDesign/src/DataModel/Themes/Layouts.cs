/*
 * Holds the layouts that belong to one master slide as a model-backed collection. Inserts and
 * removals are reported to the master slide's project. Changes made outside a batch update mark
 * the master slide and its theme dirty. The collection writes itself into a zip archive, either
 * binary-formatted or as indented UTF-8 XML, under one entry path built from the master slide's
 * serialization GUID. Static helpers place layouts on the clipboard, and a cut also removes each
 * layout from its own collection. For translation, only layouts in use are exposed.
 */
using System.Runtime.Serialization;

using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.Design.DataModel.Clipboard;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Design.DataModel.Themes
{
    [Serializable]
    public sealed class Layouts : ModelCollectionBase<LayoutsModel, LayoutModel, ILayout>, ILayouts
    {
        /// <summary>
        /// Backing field for MasterSlide, assigned by the public constructor and replaceable
        /// through the setter.
        /// </summary>
        private IMasterSlide masterslide;

        public IMasterSlide MasterSlide
        {
            get => masterslide;
            set => masterslide = value;
        }

        protected override void OnInsertComplete(int index, ILayout value)
        {
            base.OnInsertComplete(index, value);

            // Project is null when there is no master slide or the master slide has no project,
            // and the notification is then skipped.
            if (Project != null)
                Project.NotifyLayoutAdded(value);
        }

        protected override void OnRemoveComplete(int index, ILayout value)
        {
            base.OnRemoveComplete(index, value);

            if (Project != null)
                Project.NotifyLayoutRemoved(value);
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, ILayout value)
        {
            base.OnChangeComplete(reason, value);
            // While a batch update is running, dirty marking is skipped, so the individual steps
            // of a batch do not each mark the master slide and theme.
            if (!IsUpdating)
            {
                MasterSlide.MakeDirty();

                if (MasterSlide.Theme != null)
                    MasterSlide.Theme.MakeDirty();
            }
        }

        protected override void DisposeManagedResources()
        {
            // Child layouts are disposed before the base collection releases its own resources.
            DisposeChildResources();
            base.DisposeManagedResources();
        }

        private IProject Project => MasterSlide?.Project;

        public ILayout GetLayout(Guid guid) => GetItem(guid);

        /// <summary>
        /// Scans in collection order with case-sensitive string equality and returns the first
        /// match, so with duplicate names later layouts are never found; returns null when nothing
        /// matches.
        /// </summary>
        public ILayout GetLayout(string name)
        {
            foreach (ILayout layout in AsReadOnly())
                if (layout.Name == name)
                    return layout;

            return null;
        }

        public void Save(ZipFile zfile)
        {
            using (var stream = new NativeMemoryStream())
            {
                try
                {
                    var binaryFormatter = new BinaryFormatter();
                    binaryFormatter.TypeFormat |= FormatterTypeStyle.XsdString;
                    binaryFormatter.Serialize(stream, this);

                    // For example, a master slide GUID formatted with "D" (hyphenated, no braces)
                    // gives "layouts/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.xml". SaveToXml builds
                    // the same path, so whichever method runs last decides the entry's content.
                    var slideFilename = "layouts/" + MasterSlide.SerializationGuid.ToString("D") + ".xml";
                    using (StaticDataSource dataSource = new StaticDataSource(stream))
                    {
                        zfile.BeginUpdate();
                        try
                        {
                            // The existing entry is deleted first so that Add does not leave two
                            // entries with the same name in the archive.
                            var entry = zfile.GetEntry(slideFilename);
                            if (entry != null)
                                zfile.Delete(entry);

                            zfile.Add(dataSource, slideFilename);
                        }
                        finally
                        {
                            // Committing in finally ends the update even when Add throws; the
                            // caught exception is then logged and passed on to the caller.
                            zfile.CommitUpdate();
                        }
                    }
                }
                catch (Exception err)
                {
                    Loggers.Themes.LogInformation(err.Message);
                    throw;
                }
            }
        }

        public void SaveToXml(ZipFile zipFile)
        {
            try
            {
                XmlSerializerFactory factory = new XmlSerializerFactory();
                XmlSerializer xmlSerializer = factory.CreateSerializer(typeof(Layouts));

                using (XmlTextWriter writer = new XmlTextWriter(new NativeMemoryStream(), Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    xmlSerializer.Serialize(writer, this);

                    var slideFilename = "layouts/" + MasterSlide.SerializationGuid.ToString("D") + ".xml";
                    // The data source reads the writer's underlying memory stream. CommitUpdate
                    // runs inside the using block, while the writer and its stream are still open.
                    StaticDataSource dataSource = new StaticDataSource(writer.BaseStream);

                    zipFile.BeginUpdate();
                    try
                    {
                        var entry = zipFile.GetEntry(slideFilename);
                        if (entry != null)
                            zipFile.Delete(entry);

                        zipFile.Add(dataSource, slideFilename);
                    }
                    finally
                    {
                        zipFile.CommitUpdate();
                    }
                }
            }
            catch (Exception err)
            {
                Loggers.Themes.LogInformation(err.Message);
                throw;
            }
        }

        public static void Copy(params ILayout[] layouts)
        {
            if (layouts == null) return;
            // The clipboard data is built against the current project, and the second argument
            // asks for the data to stay on the clipboard after the application exits.
            using (LayoutClipboardData data = new LayoutClipboardData(ProjectProvider.Current, layouts))
            {
                ClipboardEx.SetDataObject(data.GetDataObject(), true);
            }
        }

        public static void Cut(params ILayout[] layouts)
        {
            Copy(layouts);

            // Copy runs before removal, so the clipboard holds every layout. Each layout is then
            // removed from the Layouts collection it reports as its own.
            foreach (var theme in layouts)
                theme.Layouts.Remove(theme);
        }

        public Layouts(LayoutsModel model, IMasterSlide masterSlide)
            : base(model)
        {
            this.masterslide = masterSlide;
        }

        /// <summary>
        /// Each layout writes itself to the same writer in collection order, working from a list
        /// snapshot of the read-only view.
        /// </summary>
        public void WriteXDocument(IXWriter writer) => AsReadOnly().ToList().ForEach(delegate (ILayout slide) { slide.WriteXDocument(writer); });

        /// <summary>
        /// The base collection calls this to wrap each child model in a Layout.
        /// </summary>
        protected override ILayout CreateChildItem(LayoutModel childModel) => new Layout(childModel);

        #region Serialization

        Layouts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region Translations
        /// <summary>
        /// A layout is offered for translation only when its UseCount is above zero.
        /// </summary>
        public IEnumerable<ITranslationNode> GetNodes() => this.Where(layout => layout.UseCount > 0);

        /// <summary>
        /// The collection itself carries no translation identity of its own.
        /// </summary>
        public Guid TranslationNodeGuid => Guid.Empty;
        #endregion
    }
}
