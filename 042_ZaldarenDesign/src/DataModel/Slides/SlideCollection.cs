namespace Zaldaren.Design.DataModel.Slides
{
    using Zaldaren.Collections;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design.DataModel.Clipboard;
    using static Zaldaren.Design.Slides.Messages;
    using Zaldaren.Design.TextStyles;
    using Zaldaren.Design.Triggers;
    using Zaldaren.DataModel.Collections;
    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Globalization;
    using Zaldaren.History;
    using Zaldaren.IO.Packaging;
    using Zaldaren.Model;
    using Zaldaren.Model.Text.TextStyles;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Undo;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Drawing;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;
    using EncryptionOption = System.IO.Packaging.EncryptionOption;
    using ICloneable = System.ICloneable;
    using IDataObject = System.Windows.Forms.IDataObject;
    using Zaldaren.Design.TabOrder;

    /// <summary>
    /// The SlideCollection class.
    /// </summary>
    [Serializable]
    public abstract class SlideCollection<TModel, TChildModel, TChildClass>
        : ModelCollectionBase<TModel, TChildModel, TChildClass>, ISlideCollection<TChildClass>
        where TModel : SlideCollectionModel, new()
        where TChildModel : SlideBaseModel, new()
        where TChildClass : class, ISlideBase
    {
        #region Protected Methods

        protected abstract TChildClass CreateSlideInstance(TChildModel childModel);

        #endregion
        #region Public Properties

        public abstract IScene Scene { get; set; }

        public abstract IProject Project { get; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Gets a Slide by its unique guid.
        /// </summary>
        public TChildClass GetSlide(Guid guid)
        {
            return this.GetItem(guid);
        }

        /// <summary>
        /// Creates a new slide and adds it to this SlideCollection.
        /// </summary>
        public virtual TChildClass New()
        {
            TChildClass slide = this.CreateSlideInstance(new TChildModel());

			((ThreadSafeList<TChildClass>)this).Add(slide);

            return slide;
        }

        protected override bool IsUndoManagerAvailable
        {
            get { return true; }
        }

        protected virtual void OnPasting( PasteSlideEventArgs<TChildClass> e)
        {
            // Nothing by default
        }

        protected virtual void OnPasted(PasteSlideEventArgs<TChildClass> e)
        {
            // Nothing by default
        }

        public void NotifyOnPasted(EventArgs<bool> e)
        {
            ForEach(slide => slide.OnPasted(e));
        }

        protected virtual void ScalePastedSlide(PasteSlideEventArgs<TChildClass> e)
        {
            // Nothing by default
        }

 
        protected virtual bool CanPasteData(IDataObject data)
        {
            return data != null && this.Scene != null;
        }

        public virtual bool Paste(IDataObject data, int index, PasteFormatting pasteFormatting, System.Windows.Forms.DataFormats.Format dataFormat, bool isImport = false)
        {
            if (this.CanPasteData(data))
            {
                // Coalesce to rebase all of the triggers in a single manner
                // We need to wrap everything in a single coalese in order for the slide / objects paste text styles to work
                TriggerCollection.BeginDictionaryUpdate(false);
                try
                {
                    // Scene can be null because the legacy package container allows you to target a container directly
                    this.Scene?.BeginSlidePaste();

                    try
                    {
                        using (var clipboardData = data.TryGetTypedData<SlideBaseClipboardData<TChildClass>>(dataFormat.Name))
                            {
                            if (clipboardData != null)
                            {
                                {
                                    // Update legacy theme outlines with the new IDs
                                    var projectGuid = clipboardData.ProjectData.ProjectGuid;

                                    if (!projectGuid.Equals(this.Project.Guid) && pasteFormatting == PasteFormatting.Default)
                                    {
                                        pasteFormatting = PasteFormatting.RemoteProject;
                                    }

                                    if (!clipboardData.ProjectData.Restore(data, this.Project, pasteFormatting))
                                    {
                                        return false;
                                    }

                                    // Default formatting follows the restored theme
                                    if (pasteFormatting == PasteFormatting.Default)
                                    {
                                        pasteFormatting = PasteFormatting.RestoreThemeFormatting;
                                    }
                                    
                                    // Make sure the theme is available
                                    var theme = this.Project.DefaultTheme;

                                    // update legacy theme references
                                    clipboardData.ProjectData.Update(theme);

                                    // Update the listed index to handle selected slides
                                    var pasteIndex = index;

                                    if (pasteIndex < 0 || pasteIndex >= this.Count)
                                    {
                                        pasteIndex = -1;
                                    }

                                    foreach (var original in clipboardData.Slides)
                                    {
                                        var slide = (TChildClass)original.Clone();

                                        var newProjectSize = this.Project.Size;

                                        // Legacy support for resizing the slides prior to releasing it
                                        var oldProjectSize = slide.Size;
                                        if (slide.AdditionalProperties.Contains("oldsize"))
                                        {
                                            oldProjectSize = (Size)slide.AdditionalProperties["oldsize"];
                                        }

                                        var pasteSlideArgs = new PasteSlideEventArgs<TChildClass>(slide, oldProjectSize, newProjectSize, isImport);

                                        this.OnPasting(pasteSlideArgs);

                                        // Update the layout reference (this needs to happen before adding to maintain the appearance context)
                                        slide.LayoutGuid = original.LayoutGuid;

                                        // update any asset files using old content library references to new new ones
                                        //          1) legacy theme finish and backgrounds
                                        //          2) symmetry images
                                        clipboardData.ProjectData.Update(slide as IClipboardProjectDataProvider);

                                        // Add the slide (have to do this before resizing otherwise autofit text will not work
                                        if (pasteIndex == -1)
                                        {
                                            this.Add(slide);
                                        }
                                        else
                                        {
                                            this.Insert(pasteIndex, slide);
                                            pasteIndex++;
                                        }
                                        // Remap the tab order timing
                                        var tabOrderMapper = new TabOrderSlideCopier();
                                        tabOrderMapper.CopyTabOrder(original, slide);

                                        // Resize the presentation to fit the project
                                        this.ScalePastedSlide(pasteSlideArgs);

                                        // Set size to empty for old clip bases
                                        slide.Size = Size.Empty;

                                        // Clear all thumbnails (this allows the entire history to be flattened typically when the scene is loaded
                                        slide.ClearThumbnail(false);

                                        // Depending on the paste options update the slide with the current theme or custom one
                                        // For remote project paste - flatten the appearance
                                        if (pasteFormatting == PasteFormatting.RemoteProject)
                                        {
                                            // Copy the appearance formatting to the current theme - since we're pasting to another project it must be custom
                                            slide.Appearance.FlattenHierarchy(slide.DrawingTheme);
                                        }
                                        else
                                        {
                                            slide.ColorScheme = ThemeColorScheme.FollowsColorScheme;
                                        }

                                        // Search for the original text styles and see if this gets remapped
                                        if (clipboardData.CustomTextStyles.TryGetValue(original.Guid, out var originalStyles))
                                        {
                                            // Specifially here we are relying on the Guid being the same before and after
                                            // Use the delta cast as we want only unique text styles that aren't defined in the slide yet and not the underlying hierarical defined styles
                                            var missingStyles = originalStyles.Cast<ITextStyle>().GetMissingTextStyles(slide.TextStyles).ToList();
                                            if (missingStyles.Any())
                                            {
                                                // There can be multiple overrides that are missing that can come along with the slides - it isn't just the default text style - we need to add them all
                                                using(var undoGroup = this.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.AddTextStyleCommandTransactionName, null))
                                                {
                                                    undoGroup.Add(slide.TextStyles);
                                                    slide.TextStyles.AddRange(missingStyles);
                                                }
                                            }
                                        }

                                        // Do any cleanup needed after being added
                                        // This is typically used to restore any references that point to elements in the project
                                        // i.e., Pasting Branching  Question Id => properly reference the new id
                                        this.OnPasted(pasteSlideArgs);
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Scene can be null as the legacy UI will target a container directly
                        this.Scene?.EndSlidePaste();
                    }
                }
                finally
                {
                    TriggerCollection.EndDictionaryUpdate();
                }
            }

            return false;
        }

        #endregion
        #region Constructors

        protected SlideCollection(TModel model)
            : base(model)
        {
        }

        #endregion

        #region ITranslationNode Members

        public virtual IEnumerable<ITranslationNode> GetNodes()
        {
            return this;
        }

        public Guid TranslationNodeGuid
        {
            get { return Guid.Empty; }
        }
        #endregion

        #region Serialization

        protected virtual bool UseEnvelope
        {
            get { return true; }
        }

        protected virtual bool SubStorage
        {
            get { return true; }
        }

        protected override void PersistList(SerializationInfo info, StreamingContext context, System.Collections.ArrayList list)
        {
            if (list.Count > 0)
            {
                FileContext fileContext = context.Context as FileContext;
                if (fileContext != null && this.UseEnvelope && fileContext.Envelope != null)
                {
                    PackageEnvelope env = fileContext.Envelope;
                    if (env != null)
                    {
                        StorageInfo storageinfo = env.StorageInfo.GetSubStorageInfo("slides");
                        if (this.SubStorage)
                        {
                            string substorage = CommonUtils.GetUniqueKey();
                            storageinfo = storageinfo.CreateSubStorage(substorage);
                            info.AddValue(SerializationConstants.SubStorageName, substorage);

                            List<string> streamList = new List<string>();
                            for (int i = 0; i < list.Count; i++)
                            {
                                TChildClass child = list[i] as TChildClass;
                                if (child != null)
                                {
                                    string streamname = child.UniqueKey;
                                    using (StreamInfo streaminfo = storageinfo.CreateStream(streamname, Zaldaren.DataModel.Package.CompressionOption.Normal, EncryptionOption.None))
                                    {
                                        using (Stream stream = streaminfo.GetStream(FileMode.Create))
                                        {
                                            BinaryFormatter formatter = new BinaryFormatter()
                                            {
                                                Binder = fileContext.Binder,
                                                Context = new StreamingContext(StreamingContextStates.File, fileContext)
                                            };
                                            formatter.TypeFormat |= FormatterTypeStyle.XsdString; // Need to set this because it can get confused and reassign a guid to a substituted type which notifies the text node as being substituted

                                            formatter.Serialize(stream, child);
                                        }
                                    }
                                    streamList.Add(streamname);
                                }
                            }
                            info.AddValue(SerializationConstants.Streams, streamList);
                        }
                        else
                        {
                            string streamname = CommonUtils.GetUniqueKey();
                            info.AddValue(SerializationConstants.StreamName, streamname);
                            using (StreamInfo streaminfo = storageinfo.CreateStream(streamname, Zaldaren.DataModel.Package.CompressionOption.Normal, EncryptionOption.None))
                            {
                                using (Stream stream = streaminfo.GetStream(FileMode.Create))
                                {
                                    BinaryFormatter formatter = new BinaryFormatter()
                                    {
                                        Binder = fileContext.Binder,
                                        Context = new StreamingContext(StreamingContextStates.File, fileContext)
                                    };
                                    formatter.TypeFormat |= FormatterTypeStyle.XsdString; // Need to set this because it can get confused and reassign a guid to a substituted type which notifies the text node as being substituted

                                    formatter.Serialize(stream, list);
                                }
                            }
                        }
                    }
                }
                else
                {
                    base.PersistList(info, context, list);
                }
            }
        }

        protected override System.Collections.ArrayList LoadPersistedList(SerializationInfo info, StreamingContext context)
        {
            FileContext fileContext = context.Context as FileContext;

            if (fileContext != null)
            {
                PackageEnvelope env = fileContext.Envelope;
                if (env != null && env.StorageInfo.SubStorageExists("slides"))
                {
                    StorageInfo storageInfo = env.StorageInfo.GetSubStorageInfo("slides");
                    string substorage = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, SerializationConstants.SubStorageName, string.Empty);

                    if (!string.IsNullOrEmpty(substorage) && storageInfo.SubStorageExists(substorage))
                    {
                        storageInfo = storageInfo.GetSubStorageInfo(substorage);
                        List<string> streamList = Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Streams, typeof(List<string>)) as List<string>;
                        if (streamList != null)
                        {
                            System.Collections.ArrayList list = new System.Collections.ArrayList();
                            // We only want to read the raw data during this call
                            for (int i = 0; i < streamList.Count; i++)
                            {
                                string streamname = streamList[i];
                                if (storageInfo.StreamExists(streamname))
                                {
                                    using (StreamInfo streaminfo = storageInfo.GetStreamInfo(streamname))
                                    {
                                        using (Stream stream = streaminfo.GetStream())
                                        {
                                            BinaryFormatter formatter = new BinaryFormatter();
                                            formatter.Binder = fileContext.Binder;
                                            formatter.Context = new StreamingContext(StreamingContextStates.File, fileContext);

                                            if (stream.Length > 0)
                                            {
                                                var item = formatter.Deserialize(stream) as TChildClass;
                                                if (item != null)
                                                {
                                                    list.Add(item);
                                                }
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
                        string streamName = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, SerializationConstants.StreamName, string.Empty);

                        if (!string.IsNullOrEmpty(streamName) && storageInfo.StreamExists(streamName))
                        {
                            using (StreamInfo streaminfo = storageInfo.GetStreamInfo(streamName))
                            {
                                using (Stream stream = streaminfo.GetStream())
                                {
                                    BinaryFormatter formatter = new BinaryFormatter();
                                    formatter.Binder = fileContext.Binder;
                                    formatter.Context = new StreamingContext(StreamingContextStates.File, fileContext);

                                    if (stream.Length > 0)
                                    {
                                        return formatter.Deserialize(stream) as System.Collections.ArrayList;
                                    }
                                }
                            }
                        }
                        return base.LoadPersistedList(info, context);
                    }
                }
            }

            return base.LoadPersistedList(info, context);
        }
        #endregion

        #region Serialization
        protected SlideCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #region SerializationConstants Class
        static class SerializationConstants
        {
            public const string SubStorageName = "substoragename";

            public const string Streams = "streams";
            public const string StreamName = "streamname";
        }
        #endregion
        #endregion

        #region IBranchList Members

        System.Collections.IList IBranchList.List
        {
            get { return Enumerable.ToList(this); }
        }

        #endregion
    }
}
