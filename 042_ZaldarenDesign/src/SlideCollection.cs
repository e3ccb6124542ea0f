/*
 * Holds an ordered, undo-aware collection of slides and implements the paste and file persistence
 * logic shared by its slide-type subclasses. Paste reads slide XML from a clipboard data object
 * and restores the source project's data into the target project. It then clones each slide,
 * inserts it at the requested position, and runs the OnPasting, ScalePastedSlide and OnPasted
 * hooks in that order. PersistList and LoadPersistedList form a pair. When a file context with an
 * envelope is present, slides go into a "slides" sub-storage, either one stream per slide or one
 * stream for the whole list. The keys written to the SerializationInfo tell the loader which
 * layout to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using CompressionOption = System.IO.Packaging.CompressionOption;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.IO.Packaging;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    /// <summary>
    /// Subclasses supply the slide factories and the owning Scene and Project. Project is what
    /// Paste restores into and scales against, and CanPasteData refuses any paste while Scene is
    /// null.
    /// </summary>
    [Serializable]
    public abstract class SlideCollection<T> : HistoryCollectionBase<T>, ISlideCollection<T>, IBranchList where T : class, ISlideBase
    {
        protected abstract T CreateSlideInstance();
        protected abstract T CreateSlideInstance(XElement xelement, IXContext context);

        public abstract IScene Scene { get; set; }
        public abstract IProject Project { get; }

        /// <summary>
        /// Looks the slide up by its Guid through the base GetItem, not by position.
        /// </summary>
        public T GetSlide(Guid guid)
        {
            return GetItem(guid);
        }
        /// <summary>
        /// Creates a slide through the subclass factory and appends it with Add, so the new slide
        /// lands at the end of the collection.
        /// </summary>
        public virtual T New()
        {
            T slide = CreateSlideInstance();
            Add(slide);
            return slide;
        }

        /// <summary>
        /// Returns true for every slide collection, with no check of state.
        /// </summary>
        protected override bool IsUndoManagerAvailable
        {
            get { return true; }
        }

        
        /// <summary>
        /// Hook run for each cloned slide before it is inserted, while its Size is still the source
        /// size; Slides overrides it to set up resizing.
        /// </summary>
        protected virtual void OnPasting(PasteSlideEventArgs<T> e)
        {
        }

        /// <summary>
        /// Forwards the pasted notification to every slide in the collection, passing the same
        /// event arguments object to all of them.
        /// </summary>
        public void NotifyOnPasted(ThreeSixty.Model.EventArgs<bool> e)
        {
            ForEach(slide => slide.OnPasted(e));
        }

        /// <summary>
        /// Default hook after each slide is fully pasted: it tells the new slide whether the paste
        /// was an import, and is skipped when the event carries no slide.
        /// </summary>
        protected virtual void OnPasted(PasteSlideEventArgs<T> e)
        {
            e.Slide?.OnPasted(new ThreeSixty.Model.EventArgs<bool>(e.IsImport));
        }


        /// <summary>
        /// Hook run after the copy is inserted and its tab order copied, but before its Size is
        /// cleared; the base does nothing.
        /// </summary>
        protected virtual void ScalePastedSlide(PasteSlideEventArgs<T> e)
        {
        }

        /// <summary>
        /// A null data object or a collection with no Scene means nothing can be pasted. Paste then
        /// returns false before any update bracket is opened.
        /// </summary>
        protected virtual bool CanPasteData(IDataObject data)
        {
            return data != null && Scene != null;
        }

        /// <summary>
        /// Returns true only when a recognised clipboard payload was found, its project data
        /// restored and every slide placed. Every other path returns false, and both finally blocks
        /// still close the trigger and scene brackets on an early return.
        /// </summary>
        public bool Paste(IDataObject data, int index, PasteFormatting pasteFormatting, DataFormats.Format dataFormat, bool isImport = false)
        {
            // Nothing to do with data
            if (!CanPasteData(data))
                return false;

            // Trigger dictionary updates stay open for the whole paste and are closed in the outer
            // finally, so every return below still ends them.
            TriggerCollection.BeginDictionaryUpdate(false);

            try
            {
                // The matching EndSlidePaste runs in the inner finally, before the trigger
                // dictionary update is ended.
                Scene?.BeginSlidePaste();

                try
                {
                    // Stays null if dataFormat names neither slide XML nor sub-slide XML, or if
                    // the data object lacks that payload; the method then falls through to return
                    // false.
                    SlideBaseClipboardData<T> clipboardData = null;

                    if (dataFormat.Name.Equals(SlideClipboardData.XmlDataFormat.Name, StringComparison.Ordinal)
                        &&
                        data.ContainsSlides())
                    {
                        // The explicit cast means the payload's clipboard data must be a
                        // SlideBaseClipboardData of this collection's T.
                        clipboardData = (SlideBaseClipboardData<T>)data.GetSlideClipboardData();
                    }
                    else if (dataFormat.Name.Equals(SubSlideClipboardData.XmlDataFormat.Name, StringComparison.Ordinal)
                        &&
                        DataObjectExtensions.ContainsSubSlides(data))
                    {
                        clipboardData = (SlideBaseClipboardData<T>)DataObjectExtensions.GetSubSlideClipboardData(data);
                    }

                    // Disposes the clipboard data when the block ends, on success and on early
                    // return; the using statement accepts a null value.
                    using (clipboardData)
                    {
                        if (clipboardData != null)
                        {
                            // If source and target projects are different change paste-formatting to use target project styles.
                            var projectId = clipboardData.ProjectData.ProjectGuid;
                            // Example: slides copied in project A and pasted into project B with
                            // None become SameAsTarget, so the restore below applies B's styles.
                            if (!projectId.Equals(Project.Guid) && pasteFormatting == PasteFormatting.None)
                                pasteFormatting = PasteFormatting.SameAsTarget;

                            // A failed restore stops the paste before any slide is touched,
                            // returning false.
                            if (!clipboardData.ProjectData.Restore(Project, pasteFormatting))
                                return false;

                            // We need to reset to KeepText because the paste operation has already processed formatting in the restore operation above.
                            if (pasteFormatting == PasteFormatting.None)
                                pasteFormatting = PasteFormatting.KeepTextTarget;

                            var newElementContext = Project.DefaultTheme;

                            // Merge the project data with the target project
                            clipboardData.ProjectData.Update(newElementContext);

                            // The index is resolved against this ordered view; an index below zero
                            // or past the end means append.
                            var sortedSlidesList = AsReadOnly();

                            // after is the existing slide the first pasted slide goes in front of,
                            // and before tracks the last slide pasted so later ones follow it.
                            // Example: with [A,B,C], index 1 and pasted X,Y, X goes before B, then
                            // Y goes after X, giving [A,X,Y,B,C].
                            T after = index < 0 || index >= sortedSlidesList.Count ? null : sortedSlidesList[index];
                            T before = null;


                            foreach (T slide in clipboardData.Slides)
                            {
                                // Each source slide is cloned and only the clone is inserted. The
                                // source is still used later to copy tab order and to look up text
                                // styles by its Guid.
                                T copy = (T)slide.Clone();

                                // If the size is changing we need to compensate
                                var newSize = Project.Size;
                                var oldSize = copy.Size;

                                // An "oldsize" entry in the additional properties takes priority
                                // over the copy's own Size as the size the slide was authored at.
                                if (copy.AdditionalProperties.Contains("oldsize"))
                                {
                                    oldSize = (Size)copy.AdditionalProperties["oldsize"];
                                }

                                // The same event object is passed to OnPasting, ScalePastedSlide
                                // and OnPasted, so a later hook sees what an earlier one set.
                                var eventArgs = new PasteSlideEventArgs<T>(copy, oldSize, newSize, isImport);

                                OnPasting(eventArgs);

                                // The layout Guid is taken from the source slide again after
                                // OnPasting, so the copy refers to the same layout.
                                copy.LayoutGuid = slide.LayoutGuid;

                                // The as-cast hands null to Update when the copy is not an
                                // IClipboardProjectDataProvider.
                                clipboardData.ProjectData.Update(copy as IClipboardProjectDataProvider);

                                // With a valid index, the first slide goes before after and later
                                // slides go after the previous one. With no index, the first slide
                                // is appended by AddIfAbsent and the rest chain after it. If
                                // placement fails, the paste continues only when the copy is
                                // already in the collection.
                                if (!(after != null && before == null ? TryInsertBefore(after, copy) : before != null && TryInsertAfter(before, copy)) && !AddIfAbsent(copy) && !Contains(copy))
                                {
                                    return false;
                                }

                                // Stored so the next pasted slide is placed directly after this
                                // one, keeping clipboard order.
                                before = copy;

                                // Tab order is copied from the source slide to the copy only after
                                // the copy has been inserted.
                                var tabOrderCopier = new TabOrderSlideCopier();
                                tabOrderCopier.CopyTabOrder(slide, copy);

                                ScalePastedSlide(eventArgs);

                                // Do not copy the size property so that we will default to project size.
                                copy.Size = Size.Empty;
                                
                                // Clears the thumbnail carried over in the clone.
                                copy.ClearThumbnail();

                                // SameAsTarget bakes the appearance into the copy against its
                                // drawing theme; every other mode resets the colour scheme
                                // instead.
                                if (pasteFormatting == PasteFormatting.SameAsTarget)
                                {
                                    copy.Appearance.FlattenHierarchy(copy.DrawingTheme);
                                }
                                else
                                {
                                    // We need to reset the colour scheme back to original because the paste hierarchy flatten operation will do it.
                                    copy.ColorScheme = ThemeColorScheme.Default;
                                }

                                // Custom text styles are keyed by the source slide's Guid. Only
                                // styles the copy lacks are added, inside one undo group named for
                                // adding text styles.
                                if (clipboardData.CustomTextStyles.TryGetValue(slide.Guid, out var textStyles))
                                {
                                    var missingTextStyles = TextStylesHelper.GetMissingTextStyles(textStyles.Cast<ITextStyle>(), copy.TextStyles).ToList();

                                    if (missingTextStyles.Any())
                                    {
                                        using (var group = UndoManager.BeginUndoGrouping(Properties.Resources.AddTextStyleCommandTransactionName))
                                        {
                                            // The text styles collection is registered with the
                                            // group before AddRange changes it.
                                            group.Add(copy.TextStyles);

                                            copy.TextStyles.AddRange(missingTextStyles);
                                        }
                                    }
                                }

                                // Runs last for each slide, after scaling, the size reset,
                                // formatting and text styles.
                                OnPasted(eventArgs);
                            }

                            // Reached only after every slide in the payload was placed; an empty
                            // payload also returns true.
                            return true;
                        }
                    }
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early returns inside
                    // the loop.
                    Scene?.EndSlidePaste();
                }
            }
            finally
            {
                // Ends the trigger dictionary update opened at the top, after the scene paste has
                // ended.
                TriggerCollection.EndDictionaryUpdate();
            }

            // Reached when no clipboard payload matched the requested format.
            return false;
        }

        protected SlideCollection()
        {
        }

        protected SlideCollection(SlideCollection<T> other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        /// <summary>
        /// Exposes the slides themselves as the project nodes of this branch.
        /// </summary>
        public virtual IEnumerable<IProjectNode> GetNodes()
        {
            return this;
        }

        /// <summary>
        /// Always Guid.Empty, so the collection carries no translation node identity of its own.
        /// </summary>
        public Guid TranslationNodeGuid => Guid.Empty;

        /// <summary>
        /// When false, PersistList skips the envelope sub-storage and uses the base list
        /// persistence, even in a file context.
        /// </summary>
        protected virtual bool UseEnvelope => true;

        /// <summary>
        /// True selects one stream per slide and false selects one stream for the whole list.
        /// LoadPersistedList picks the layout from which key was written, not from this property.
        /// </summary>
        protected virtual bool SubStorage => true;

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected override void PersistList(System.Runtime.Serialization.SerializationInfo info, StreamingContext context, ArrayList list)
        {
            // For efficiency we store the ArrayList in a seperate stream so we do not update all index slides.
            // An undo snapshot (no file context) keeps an empty list too, so undo can empty the collection again.
            if (list.Count > 0 || context.Context is not FileContext)
            {
                // Only reached for a non-empty list or a non-file context. An empty list in a file
                // context writes no keys, and LoadPersistedList then falls back to the base
                // loader.
                var serializationContext = context.Context as FileContext;

                if (serializationContext != null && UseEnvelope)
                {
                    var envelope = serializationContext.Envelope;

                    if (envelope != null)
                    {
                        // All slide data lives under "slides". In per-slide mode, each save adds a
                        // child named by CommonUtils.GetUniqueKey, and that name is stored under
                        // "substoragename" for the loader.
                        var slidesStorage = envelope.StorageInfo.GetSubStorageInfo("slides");
                        if (SubStorage)
                        {
                            var subStorageName = CommonUtils.GetUniqueKey();
                            slidesStorage = slidesStorage.CreateSubStorage(subStorageName);
                            info.AddValue("substoragename", subStorageName);

                            // Names are collected in list order, so the loader restores the same
                            // order.
                            var streamNames = new List<string>();

                            for (int i = 0; i < list.Count; i++)
                            {
                                // Items that are not T are skipped and get neither a stream nor a
                                // name.
                                var slide = list[i] as T;

                                if (slide != null)
                                {
                                    // Each slide's stream is named by its UniqueKey inside the
                                    // per-save sub-storage.
                                    var slideStreamName = slide.UniqueKey;

                                    var streamInfo = slidesStorage.CreateStream(slideStreamName, CompressionOption.Fast, EncryptionOption.None);
                                    {
                                        using (var stream = streamInfo.GetStream(FileMode.Create))
                                        {
                                            var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                                            binaryFormatter.Binder = serializationContext.Binder;
                                            // The file context is passed on in the
                                            // StreamingContext, so objects serialized from the
                                            // slide see the same envelope and binder.
                                            binaryFormatter.Context = new StreamingContext(StreamingContextStates.File, serializationContext);

                                            binaryFormatter.TypeFormat |= FormatterTypeStyle.XsdString;

                                            binaryFormatter.Serialize(stream, slide);
                                        }
                                    }

                                    streamNames.Add(slideStreamName);
                                }
                            }

                            // LoadPersistedList reads this name list back under "streams".
                            info.AddValue("streams", streamNames);
                        }
                        else
                        {
                            // Whole-list layout: one uniquely named stream directly under
                            // "slides", with its name stored under "streamname".
                            var streamName = CommonUtils.GetUniqueKey();
                            info.AddValue("streamname", streamName);

                            var streamInfo = slidesStorage.CreateStream(streamName, CompressionOption.Fast, EncryptionOption.None);
                            {
                                using (var stream = streamInfo.GetStream(FileMode.Create))
                                {
                                    var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                                    binaryFormatter.Binder = serializationContext.Binder;
                                    binaryFormatter.Context = new StreamingContext(StreamingContextStates.File, serializationContext);

                                    // Set to pickup generic declaration
                                    binaryFormatter.TypeFormat |= System.Runtime.Serialization.Formatters.FormatterTypeStyle.XsdString;

                                    binaryFormatter.Serialize(stream, list);
                                }
                            }
                        }
                    }
                    else
                    {
                        // No envelope in the file context, so the base list persistence is used.
                        base.PersistList(info, context, list);
                    }
                }
                else
                {
                    base.PersistList(info, context, list);
                }
            }
        }

        /// <summary>
        /// Reverses PersistList. A non-empty "substoragename" selects per-slide streams, and
        /// otherwise a "streamname" selects the whole-list stream. Anything else, including files
        /// without a "slides" sub-storage, goes to the base loader.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected override ArrayList LoadPersistedList(SerializationInfo info, StreamingContext context)
        {
            var serializationContext = context.Context as FileContext;

            if (serializationContext != null)
            {
                var envelope = serializationContext.Envelope;
                if (envelope != null && envelope.StorageInfo.SubStorageExists("slides"))
                {
                    StorageInfo slidesStorage = envelope.StorageInfo.GetSubStorageInfo("slides");
                    // A missing key reads as an empty string, which routes to the single-stream
                    // branch below.
                    var subStorageName = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, "substoragename", string.Empty);

                    if (!string.IsNullOrEmpty(subStorageName) && slidesStorage.SubStorageExists(subStorageName))
                    {
                        slidesStorage = slidesStorage.GetSubStorageInfo(subStorageName);


                        // If the name list is absent, control drops out to the base loader at the
                        // end.
                        if (Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "streams", typeof(List<string>)) is List<string> streamNames)
                        {
                            var list = new ArrayList();

                            for (int i = 0; i < streamNames.Count; i++)
                            {
                                var streamName = streamNames[i];

                                // Names without a stream, and empty streams, are skipped, so the
                                // list may hold fewer slides than names; otherwise the order
                                // follows the saved names.
                                if (slidesStorage.StreamExists(streamName))
                                {
                                    var streamInfo = slidesStorage.GetStreamInfo(streamName);
                                    {
                                        using (var stream = streamInfo.GetStream())
                                        {
                                            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                                            binaryFormatter.Binder = serializationContext.Binder;
                                            binaryFormatter.Context = new StreamingContext(StreamingContextStates.File, serializationContext);

                                            if (stream.Length > 0)
                                            {
                                                // Each stream holds one slide, and a null result is
                                                // not added.
                                                var item = (T)binaryFormatter.Deserialize(stream);

                                                if (item != null)
                                                    list.Add(item);
                                            }
                                        }
                                    }
                                }
                            }

                            return list;
                        }
                    }
                    else
                    {
                        var streamName = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, "streamname", string.Empty);
                        // An empty or missing stream name, or a stream that does not exist, sends
                        // loading to the base loader.
                        if (!string.IsNullOrEmpty(streamName) && slidesStorage.StreamExists(streamName))
                        {
                            var streamInfo = slidesStorage.GetStreamInfo(streamName);
                            {
                                using (var stream = streamInfo.GetStream())
                                {
                                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                                    binaryFormatter.Binder = serializationContext.Binder;
                                    binaryFormatter.Context = new StreamingContext(StreamingContextStates.File, serializationContext);

                                    // An empty stream falls out of these blocks and reaches the
                                    // final base loader call.
                                    if (stream.Length > 0)
                                        return ((ArrayList)binaryFormatter.Deserialize(stream));

                                }
                            }
                        }
                        else
                        {
                            // Backwards compatability
                            return base.LoadPersistedList(info, context);
                        }
                    }
                }
            }

            // Backwards compatability
            return base.LoadPersistedList(info, context);
        }

        /// <summary>
        /// Deserialization constructor that passes info and context straight to the base.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected SlideCollection([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected SlideCollection(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Returns a new list copy on each access, so changes to it do not reach this collection.
        /// </summary>
        IList IBranchList.List => this.ToList();
        /// <summary>
        /// Child slides are disposed before the base releases its own resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            DisposeChildResources();

            base.DisposeManagedResources();
        }
    }
}
